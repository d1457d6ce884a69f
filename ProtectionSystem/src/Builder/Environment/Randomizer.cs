/*
 * Gives repeatable byte streams within one action: one 32-byte seed from the platform's
 * cryptographic generator is shared by every GeneratorSimple until reset, and each generator
 * hashes it with its own name.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ProtectionSystem.Builder.Environment
{
    /// <summary>
    /// Named random sources. InitializeSession must be called first; an action-dependent source
    /// gives the same bytes for the same name until UninitializeAction ends the action.
    /// </summary>
    public class Randomizer
    {
        private static RandomNumberGenerator m_session;
        private static byte[] m_actionSeed;

        public static void InitializeSession()
        {
            m_session = RandomNumberGenerator.Create();
        }

        public static void UninitializeAction()
        {
            m_actionSeed = null;
        }

        public enum GeneratorType
        {
            ActionDependent
        }

        public abstract class Generator
        {
            public abstract byte[] RandomByteArray(int length);
        }

        /// <summary>
        /// Hash chain over the action seed and the source name.
        /// </summary>
        public class GeneratorSimple : Generator
        {
            private byte[] m_state;

            public GeneratorSimple(GeneratorType type, string name)
            {
                if (m_actionSeed == null)
                {
                    m_actionSeed = new byte[32];
                    // The seed is drawn by the first generator after a reset; if InitializeSession
                    // was never called, m_session is null and this throws NullReferenceException.
                    m_session.GetBytes(m_actionSeed);
                }

                byte[] nameBytes = Encoding.UTF8.GetBytes(name);
                // The state is the seed followed by the UTF-8 name, so each name starts its own
                // chain from the shared seed.
                m_state = new byte[m_actionSeed.Length + nameBytes.Length];
                m_actionSeed.CopyTo(m_state, 0);
                nameBytes.CopyTo(m_state, m_actionSeed.Length);
            }

            public override byte[] RandomByteArray(int length)
            {
                byte[] result = new byte[length];

                using (SHA256 sha = SHA256.Create())
                {
                    // After the first hash the state is 32 bytes, so pos steps by 32: a 40-byte
                    // request takes one full block, then 8 bytes of the next. The state carries
                    // over, so a second call continues the chain rather than repeating it.
                    for (int pos = 0; pos < length; pos += m_state.Length)
                    {
                        m_state = sha.ComputeHash(m_state);
                        Array.Copy(m_state, 0, result, pos, Math.Min(m_state.Length, length - pos));
                    }
                }

                return result;
            }
        }
    }
}
