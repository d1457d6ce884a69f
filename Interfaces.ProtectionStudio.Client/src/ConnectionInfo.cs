/*
 * Carries the login, culture, client description and request flags that a client sends to the
 * server, and turns them into and back from a small XML document through the Xml property. Reading
 * Xml builds the document from the current property values, and assigning Xml parses a document
 * and overwrites the properties, so both ends must agree on the element names and on the 1/0
 * encoding of flags. The job classes add their own fields to an instance in their
 * OnFillConnectionInfo overrides.
 */
using System;
using System.Xml;
using System.IO;
using System.Globalization;
using TeltaTix.SharedData;

namespace Interfaces.ProtectionStudio.Client
{
    /// <summary>
    /// This is class for passing credentials from SP Client to server.
    /// If you need to sent specific info, just add it to this class, and set/read this info
    /// on both ends of the tunnel
    /// </summary>
    [Serializable]
    public class ConnectionInfo
    {
        /// <summary>
        /// Starts at -1, the same value the parser assigns when a document has no
        /// DefaultWorkspaceId element.
        /// </summary>
        private int m_DefaultWorkspaceId = -1;
        private string m_Login;
        private string m_Password;
        private CultureInfo m_CultureInfo;
        private bool m_AutoupdateEnabled;
        private string m_ClientType;
        private int[] m_WorkspaceTypes;
        private string m_ClientVersion;
        private ProgramUnit[] m_ClientFiles;
        private bool m_NeedProjectSchema;
        private string m_ClientPath;
        private bool m_SendAdditionalInfo;
        private bool m_SendAllSchemas;

