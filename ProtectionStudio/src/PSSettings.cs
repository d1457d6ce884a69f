using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ProtectionStudio
{
	/// <summary>
	/// The studio's settings, kept in PSSettings.xml beside the program: the servers (host and
	/// name) and accounts used before, the current ones, the server port, the culture and the
	/// connection options. Every change is written at once.
	/// </summary>
	public static class PSSettings
	{
		public static readonly string FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PSSettings.xml");

		private static Dictionary<string, string> m_Servers = new Dictionary<string, string>();
		private static Dictionary<string, string> m_Accounts = new Dictionary<string, string>();
		private static Dictionary<string, string> m_Values = new Dictionary<string, string>();

		static PSSettings()
		{
			if (!File.Exists(FileName))
				return;
			XmlDocument doc = new XmlDocument();
			doc.Load(FileName);
			foreach (XmlElement e in doc.DocumentElement.ChildNodes)
			{
				if (e.Name == "Server")
					m_Servers[e.GetAttribute("host")] = e.GetAttribute("name");
				else if (e.Name == "Account")
					m_Accounts[e.GetAttribute("login")] = e.GetAttribute("password");
				else
					m_Values[e.Name] = e.InnerText;
			}
		}

		/// <summary>
		/// Host to server name; the name may be empty.
		/// </summary>
		public static Dictionary<string, string> ServerList { get { return m_Servers; } }

		/// <summary>
		/// Login to password.
		/// </summary>
		public static Dictionary<string, string> Accounts { get { return m_Accounts; } }

		public static string CurrentServer
		{
			get { return Get("CurrentServer", string.Empty); }
			set { Set("CurrentServer", value); }
		}

		public static string CurrentLogin
		{
			get { return Get("CurrentLogin", string.Empty); }
			set { Set("CurrentLogin", value); }
		}

		public static int Port
		{
			get { return int.Parse(Get("Port", "8085")); }
			set { Set("Port", value.ToString()); }
		}

		public static string CultureName
		{
			get { return Get("CultureName", "en-US"); }
			set { Set("CultureName", value); }
		}

		/// <summary>
		/// When set, a busy server makes the connection try the other saved servers.
		/// </summary>
		public static bool UseAnyServer
		{
			get { return bool.Parse(Get("UseAnyServer", "False")); }
			set { Set("UseAnyServer", value.ToString()); }
		}

		/// <summary>
		/// When set, the studio asks the server for updates on each sign-in.
		/// </summary>
		public static bool UpdateNeed
		{
			get { return bool.Parse(Get("UpdateNeed", "True")); }
			set { Set("UpdateNeed", value.ToString()); }
		}

		/// <summary>
		/// The workspace chosen last; -1 before any.
		/// </summary>
		public static int WorkspaceId
		{
			get { return int.Parse(Get("WorkspaceId", "-1")); }
			set { Set("WorkspaceId", value.ToString()); }
		}

		public static void AddNewServer(string host, string name)
		{
			m_Servers[host] = name;
			Save();
		}

		public static void AddNewAccount(string login, string password)
		{
			m_Accounts[login] = password;
			Save();
		}

		private static string Get(string name, string defaultValue)
		{
			string value;
			return m_Values.TryGetValue(name, out value) ? value : defaultValue;
		}

		private static void Set(string name, string value)
		{
			m_Values[name] = value;
			Save();
		}

		private static void Save()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("PSSettings");
			doc.AppendChild(root);
			foreach (KeyValuePair<string, string> kvp in m_Values)
				root.AppendChild(doc.CreateElement(kvp.Key)).InnerText = kvp.Value;
			foreach (KeyValuePair<string, string> kvp in m_Servers)
			{
				XmlElement e = (XmlElement)root.AppendChild(doc.CreateElement("Server"));
				e.SetAttribute("host", kvp.Key);
				e.SetAttribute("name", kvp.Value);
			}
			foreach (KeyValuePair<string, string> kvp in m_Accounts)
			{
				XmlElement e = (XmlElement)root.AppendChild(doc.CreateElement("Account"));
				e.SetAttribute("login", kvp.Key);
				e.SetAttribute("password", kvp.Value);
			}
			doc.Save(FileName);
		}
	}
}
