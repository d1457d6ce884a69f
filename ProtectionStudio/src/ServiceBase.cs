using System.Globalization;
using CommonLibrary;
using Interfaces.ProtectionStudio.Client;

namespace ProtectionStudio
{
	/// <summary>
	/// Base of the controller services that run jobs on the server. The connection of the open
	/// workspace (host, account, workspace id, project file) is shared by all services.
	/// </summary>
	class ServiceBase
	{
		/// <summary>
		/// Token of the project file in uploads.
		/// </summary>
		public const string ProjectTag = "Project";
		/// <summary>
		/// Token of the workspace's resource strings file in downloads.
		/// </summary>
		public const string StringsTag = "Strings";

		protected internal static string m_Host = string.Empty;
		protected internal static string m_Login = string.Empty;
		protected internal static string m_Password = string.Empty;
		protected internal static int m_WorkspaceId = -1;
		protected internal static string m_ProjectFilePath = string.Empty;

		protected string m_ServiceId;

		public ServiceBase(string id)
		{
			m_ServiceId = id;
		}

		protected int Port
		{
			get { return PSSettings.Port; }
		}

		protected string ClientType
		{
			get { return "ProtectionStudio"; }
		}

		/// <summary>
		/// Logs the resource text of key as information of this service.
		/// </summary>
		protected void SetSimpleMessage(string key)
		{
			InformationManager.AddResourceMessage(key, m_ServiceId, Log.MessageCategory.Information);
		}

		/// <summary>
		/// A server for the open workspace's connection.
		/// </summary>
		protected RemoteServer GetRemoteServer()
		{
			ServerInfo info = new ServerInfo();
			info.Port = Port;
			info.Host = m_Host;
			info.Login = m_Login;
			info.Password = m_Password;
			info.ClientType = ClientType;
			info.CultureInfo = new CultureInfo(PSSettings.CultureName);
			info.ClientVersion = VersionHelper.GetVersion();
			return new RemoteServer(info);
		}
	}
}