        public ConnectionInfo()
        {
            // Defaults to the culture of the constructing thread; a parsed document replaces it
            // with the culture built from its LCID.
            m_CultureInfo = CultureInfo.CurrentCulture;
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

        public CultureInfo CultureInfo
        {
            get { return m_CultureInfo; }
            set { m_CultureInfo = value; }
        }

        public int[] WorkspaceTypes
        {
            get { return m_WorkspaceTypes; }
            set { m_WorkspaceTypes = value; }
        }

        public string ClientVersion
        {
            get { return m_ClientVersion; }
            set { m_ClientVersion = value; }
        }

        public string ClientType
        {
            get { return m_ClientType; }
            set { m_ClientType = value; }
        }

        public string ClientPath
        {
            get { return m_ClientPath; }
            set { m_ClientPath = value; }
        }

        public ProgramUnit[] ClientFiles
        {
            get { return m_ClientFiles; }
            set { m_ClientFiles = value; }
        }


        public bool NeedProjectSchema
        {
            get { return m_NeedProjectSchema; }
            set { m_NeedProjectSchema = value; }
        }
        public bool SendAllSchemas
        {
            get { return m_SendAllSchemas; }
            set { m_SendAllSchemas = value; }
        }

        public bool AutoupdateEnabled
        {
            get { return m_AutoupdateEnabled; }
            set { m_AutoupdateEnabled = value; }
        }

        public bool SendAdditionalInfo
        {
            get { return m_SendAdditionalInfo; }
            set { m_SendAdditionalInfo = value; }
        }

        /// <summary>
        /// Every read serializes afresh and every write parses, so the string reflects the
        /// properties at the moment it is read; malformed XML makes LoadXml throw before any
        /// property has been changed.
        /// </summary>
        public string Xml
        {
            get { return SerializeToXml(); }
            set { SerializeFromXml(value); }
        }

        public int DefaultWorkspaceId
        {
            get { return m_DefaultWorkspaceId; }
            set { m_DefaultWorkspaceId = value; }
        }

        private string SerializeToXml()
        {
          using (StringWriter sw = new StringWriter())
          {
            // Elements are written in a fixed order, but the parser looks each one up by name, so
            // order does not matter when reading; a null string property is written as an empty
            // element and comes back as an empty string, not null.
            XmlTextWriter xtw = new XmlTextWriter(sw);
            xtw.WriteStartElement("ConnectionInfo");
            xtw.WriteElementString("Login", Login);
            xtw.WriteElementString("Password", Password);
            // Culture travels as its numeric LCID and is rebuilt with new CultureInfo(lcid) on the
            // reading side.
            xtw.WriteElementString("CultureInfo", CultureInfo.LCID.ToString());
            
            // The whole WorkspaceTypes element is left out when the array is null; the array {1,
            // 3} becomes a WorkspaceTypes element with two Type children holding 1 and 3.
            if (WorkspaceTypes != null)
            {
              xtw.WriteStartElement("WorkspaceTypes");
              foreach (int i in WorkspaceTypes)
              {
                xtw.WriteElementString("Type", i.ToString());
              }
              xtw.WriteEndElement();
            }

            xtw.WriteElementString("ClientVersion", ClientVersion);
            xtw.WriteElementString("ClientType", ClientType);
            xtw.WriteElementString("ClientPath", ClientPath);
            // Flags are written as 1 or 0, and the parser treats only the exact text 1 as true.
            xtw.WriteElementString("NeedProjectSchema", NeedProjectSchema ? "1" : "0");
            xtw.WriteElementString("AutoupdateEnabled", AutoupdateEnabled ? "1" : "0");
            xtw.WriteElementString("SendAdditionalInfo", SendAdditionalInfo ? "1" : "0");
            xtw.WriteElementString("SendAllSchemas", SendAllSchemas ? "1" : "0");
            xtw.WriteElementString("DefaultWorkspaceId", DefaultWorkspaceId.ToString());
            
            if (ClientFiles != null)
            {
              xtw.WriteStartElement("ClientFiles");
              foreach (ProgramUnit pu in ClientFiles)
              {
                xtw.WriteStartElement("File");
                // Each unit's own XML is inserted unescaped, so it must be well-formed markup; the
                // parser reads it back from the File element's InnerXml.
                xtw.WriteRaw(pu.Xml);
                xtw.WriteEndElement();
              }
              xtw.WriteEndElement();
            }
            
            xtw.Close();
            return sw.ToString();
          }
        }

        private void SerializeFromXml(string value)
        {            
            XmlDocument xd = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities that the
            // incoming text refers to.
            xd.XmlResolver = null;
            xd.LoadXml(value);
            XmlNode xn = xd.DocumentElement;
            // These elements are required: if one is missing, SelectSingleNode returns null and
            // reading InnerText throws NullReferenceException, leaving the properties assigned so
            // far already changed.
            Login = xn.SelectSingleNode("Login").InnerText;
            Password = xn.SelectSingleNode("Password").InnerText;
            int lcid = Convert.ToInt32(xn.SelectSingleNode("CultureInfo").InnerText);
            CultureInfo = new CultureInfo(lcid);

            XmlNodeList xnl = xn.SelectNodes("WorkspaceTypes/Type");

            // When the document has no Type entries, WorkspaceTypes keeps whatever value it had
            // before this parse instead of being reset to null.
            if (xnl != null && xnl.Count > 0)
            {
              WorkspaceTypes = new int[xnl.Count];
              for (int i = 0; i < xnl.Count; i++)
              {
                WorkspaceTypes[i] = Convert.ToInt32(xnl[i].InnerText);
              }
            }

            ClientVersion = xn.SelectSingleNode("ClientVersion").InnerText;
            ClientType = xn.SelectSingleNode("ClientType").InnerText;
            ClientPath = xn.SelectSingleNode("ClientPath").InnerText;
            NeedProjectSchema = xn.SelectSingleNode("NeedProjectSchema").InnerText == "1";
            AutoupdateEnabled = xn.SelectSingleNode("AutoupdateEnabled").InnerText == "1";
            // SendAdditionalInfo and SendAllSchemas default to true when their element is absent,
            // and DefaultWorkspaceId defaults to -1, so documents lacking these three elements
            // still parse.
            SendAdditionalInfo = xn.SelectSingleNode("SendAdditionalInfo") == null ||
              xn.SelectSingleNode("SendAdditionalInfo").InnerText == "1";
            SendAllSchemas = xn.SelectSingleNode("SendAllSchemas") == null ||
              xn.SelectSingleNode("SendAllSchemas").InnerText == "1";
            DefaultWorkspaceId = xn.SelectSingleNode("DefaultWorkspaceId") == null ? -1 : 
              Convert.ToInt32(xn.SelectSingleNode("DefaultWorkspaceId").InnerText);
                        
            xnl = xn.SelectNodes("ClientFiles/File");
            // As with WorkspaceTypes, an absent or empty ClientFiles element leaves the previous
            // array in place; each File element's inner markup is handed to a new ProgramUnit
            // through its Xml setter.
            if (xnl != null && xnl.Count > 0)
            {
              ClientFiles = new ProgramUnit[xnl.Count];
              for (int i = 0; i < xnl.Count; i++)
              {
                this.ClientFiles[i] = new ProgramUnit();
                ClientFiles[i].Xml = xnl[i].InnerXml;
              }
            }

        }    
    }
}
