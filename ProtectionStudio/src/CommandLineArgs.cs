/*
 * Parses command-line arguments into a dictionary keyed by lower-cased option name, checked
 * against a fixed list of six names. A later option or project path replaces an earlier one, and
 * an option without a colon gets an empty value. The properties read that dictionary, giving an
 * empty string for anything not given.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ProtectionStudio
{
	/// <summary>
	/// The studio's command line: "/name:value" options and, without a slash, the project file.
	/// An unknown option throws ArgumentException.
	/// </summary>
	public class CommandLineArgs
	{
		private static readonly string[] Names = { "action", "project", "login", "password", "host", "workspace" };
		private Dictionary<string, string> m_Values = new Dictionary<string, string>();
		private bool m_IsEmpty;

		public CommandLineArgs(string[] args)
		{
			// Counts raw arguments, so any argument, even only a project path, makes it non-empty.
			m_IsEmpty = args.Length == 0;
			foreach (string arg in args)
			{
				if (!arg.StartsWith("/"))
				{
					m_Values["project"] = arg;
					continue;
				}
				int colon = arg.IndexOf(':');
				// For example, "/Host:srv1" gives the name "host" and the value "srv1"; only the
				// name is lower-cased.
				string name = (colon == -1 ? arg.Substring(1) : arg.Substring(1, colon - 1)).ToLowerInvariant();
				if (Array.IndexOf(Names, name) == -1)
					throw new ArgumentException(arg);
				m_Values[name] = colon == -1 ? string.Empty : arg.Substring(colon + 1);
			}
			int id;
			// The workspace value is checked here so that WorkspaceId's int.Parse cannot fail
			// later; an empty "/workspace" throws too.
			if (m_Values.ContainsKey("workspace") && !int.TryParse(m_Values["workspace"], out id))
				throw new ArgumentException(m_Values["workspace"]);
		}

		public bool IsEmpty { get { return m_IsEmpty; } }
		public string Action { get { return Get("action"); } }
		public string ProjectFilePath { get { return Get("project"); } }
		public string Login { get { return Get("login"); } }
		public string Password { get { return Get("password"); } }
		public string Host { get { return Get("host"); } }

		/// <summary>
		/// -1 when no workspace is given.
		/// </summary>
		public int WorkspaceId
		{
			get { return m_Values.ContainsKey("workspace") ? int.Parse(m_Values["workspace"]) : -1; }
		}

		private string Get(string name)
		{
			string value;
			return m_Values.TryGetValue(name, out value) ? value : string.Empty;
		}

		/// <summary>
		/// The options again as a command line, each value quoted.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kvp in m_Values)
				sb.AppendFormat("\"/{0}:{1}\" ", kvp.Key, kvp.Value);
			return sb.ToString().Trim();
		}
	}
}
