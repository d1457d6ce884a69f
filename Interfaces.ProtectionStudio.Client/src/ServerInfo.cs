/*
 * Holds the host, port, credentials, client identity and culture that RemoteServer uses to open
 * its channel and initialize each job.
 */
using System.Globalization;

namespace Interfaces.ProtectionStudio.Client
{
    public class ServerInfo
    {
        private int m_Port;
        private string m_Host;
        private string m_Login;
        private string m_Password;
        private string m_ClientType;
        private string m_ClientVersion;        
        /// <summary>
        /// Culture defaults to LCID 1033 until a caller assigns another.
        /// </summary>
        private CultureInfo m_CultureInfo = new CultureInfo(1033); // this is default culture

        /// <summary>
        /// Joins host and port, so Host srv with Port 8080 gives srv:8080.
        /// </summary>
        public string FullHost { get { return Host + ":" + Port; } }

        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        public string Host
        {
            get { return m_Host; }
            set { m_Host = value; }
        }

        public string Login
        {
            get { return m_Login; }
            set { m_Login = value; }
        }

        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        public string ClientType
        {
            get { return m_ClientType; }
            set { m_ClientType = value; }
        }

        public CultureInfo CultureInfo
        {
            get { return m_CultureInfo; }
            set { m_CultureInfo = value; }
        }

        public string ClientVersion
        {
            get 
            {
                // ClientVersion has no default: reading it before assignment throws
                // ArgumentException, and RemoteServer's worker reads it for every job, so it must
                // be set first.
                if (m_ClientVersion == null) throw new System.ArgumentException("Client version is not set");
                return m_ClientVersion; 
            }
            set { m_ClientVersion = value; }
        }
    }
}
