/*
 * Concrete jobs for system-level services. Each subclass of SystemServiceClient names the remoted
 * interface it needs and makes calls on the connected service in ExecuteJob. The shared base
 * switches the connection to a system workspace with id 1 and asks for byte-count progress.
 * UpdateServerJob also uses a management event proxy, so the server can report when replication
 * starts and ends and can ask the client for its repository folder.
 */
using System;
using System.Net.Sockets;
using Interfaces.ProtectionStudio.Client; 
using CommonLibrary;
using TeltaTix.SharedData;

namespace Interfaces.ProtectionStudio.Client
{   
	public abstract class SystemServiceClient : RemotedServiceClient
	{
		/// <summary>
		/// Calls the base first and then replaces only the workspace fields, keeping its
		/// credentials, culture and flags.
		/// </summary>
		protected override void OnFillConnectionInfo(ConnectionInfo info)
		{
			base.OnFillConnectionInfo(info);
			info.DefaultWorkspaceId = 1;
			info.WorkspaceTypes = new int[] {(int)Interfaces.Common.WorkspaceType.WS_SYSTEM};
		}
		protected override ProgressType2 ProgressType
		{
			get { return ProgressType2.Bytes; }
		}
	}

	public class GetWorkdirFileJob : SystemServiceClient
	{
		private string m_LocalPath;
		private string m_WorkdirPath;

		public GetWorkdirFileJob(string workdirPath, string localPath)
		{
			// Each pair of backslashes becomes one, so a\\b\\c turns into a\b\c; the local path is
			// kept as given.
			m_WorkdirPath = workdirPath.Replace("\\\\", "\\");
			m_LocalPath = localPath;
		}

		protected override Type ServiceType
		{
			get { return typeof(ISupportService); }
		}
		public override object ExecuteJob()
		{
			(IRemotedService as ISupportService).GetWorkdirFile(m_WorkdirPath, m_LocalPath);
			return null;
		}
	}

	public class GetWorkdirFolderJob : SystemServiceClient
	{
		private int m_WorkspaceId;
		public GetWorkdirFolderJob(int workspaceId)
		{
			m_WorkspaceId = workspaceId;
		}

		protected override Type ServiceType
		{
			get { return typeof(ISupportService); }
		}
		public override object ExecuteJob()
		{
			return (IRemotedService as ISupportService).GetWorkdirFolder(m_WorkspaceId);
		}
	}

	/// <summary>
	/// Serializable result returned by GetServerStateJob, filled from three separate service calls.
	/// </summary>
	[Serializable]
	public class FullServerStateInfo
	{
		private UserInfo[] m_ConnectedUsers;
		private string m_ServerVersion;
		private string m_ServerState;

		public string ServerState
		{
			get { return m_ServerState; }
			set { m_ServerState = value; }
		}
		public string ServerVersion
		{
			get { return m_ServerVersion; }
			set { m_ServerVersion = value; }
		}
		public UserInfo[] ConnectedUsers
		{
			get { return m_ConnectedUsers; }
			set { m_ConnectedUsers = value; }
		}
	}

	public class GetServerStateJob : SystemServiceClient
	{
		protected override Type ServiceType
		{
			get { return typeof(ISupportService); }
		}
		/// <summary>
		/// Makes one service call for each field of the result.
		/// </summary>
		public override object ExecuteJob()
		{
			FullServerStateInfo info = new FullServerStateInfo();
			info.ConnectedUsers = (IRemotedService as ISupportService).GetConnectedUsers();
			info.ServerState = (IRemotedService as ISupportService).GetServerState();
			info.ServerVersion = (IRemotedService as ISupportService).GetServerVersion();

			return info;
		}
	}

	public class UpdateServerJob : SystemServiceClient
	{
		private ProgramUnit[] m_ReferenceUnits;
		public UpdateServerJob(ProgramUnit[] referenceUnits)
		{
			m_ReferenceUnits = referenceUnits;
		}

		protected override Type ServiceType
		{
			get { return typeof(ISrvManagementService); }
		}

		/// <summary>
		/// Makes SetTypes create the management proxy, which AttachProxy and DetachProxy below cast
		/// to.
		/// </summary>
		protected override Type ProxyType
		{
			get { return typeof(SrvManagementServiceEventProxy); }
		}

		public override object ExecuteJob()
		{
			(IRemotedService as ISrvManagementService).SynchronizeRepository(m_ReferenceUnits);
			return null;
		}

		#region Events
		public event OnReplicateStart ReplicateStart;
		public event OnReplicateEnd ReplicateEnd;
		public event OnGetClientRepositoryFolder GetClientRepositoryFolder;
		private void DoReplicateStart()
		{
			if (ReplicateStart != null)
				ReplicateStart();
		}
		private void DoReplicateEnd()
		{
			if (ReplicateEnd != null)
				ReplicateEnd();
		}
		/// <summary>
		/// Answers the server's request with the value returned by the GetClientRepositoryFolder
		/// handler.
		/// </summary>
		private string DoGetClientRepositoryFolder()
		{
			return GetClientRepositoryFolder();

		}
		/// <summary>
		/// Adds the replication callbacks after the base's file-transfer ones, so this job handles
		/// both.
		/// </summary>
		protected override void AttachProxy(RemotedServiceEventProxy proxy)
		{
			base.AttachProxy(proxy);
			SrvManagementServiceEventProxy svcProxy = (SrvManagementServiceEventProxy) proxy;
			svcProxy.Attach(new OnReplicateStart(DoReplicateStart));
			svcProxy.Attach(new OnReplicateEnd(DoReplicateEnd));
			svcProxy.Attach(new OnGetClientRepositoryFolder(DoGetClientRepositoryFolder));
		}

		protected override void DetachProxy(RemotedServiceEventProxy proxy)
		{
			base.DetachProxy(proxy);
			SrvManagementServiceEventProxy svcProxy = (SrvManagementServiceEventProxy) proxy;
			svcProxy.Detach(new OnReplicateStart(DoReplicateStart));
			svcProxy.Detach(new OnReplicateEnd(DoReplicateEnd));
			svcProxy.Detach(new OnGetClientRepositoryFolder(DoGetClientRepositoryFolder));
		}
		#endregion
	}
}
