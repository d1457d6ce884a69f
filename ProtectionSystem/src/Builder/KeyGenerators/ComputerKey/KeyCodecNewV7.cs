using System;
using System.Security.Cryptography;

using ProtectionSystem.Common.Crypto.Encoders;
using ProtectionSystem.Builder.Environment;

namespace ProtectionSystem.Builder.KeyGenerators.ComputerKey
{
    /// <summary>
    /// Text form of hardware codes and activation keys: hex digits in groups of four joined by '-',
    /// holding a version byte, the body masked with the 256-bit random seed, and a two-byte
    /// checksum of the version byte and the unmasked body, so a code read with another seed fails
    /// it. Malformed text raises KeyFormatException after the reason is written to the console.
    /// </summary>
    public class KeyCodecNewV7
    {
        public const uint Version = 7;

        public static string Encode(byte[] body, byte[] seed)
        {
            byte[] data = new byte[body.Length + 3];
            data[0] = (byte)Version;
            body.CopyTo(data, 1);
            Array.Copy(Checksum(data), 0, data, data.Length - 2, 2);
            Mask(body, seed).CopyTo(data, 1);

            string hex = Hex.Encode(data);
            string result = hex.Substring(0, 4);
            for (int i = 4; i < hex.Length; i += 4)
                result += "-" + hex.Substring(i, Math.Min(4, hex.Length - i));
            return result;
        }

        public static uint GetCodeVersion(string code)
        {
            return Read(code)[0];
        }

        public static byte[] Decode(string code, byte[] seed)
        {
            byte[] data = Read(code);
            if (data[0] != Version) Fail(Messages.msgKeyVersionOfHardwareCodeIsInvalid);

            byte[] body = new byte[data.Length - 3];
            Array.Copy(data, 1, body, 0, body.Length);
            body = Mask(body, seed);
            body.CopyTo(data, 1);
            byte[] sum = Checksum(data);
            if (sum[0] != data[data.Length - 2] || sum[1] != data[data.Length - 1]) Fail(Messages.msgKeyChecksumOfHardwareCodeIsInvalid);
            return body;
        }

        private static byte[] Read(string code)
        {
            if (string.IsNullOrEmpty(code)) Fail(Messages.msgKeyHardwareCodeIsNotSpecified);

            string hex = code.Replace("-", "");
            foreach (char c in hex)
                if (Uri.IsHexDigit(c) == false) Fail(Messages.msgKeyInvalidCharacter);
            if (hex.Length < 6 || hex.Length % 2 != 0) Fail(Messages.msgKeyLengthOfHardwareCodeIsInvalid);

            return Hex.Decode(hex);
        }

        private static byte[] Checksum(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(data, 0, data.Length - 2);
        }

        /// <summary>
        /// XOR with a SHA-256 stream of the seed; applying it twice gives the body back.
        /// </summary>
        private static byte[] Mask(byte[] body, byte[] seed)
        {
            byte[] result = new byte[body.Length];
            byte[] block = seed;

            using (SHA256 sha = SHA256.Create())
            {
                for (int i = 0; i < body.Length; i++)
                {
                    if (i % 32 == 0) block = sha.ComputeHash(block);
                    result[i] = (byte)(body[i] ^ block[i % 32]);
                }
            }

            return result;
        }

        private static void Fail(string message)
        {
            Output.Console.Message(message);
            throw new KeyFormatException();
        }
    }
}
