/*
 * Implements the communicator by appending client messages as text lines to a StringBuilder
 * supplied by the caller. Only SendClientMessage, Alive and Dispose work; every other member
 * throws InvalidOperationException, so code that needs config values, file transfer or XML
 * exchange cannot run on this communicator.
 */
using System;
using System.Text;
using System.Xml;

namespace ProtectionSystem.Builder.Environment
{
    public class SimpleCommunicator : Communicator
    {                
        private StringBuilder m_buffer;

        public SimpleCommunicator(StringBuilder buffer)
        {
            // The buffer is kept by reference, so the caller reads the collected output from its
            // own StringBuilder.
            m_buffer = buffer;
        }

        public override void Dispose()
        {
        }
        public override bool Alive()
        {
            // Always reports alive, since there is no connection to lose.
            return true;
        }

        public override void SendMessage(XmlDocument message)
        {
            throw new InvalidOperationException("The method is undefined for this class");
        }
        public override XmlDocument SendRequestGetResponse(XmlDocument request)
        {
            throw new InvalidOperationException("The method is undefined for this class");
        }

        public override void SendFile(string type, bool deleteSent, string sourceFullFileName, string clientRelativeFileName)
        {
            throw new InvalidOperationException("The method is undefined for this class");
        }
        public override void SendClientMessage(string type, string message)
        {
            // Writes one line per message: type "warning" and message "bad key" produce "<warning>
            // bad key" followed by a newline.
            m_buffer.AppendFormat("<{0}> {1}\n", type, message);
        }

        public override bool GetConfigString(string path, out string result)
        {
            throw new InvalidOperationException("The method is undefined for this class");
        }

        public override string ConfigName
        {
            get { throw new InvalidOperationException("The method is undefined for this class"); }            
        }
        public override string LocalPath
        {
            get { throw new InvalidOperationException("The metod is undefined for this class"); }
        }
    }
}
