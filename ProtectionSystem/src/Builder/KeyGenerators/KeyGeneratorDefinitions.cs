/*
 * Defines the exceptions for malformed and badly timed keys, and a class that signs and checks
 * secure-key data with RSA-PSS over SHA-512. The constructor loads the RSA modulus and exponents
 * for key version 7 from Config as Base64 text, so Config must be initialized first. It also
 * builds one PSS signer with a 32-byte salt drawn from a named random generator. Generate and
 * Verify then build the matching private or public key on each call and reuse that single signer.
 */
using System;
using System.Security.Cryptography;


using ProtectionSystem.Common.Crypto;
using ProtectionSystem.Common.Crypto.Encoders;
using ProtectionSystem.Builder.Environment;

namespace ProtectionSystem.Builder.KeyGenerators
{
    public class KeyFormatException : System.Exception
    {
        public KeyFormatException()
            : base()
        {
        }
    }
    public class KeyTimeException : System.Exception
    {
        public KeyTimeException()
            : base()
        {
        }
    }

    public class KeySecureSignatureV0Manager
    {
        protected PssSigner m_signer;
        ///<summary>
        /// Cryptoparameters of the SecureKey signature v0
        ///</summary>
        private static byte[] m_modulus;
        /// <summary>
        /// These fields are static, so each constructor run reloads them for every instance of the
        /// class.
        /// </summary>
        private static byte[] m_pvtExponent;
        private static byte[] m_pubExponent;

        public KeySecureSignatureV0Manager(uint keyVersion)
        {
            // Any other version throws before the arrays are loaded or the signer is built.
            if (keyVersion == 7)
            {
                m_modulus = Convert.FromBase64String((string)ProtectionSystem.Builder.Environment.Config.Get("Binding.UserKey.JaldeDorKeys.RsaModulus"));
                m_pvtExponent = Convert.FromBase64String((string)ProtectionSystem.Builder.Environment.Config.Get("Binding.UserKey.JaldeDorKeys.RsaPrivateExponent"));
                m_pubExponent = Convert.FromBase64String((string)ProtectionSystem.Builder.Environment.Config.Get("Binding.UserKey.JaldeDorKeys.RsaPublicExponent"));
            }
            else
                throw new System.Exception("Only keyVersion 7 supported");

            // Each decoded array is reversed in place, so the byte order used for the keys is the
            // reverse of the Base64 text's order.
            Array.Reverse(m_modulus);
            Array.Reverse(m_pvtExponent);
            Array.Reverse(m_pubExponent);

            ProtectionSystem.Builder.Environment.Randomizer.Generator pssSeader = new ProtectionSystem.Builder.Environment.Randomizer.GeneratorSimple(ProtectionSystem.Builder.Environment.Randomizer.GeneratorType.ActionDependent, "KeySignatureV0Salt");
            // The salt is drawn once per manager from a generator chosen by type and label, and
            // the same salt is used for every signature this manager makes.
            byte[] sekSalt = pssSeader.RandomByteArray(32);

            m_signer = new PssSigner(new RsaEngine(), new SHA512Managed(), sekSalt, 188);
        }

        /// <sumary>
        /// Generates the secure signature for the specified array.
        /// </sumary>
        public byte[] Generate(byte[] buffer)
        {
            // A private-key object is rebuilt from the stored arrays on every call, and the signer
            // is reinitialized with it before signing.
            RsaKeyParameters prvKey = new RsaKeyParameters(true, new BigInteger(m_modulus), new BigInteger(m_pvtExponent));

            m_signer.Init(true, prvKey);
            return m_signer.GenerateSignature(buffer);
        }
        /// <sumary>
        /// Verifies the specified secure signature.
        /// </sumary>
        public bool Verify(byte[] buffer, byte[] signature)
        {
            RsaKeyParameters pubKey = new RsaKeyParameters(false, new BigInteger(m_modulus), new BigInteger(m_pubExponent));
            
            m_signer.Init(true, pubKey);
            return m_signer.VerifySignature(buffer, signature);
        }        
    }
}
