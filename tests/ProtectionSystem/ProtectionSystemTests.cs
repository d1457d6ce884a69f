/*
 * Exercises four areas: decoding hardware codes and reading their version, creating activation
 * keys whose RSA-PSS signatures are checked separately through BouncyCastle, the secure signature
 * manager that reads an RSA key from the static Config, and the static Config and Communicator
 * themselves. The tests build their own codes: HardwareCode packs a hash, a run count, minutes and
 * a creation time into a 24-byte body and encodes it under the shared Seed. The constructor calls
 * ActivatorServiceInterface.Initialize and fills Seed for every instance. Tests that set Config or
 * Communicator call Uninitialize or DeleteInstance before they end.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using ProtectionSystem.Activator;
using ProtectionSystem.Builder.Environment;
using ProtectionSystem.Builder.KeyGenerators;
using ProtectionSystem.Builder.KeyGenerators.ComputerKey;
using Xunit;

namespace ProtectionStudio.Tests.ProtectionSystem
{
    /// <summary>
    /// The activator, the secure key signature and the builder environment through their own
    /// classes. Every key pair and hardware code is made here.
    /// </summary>
    public class ProtectionSystemTests
    {
        /// <summary>
        /// The static array is refilled with i * 7 by each instance, giving bytes 0, 7, 14 and so
        /// on up to 217 for i = 31.
        /// </summary>
        static readonly byte[] Seed = new byte[32];

        public ProtectionSystemTests()
        {
            ActivatorServiceInterface.Initialize();
            for (int i = 0; i < Seed.Length; i++) Seed[i] = (byte)(i * 7);
        }

        /// <summary>
        /// The body layout is an 8-byte hash at offset 0, 4-byte runs at 8, 4-byte minutes at 12,
        /// and an 8-byte creation time at 16. BitConverter writes each value in the machine's byte
        /// order.
        /// </summary>
        static string HardwareCode(ulong hash, uint runs, uint minutes, ulong creationTime)
        {
            byte[] body = new byte[24];
            BitConverter.GetBytes(hash).CopyTo(body, 0);
            BitConverter.GetBytes(runs).CopyTo(body, 8);
            BitConverter.GetBytes(minutes).CopyTo(body, 12);
            BitConverter.GetBytes(creationTime).CopyTo(body, 16);
            return KeyCodecNewV7.Encode(body, Seed);
        }

        [Fact]
        public void DecodeHardwareCodeReturnsTheValuesItHolds()
        {
            DateTime created = new DateTime(2020, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            // The creation time is a UTC file time. The decode is expected to return the same UTC
            // DateTime, with 90 minutes as a TimeSpan and 12 runs as a ulong.
            string code = HardwareCode(0x1122334455667788, 12, 90, (ulong)created.ToFileTimeUtc());
            ulong? hash, runs;
            TimeSpan? spent;
            DateTime? creation;
            StringBuilder log = new StringBuilder();

            ActivatorResult result = ActivatorServiceInterface.DecodeHardwareCode(code, Seed, out hash, out runs, out spent, out creation, log);

            Assert.Equal(ActivatorResult.ActivatorResultSuccess, result);
            Assert.Equal(0x1122334455667788UL, hash);
            Assert.Equal(12UL, runs);
            Assert.Equal(TimeSpan.FromMinutes(90), spent);
            Assert.Equal(created, creation);
            // Decoding is expected not to initialize the Communicator.
            Assert.False(Communicator.IsInitialized);
        }

        [Fact]
        public void DecodeHardwareCodeReportsFormatAndTimeErrors()
        {
            ulong? hash, runs;
            TimeSpan? spent;
            DateTime? creation;
            StringBuilder log = new StringBuilder();
            string code = HardwareCode(1, 0, 0, UInt64.MaxValue);
            // Changes only the last character, swapping it for 0 or 1 so that it always differs.
            // For example, a code ending in 7 ends in 0 instead.
            string mistyped = code.Substring(0, code.Length - 1) + (code.EndsWith("0") ? "1" : "0");
            // A creation time two days ahead is expected to give KeyTimeException instead of a
            // format error.
            string future = HardwareCode(1, 0, 0, (ulong)DateTime.UtcNow.AddDays(2).ToFileTimeUtc());

            Assert.Equal(ActivatorResult.ActivatorResultKeyFormatException,
                ActivatorServiceInterface.DecodeHardwareCode(mistyped, Seed, out hash, out runs, out spent, out creation, log));
            Assert.Null(hash);
            // Clone keeps the shared Seed intact. Flipping the low bit of byte 0 (0 becomes 1)
            // gives a different seed, under which the same code fails with a format error.
            byte[] otherSeed = (byte[])Seed.Clone();
            otherSeed[0] ^= 1;
            Assert.Equal(ActivatorResult.ActivatorResultKeyFormatException,
                ActivatorServiceInterface.DecodeHardwareCode(code, otherSeed, out hash, out runs, out spent, out creation, log));
            Assert.Equal(ActivatorResult.ActivatorResultKeyTimeException,
                ActivatorServiceInterface.DecodeHardwareCode(future, Seed, out hash, out runs, out spent, out creation, log));
            Assert.Equal(ActivatorResult.ActivatorResultSuccess,
                ActivatorServiceInterface.DecodeHardwareCode(code, Seed, out hash, out runs, out spent, out creation, log));
            Assert.Null(creation);
        }

        [Fact]
        public void GetHardwareCodeVersionReadsTheCodeOrRejectsIt()
        {
            // Under G4_00 a real code reads as G4_00_V7, while G3_07 returns G3_07_V1 for any
            // string. A non-code under G4_00 throws InvalidHardwareCodeException, and the
            // Undefined group throws ArgumentException.
            Assert.Equal(global::ProtectionSystem.Activator.Version.G4_00_V7,
                ActivatorServiceInterface.GetHardwareCodeVersion(VersionGroup.G4_00, HardwareCode(1, 0, 0, UInt64.MaxValue)));
            Assert.Equal(global::ProtectionSystem.Activator.Version.G3_07_V1,
                ActivatorServiceInterface.GetHardwareCodeVersion(VersionGroup.G3_07, "anything"));
            Assert.Throws<InvalidHardwareCodeException>(() =>
                ActivatorServiceInterface.GetHardwareCodeVersion(VersionGroup.G4_00, "XYZ-not-a-code"));
            Assert.Throws<ArgumentException>(() =>
                ActivatorServiceInterface.GetHardwareCodeVersion(VersionGroup.Undefined, "0000"));
        }

        [Fact]
        public void CreateActivationKeySignsTheFieldsWithTheGivenKey()
        {
            RSAParameters rsa;
            // A 1024-bit key has a 128-byte modulus, which is where the 128-byte signature length
            // below comes from.
            using (RSA key = new RSACryptoServiceProvider(1024))
                rsa = key.ExportParameters(true);
            string activationKey;
            StringBuilder log = new StringBuilder();

            ActivatorResult result = ActivatorServiceInterface.CreateActivationKey(Seed, rsa.Modulus, rsa.Exponent, rsa.D,
                0xABCDEF, 2, false, new DateTime(2021, 1, 1), TimeSpan.FromDays(30), TimeSpan.FromMinutes(90), 5, 3, 9,
                out activationKey, log);

            Assert.Equal(ActivatorResult.ActivatorResultSuccess, result);
            Assert.Equal(7u, KeyCodecNewV7.GetCodeVersion(activationKey));
            byte[] body = KeyCodecNewV7.Decode(activationKey, Seed);
            // The first 8 bytes of the decoded body hold the value 0xABCDEF passed in, and byte 8
            // holds the 2.
            Assert.Equal(0xABCDEFUL, BitConverter.ToUInt64(body, 0));
            Assert.Equal(2, body[8]);
            // The signature (modulus length) follows the packed fields and verifies with the public key.
            byte[] fields = new byte[body.Length - 128];
            Array.Copy(body, fields, fields.Length);
            byte[] signature = new byte[128];
            Array.Copy(body, fields.Length, signature, 0, 128);
            Assert.True(VerifyPss(rsa, fields, signature));
            // Flipping one bit of the fields makes verification fail, showing that the signature
            // covers them.
            fields[0] ^= 1;
            Assert.False(VerifyPss(rsa, fields, signature));
        }

        /// <summary>
        /// Builds a public-only key (false) from the big-endian arrays of RSAParameters, read as
        /// positive numbers. It verifies with PSS, SHA-256 and a 32-byte salt.
        /// </summary>
        static bool VerifyPss(RSAParameters rsa, byte[] message, byte[] signature)
        {
            var key = new Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters(false,
                new Org.BouncyCastle.Math.BigInteger(1, rsa.Modulus), new Org.BouncyCastle.Math.BigInteger(1, rsa.Exponent));
            var signer = new Org.BouncyCastle.Crypto.Signers.PssSigner(new Org.BouncyCastle.Crypto.Engines.RsaEngine(),
                new Org.BouncyCastle.Crypto.Digests.Sha256Digest(), 32);
            signer.Init(false, key);
            signer.BlockUpdate(message, 0, message.Length);
            return signer.VerifySignature(signature);
        }

        [Fact]
        public void CreateActivationKeyFailsWithoutAKeyOrWithAValueTooLargeForItsField()
        {
            string activationKey;
            StringBuilder log = new StringBuilder();

            ActivatorResult result = ActivatorServiceInterface.CreateActivationKey(Seed, new byte[0], new byte[0], new byte[0],
                1, 0, false, null, null, null, null, null, null, out activationKey, log);

            // Empty key arrays end in the general exception result, with a null key and a Fatal
            // line in the log.
            Assert.Equal(ActivatorResult.ActivatorResultException, result);
            Assert.Null(activationKey);
            Assert.Contains("<Fatal> EXCEPTION", log.ToString());
            // 1,048,576 runs do not fit the 20-bit field; the check comes before the signature.
            Assert.Equal(ActivatorResult.ActivatorResultKeyFormatException, ActivatorServiceInterface.CreateActivationKey(Seed, new byte[0], new byte[0], new byte[0],
                1, 0, false, null, null, null, 1048576, null, null, out activationKey, log));
            Assert.Null(activationKey);
        }

        static void LoadKeyIntoConfig(RSAParameters rsa)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            // Each value is Base64 of the byte-reversed array, so the big-endian parameters from
            // RSAParameters are stored least significant byte first.
            values["Binding.UserKey.JaldeDorKeys.RsaModulus"] = Reversed(rsa.Modulus);
            values["Binding.UserKey.JaldeDorKeys.RsaPrivateExponent"] = Reversed(rsa.D);
            values["Binding.UserKey.JaldeDorKeys.RsaPublicExponent"] = Reversed(rsa.Exponent);
            Config.Initialize(values);
        }

        static string Reversed(byte[] bigEndian)
        {
            // Reverses a copy, so the caller's RSAParameters arrays keep their order.
            byte[] copy = (byte[])bigEndian.Clone();
            Array.Reverse(copy);
            return Convert.ToBase64String(copy);
        }

        [Fact]
        public void SecureSignatureVerifiesOnlyTheSignedBuffer()
        {
            RSAParameters rsa;
            using (RSA key = new RSACryptoServiceProvider(2048))
                rsa = key.ExportParameters(true);
            LoadKeyIntoConfig(rsa);
            byte[] buffer = Encoding.ASCII.GetBytes("serial 42");

            KeySecureSignatureV0Manager manager = new KeySecureSignatureV0Manager(7);
            byte[] signature = manager.Generate(buffer);

            // A second manager built with 7 accepts the signature, so it depends on the shared key
            // and not on the generating instance.
            Assert.True(new KeySecureSignatureV0Manager(7).Verify(buffer, signature));
            Assert.False(manager.Verify(Encoding.ASCII.GetBytes("serial 43"), signature));
            // Assert.Throws needs the exact type, so the constructor must throw a plain Exception
            // for 6.
            Assert.Throws<Exception>(() => new KeySecureSignatureV0Manager(6));
            Config.Uninitialize();
        }

        [Fact]
        public void ConfigAndCommunicatorHoldTheBuilderEnvironment()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            values["Binding.UserKey.UseSecureKeys"] = true;
            Config.Initialize(values);
            // ConfigHandler.UseSecureKeys reads the value stored under
            // Binding.UserKey.UseSecureKeys.
            Assert.True(ConfigHandler.UseSecureKeys);
            Assert.True(Config.Valid("Binding.UserKey.UseSecureKeys"));
            Assert.Null(Config.Get("Missing"));
            Config.Uninitialize();
            // While Config is initialized, an unknown key gives null. After Uninitialize, any Get
            // throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => Config.Get("Binding.UserKey.UseSecureKeys"));

            StringBuilder buffer = new StringBuilder();
            // SimpleCommunicator writes into buffer. The single expected line, <Error> followed by
            // the message text and a newline, shows that SendMessage(null) throws before writing
            // anything.
            Communicator.CreateInstance(new SimpleCommunicator(buffer));
            Communicator.Instance.SendClientMessage("Error", Messages.msgKeyInvalidHardwareCode);
            Assert.Throws<InvalidOperationException>(() => Communicator.Instance.SendMessage(null));
            Communicator.DeleteInstance();
            Assert.False(Communicator.IsInitialized);
            Assert.Equal("<Error> The hardware code is invalid\n", buffer.ToString());
        }
    }
}
