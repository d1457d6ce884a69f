/*
 * Serializable snapshot of who made a call: account id and name, workspace id and name, client IP
 * and host name, and service name. Values are set once by the only constructor and exposed through
 * getters alone.
 */
using System;
using System.Net;

namespace TeltaTix.SharedData
{
	[Serializable]
	public class UserInfo
	{
		private int m_AccountId;
		/// <summary>
		/// The only constructor overwrites every "??" default, so these defaults never survive
		/// construction, and a null argument stays null.
		/// </summary>
		private string m_UserName = "??";

		private int m_WorkspaceId;
		private string m_WorkspaceName = "??";
		
		private IPAddress m_Ip;
		private string m_HostName;

		private string m_ServiceName = "??";

		public UserInfo(int accountId, string userName, int workspaceId, string workspaceName, IPAddress ip, string hostName, string serviceName)
		{
			m_AccountId = accountId;
			m_UserName = userName;

			m_WorkspaceId = workspaceId;
			m_WorkspaceName = workspaceName;

			m_Ip = ip;
			m_HostName = hostName;

			m_ServiceName = serviceName;
		}

		public string ToFullString()
		{
			// Both ids are left out. string.Format renders a null IP, host or name as empty text,
			// giving for example Host= with nothing after it.
			return string.Format("IP={0} Host={1} Acc='{2}' Ws='{3}' Service={4}", m_Ip, m_HostName, m_UserName, m_WorkspaceName, m_ServiceName);
		}

		public string ServiceName
		{
			get
			{
				return m_ServiceName;
			}
		}

		public IPAddress IP
		{
			get
			{
				return m_Ip;
			}
		}

		public string HostName
		{
			get
			{
				return m_HostName;
			}
		}

		public int WorkspaceId
		{
			get
			{
				return m_WorkspaceId;
			}
		}

		public int AccountId
		{
			get
			{
				return m_AccountId;
			}
		}

		public string UserName
		{
			get
			{
				return m_UserName;
			}
		}

		public string WorkspaceName
		{
			get
			{
				return m_WorkspaceName;
			}
		}
	}
}
