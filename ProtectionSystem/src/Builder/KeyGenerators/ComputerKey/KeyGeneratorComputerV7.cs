using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using ProtectionSystem.Common.Crypto;
using ProtectionSystem.Builder.Environment;

namespace ProtectionSystem.Builder.KeyGenerators.ComputerKey
{
    /// <summary>
    /// Version 7 computer keys. Reads its input from Config ("Binding.Hardware.Conversion.*" and
    /// "Binding.UserKey.ASProtectKeys.*") and sends its results to the client through Communicator.
    /// </summary>
    public class KeyGeneratorComputerV7
    {
        private const string KeyPath = "Binding.Hardware.Conversion.Key.";

        private List<byte> m_bits = new List<byte>();
        private int m_bitCount;

        private static byte[] Seed
        {
            get { return Convert.FromBase64String((string)Config.Get("Binding.UserKey.ASProtectKeys.RandomSeed256Bit")); }
        }

        /// <summary>
        /// The hardware code body is: hash of hardware profiles (8 bytes), spent number of runs (4),
        /// spent execution minutes (4) and licence creation FILETIME (8, all ones when unset), little-endian.
        /// </summary>
        public void DecodeHardwareCode(string hardwareCode)
        {
            byte[] body = KeyCodecNewV7.Decode(hardwareCode, Seed);
            if (body.Length != 24)
            {
                Output.Console.Message(Messages.msgKeyLengthOfHardwareCodeIsInvalid);
                throw new KeyFormatException();
            }

            ulong creationTime = BitConverter.ToUInt64(body, 16);
            if (creationTime != UInt64.MaxValue && DateTime.FromFileTimeUtc((long)creationTime) > DateTime.UtcNow)
            {
                Output.Console.Message(Messages.msgKeyInvalidRegistrationTime);
                throw new KeyTimeException();
            }

            Communicator.Instance.SendClientMessage("HashOfHardwareProfiles", BitConverter.ToUInt64(body, 0).ToString());
            Communicator.Instance.SendClientMessage("SpentNumberOfRuns", BitConverter.ToUInt32(body, 8).ToString());
            Communicator.Instance.SendClientMessage("SpentExecutionTime", BitConverter.ToUInt32(body, 12).ToString());
            Communicator.Instance.SendClientMessage("LicenseCreationTime", creationTime.ToString());
        }

        /// <summary>
        /// Packs the key fields into bits (least significant first): hash 64, threshold level 8,
        /// non-commercial, deactivations exhausted and trial flags 1 each, then each optional field
        /// with its format number (0 when absent) and value. A secure key is followed by an RSA-PSS
        /// (SHA-256) signature made with the big-endian ASProtect modulus and private exponent.
        /// </summary>
        public string GenerateActivationKey(bool secure)
        {
            if (secure && !ConfigHandler.UseSecureKeys) throw new InvalidOperationException(Messages.msgKeySecureKeysAreNotAllowed);

            Put(Config.Get("Binding.Hardware.Conversion.HashOfHardwareProfiles"), 64);
            Put(Config.Get(KeyPath + "ThresholdLevel"), 8);
            Put(Config.Get(KeyPath + "NonCommercial"), 1);
            Put(Config.Get(KeyPath + "DeactivationsExhausted"), 1);
            Put(Config.Get(KeyPath + "ActivatedAsTrial"), 1);
            PutOptional("StartTimeInMinutes25Bits", null);
            PutOptional("LifeTimeLimit", "days16Bits", "minutes16Bits", "minutes24Bits");
            PutOptional("ExecutionTimeLimit", "days16Bits", "minutes16Bits", "minutes24Bits");
            PutOptional("NumberOfRunsLimit", "8Bits", "20Bits");
            PutOptional("AllowedFeatureSet", "5Bits", "16Bits");
            PutOptional("UserDefinedField", null);

            byte[] body = m_bits.ToArray();
            if (secure)
            {
                byte[] salt = new Randomizer.GeneratorSimple(Randomizer.GeneratorType.ActionDependent, "ActivationKeySalt").RandomByteArray(32);
                PssSigner signer = new PssSigner(new RsaEngine(), new SHA256Managed(), salt, 188);
                signer.Init(true, new RsaKeyParameters(true,
                    new BigInteger(Convert.FromBase64String((string)Config.Get("Binding.UserKey.ASProtectKeys.RsaModulus"))),
                    new BigInteger(Convert.FromBase64String((string)Config.Get("Binding.UserKey.ASProtectKeys.RsaPrivateExponent")))));
                body = body.Concat(signer.GenerateSignature(body)).ToArray();
            }

            return KeyCodecNewV7.Encode(body, Seed);
        }

        /// <summary>
        /// A field with formats writes its format number in 2 bits and the value in the bits its
        /// format names; one without formats writes a presence bit and 25 or 64 bits.
        /// </summary>
        private void PutOptional(string name, params string[] formats)
        {
            bool present = Config.Valid(KeyPath + name);
            int bits = name.EndsWith("25Bits") ? 25 : 64;

            if (formats == null)
            {
                Put(present, 1);
            }
            else
            {
                string format = present ? (string)Config.Get(KeyPath + name + "Format") : null;
                Put(Array.IndexOf(formats, format) + 1, 2);
                if (present) bits = int.Parse(new string(format.Where(char.IsDigit).ToArray()));
            }

            if (present) Put(Config.Get(KeyPath + name), bits);
        }

        /// <summary>
        /// A value that does not fit its bits ends the key with KeyFormatException.
        /// </summary>
        private void Put(object value, int bits)
        {
            ulong v = Convert.ToUInt64(value);
            if (bits < 64 && v >> bits != 0)
            {
                Output.Console.Message(Messages.msgKeyInvalidValue);
                throw new KeyFormatException();
            }

            for (int i = 0; i < bits; i++, m_bitCount++)
            {
                if (m_bitCount % 8 == 0) m_bits.Add(0);
                if (((v >> i) & 1) != 0) m_bits[m_bitCount / 8] |= (byte)(1 << (m_bitCount % 8));
            }
        }
    }
}
