/*
 * Holds one process-wide communicator that the builder's code reaches through Instance, with the
 * concrete channel supplied by the hosting process via CreateInstance. Subclasses implement the
 * messaging operations: one-way XML messages, XML request and response, file transfer, short
 * client messages and config lookup. Callers must call CreateInstance before using Instance, and
 * DeleteInstance once at the end, which disposes the subclass and clears the slot so another one
 * can be installed.
 */
using System;
using System.Xml;

using System.Diagnostics;

namespace ProtectionSystem.Builder.Environment
{
    public abstract class Communicator : IDisposable
    {
        /// <summary>
        /// Singleton instance, data is passed to this class by process, that uses it
        /// because instantiating is conditional (im cases of GUI / console builder operation)
        /// </summary>
        private static Communicator m_instance;

        public static bool IsInitialized
        {
            get { return !(m_instance == null); }
        }
        public static void CreateInstance(Communicator communicator)
        {
            // Only one communicator may be installed at a time, so a second CreateInstance without
            // a DeleteInstance in between fails this assertion.
            Trace.Assert(m_instance == null);

            m_instance = communicator;
        }
        public static void DeleteInstance()
        {
            Trace.Assert(m_instance != null);

            m_instance.Dispose();
            // The slot is cleared after Dispose, so IsInitialized then reports false and a later
            // CreateInstance passes its assertion.
            m_instance = null;
        }

        public static Communicator Instance
        {
            get
            {
                Trace.Assert(m_instance != null);
                return m_instance;
            }
        }

        public abstract void Dispose();
        public abstract bool Alive();

        public abstract void SendMessage(XmlDocument message);
        public abstract XmlDocument SendRequestGetResponse(XmlDocument request);

        public abstract void SendFile(string type, bool deleteSent, string sourceFullFileName, string clientRelativeFileName);
        public abstract void SendClientMessage(string type, string message);
        
        public abstract bool GetConfigString(string path, out string result);

        public abstract string ConfigName
        {
            get;
        }
        public abstract string LocalPath
        {
            get;
        }

        protected Communicator()
        {
        }

        /// <summary>
        /// Inside Communicator and its subclasses, the bare name Exception resolves to this nested
        /// type rather than to System.Exception.
        /// </summary>
        public class Exception : System.Exception
        {
            public Exception() { }
            public Exception(string message)
                : base(message)
            { }
            public Exception(string message, System.Exception innerException)
                : base(message, innerException)
            { }
        }
    }
}
