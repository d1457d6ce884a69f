// Stand-in for the maker's ProtectionSystem.Common cryptography library, which can't be had.
// Only the members that 004 calls; the work is handed on to BouncyCastle (Portable.BouncyCastle).
using System;
using System.Security.Cryptography;

using Bc = Org.BouncyCastle;

namespace ProtectionSystem.Common.Crypto
{
    /// <summary>
    /// Non-negative integer read from big-endian bytes.
    /// </summary>
    public class BigInteger
    {
        internal readonly Bc.Math.BigInteger Value;

        public BigInteger(byte[] bytes)
        {
            Value = new Bc.Math.BigInteger(1, bytes);
        }
    }

    public class RsaKeyParameters
    {
        internal readonly Bc.Crypto.Parameters.RsaKeyParameters Value;

        public RsaKeyParameters(bool isPrivate, BigInteger modulus, BigInteger exponent)
        {
            Value = new Bc.Crypto.Parameters.RsaKeyParameters(isPrivate, modulus.Value, exponent.Value);
        }
    }

    public class RsaEngine
    {
        internal readonly Bc.Crypto.Engines.RsaEngine Value = new Bc.Crypto.Engines.RsaEngine();
    }

    /// <summary>
    /// RSA-PSS signer with a fixed salt; the digest is the SHA-2 member of the given hash's size.
    /// Only the implicit trailer (188, 0xBC) that the callers pass is served.
    /// </summary>
    public class PssSigner
    {
        private readonly Bc.Crypto.Signers.PssSigner m_signer;

        public PssSigner(RsaEngine engine, HashAlgorithm digest, byte[] salt, int trailer)
        {
            m_signer = new Bc.Crypto.Signers.PssSigner(engine.Value, Bc.Security.DigestUtilities.GetDigest("SHA-" + digest.HashSize), salt);
        }

        public void Init(bool forSigning, RsaKeyParameters key)
        {
            m_signer.Init(forSigning, key.Value);
        }

        public byte[] GenerateSignature(byte[] message)
        {
            m_signer.Reset();
            m_signer.BlockUpdate(message, 0, message.Length);
            return m_signer.GenerateSignature();
        }

        public bool VerifySignature(byte[] message, byte[] signature)
        {
            m_signer.Reset();
            m_signer.BlockUpdate(message, 0, message.Length);
            return m_signer.VerifySignature(signature);
        }
    }
}

namespace ProtectionSystem.Common.Crypto.Encoders
{
    public class Hex
    {
        public static string Encode(byte[] data)
        {
            return Bc.Utilities.Encoders.Hex.ToHexString(data).ToUpperInvariant();
        }

        public static byte[] Decode(string text)
        {
            return Bc.Utilities.Encoders.Hex.Decode(text);
        }
    }
}
