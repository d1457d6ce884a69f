// Stand-in for the studio's remote server (see Program.cs): the services that the client's jobs
// reach, answering from the database and from the files folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using DataAccessLayer.Connections;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using Interfaces.ProtectionStudio.Client;
using TeltaTix.SharedData;

namespace RemoteServer
{
	public class ListAssignedWorkspacesService : RemotedService, IListAssignedWorkspacesService
	{
		/// <summary>
		/// A connection that asks for the project schema gets the workspace's schema file at once.
		/// </summary>
		protected override void OnInitialize()
		{
			if (Info.NeedProjectSchema)
			{
				string schema = WorkspaceInfoShort.GetWorkspaceInfoShort(WorkspaceId, Info.CultureInfo).SchemaName;
				SendFile(schema, Path.Combine(Program.Files, "Schemas", schema + ".xml"));
			}
		}

		public string GetAssignedWorkspaces()
		{
			FullWorkspaceInfo info = new FullWorkspaceInfo();
			info.AccountInfo = Account;
			info.AssignedWorkspaces = new AssignedWorkspaceCollection(Account.Id);
			using (DbConnection conn = new DbConnection())
			{
				SpQuery query = new SpQuery("Workspaces_ListAssigned");
				query.Parameters.Add("@fkAccount", Account.Id, typeof(int));
				info.AssignedWorkspaces.RetrieveByQuery(conn, query);
				if (Info.WorkspaceTypes != null)
					for (int i = info.AssignedWorkspaces.Count - 1; i >= 0; i--)
						if (Array.IndexOf(Info.WorkspaceTypes, info.AssignedWorkspaces[i].fkWorkspaceType) < 0)
							info.AssignedWorkspaces.Remove(info.AssignedWorkspaces[i]);
				if (Info.SendAdditionalInfo)
				{
					info.WorkspaceStaticTypes = new WorkspaceTypeCollection();
					info.WorkspaceStaticTypes.Retrieve(conn);
					info.WorkspaceStateTypes = new WorkspaceStateTypeCollection();
					info.WorkspaceStateTypes.Retrieve(conn);
					info.PermissionTypes = new PermissionTypeCollection();
					info.PermissionTypes.Retrieve(conn);
					info.QuotaTypes = new QuotaTypeCollection();
					info.QuotaTypes.Retrieve(conn);
					info.RoleTypes = new RoleTypeCollection();
					info.RoleTypes.Retrieve(conn);
				}
			}
			return info.ToXml(Info.SendAdditionalInfo);
		}
	}

	public class WorkspaceInformationService : RemotedService, IWorkspaceInformationService
	{
		public Account MyAccount
		{
			get { return Account; }
			set
			{
				value.Id = Account.Id;
				value.Impersonate(Account.Id, WorkspaceId, Info.CultureInfo.LCID);
				value.IRecordDataProvider.Update(value, null);
			}
		}

		public FeatureCollection Features
		{
			get
			{
				using (DbConnection conn = new DbConnection())
					return new AssignedWorkspace(WorkspaceId, conn).Features;
			}
			set
			{
				foreach (Feature feature in value)
					feature.Impersonate(Account.Id, WorkspaceId, Info.CultureInfo.LCID);
				value.Update(null);
			}
		}

		/// <summary>
		/// The workspace's internal overrides may hold a LicensingRestrictions element; the
		/// defaults stand for what it leaves out.
		/// </summary>
		public LicensingRestrictions LicensingRestrictions
		{
			get
			{
				LicensingRestrictions restrictions = new LicensingRestrictions();
				string overrides = WorkspaceInfo.GetWorkspaceInfo(Account.Id, WorkspaceId, Info.ClientType, Info.CultureInfo).InternalOverrides;
				if (!string.IsNullOrEmpty(overrides))
				{
					XmlDocument doc = new XmlDocument { XmlResolver = null };
					doc.LoadXml(overrides);
					XmlNode node = doc.SelectSingleNode("//LicensingRestrictions");
					if (node != null)
						restrictions.ReadFromXml(node);
				}
				return restrictions;
			}
		}

		public LicensingModelsCollection GenerationTemplates
		{
			get
			{
				LicensingModelsCollection models = new LicensingModelsCollection();
				models.Retrieve(null);
				for (int i = models.Count - 1; i >= 0; i--)
					if (models[i].fkWorkspace != WorkspaceId)
						models.Remove(models[i]);
				return models;
			}
			set
			{
				foreach (LicensingModel model in value)
				{
					if (model.CurrentState == RecordState.New)
					{
						model.fkWorkspace = WorkspaceId;
						model.fkAccount = Account.Id;
					}
					model.Impersonate(Account.Id, WorkspaceId, Info.CultureInfo.LCID);
				}
				value.Update(null);
			}
		}
	}

	public class ResourceFileService : RemotedService, IResourceFileService
	{
		/// <summary>
		/// The studio keeps the file that comes under the token "Strings".
		/// </summary>
		public void DownloadResourceFile()
		{
			SendFile("Strings", Path.Combine(Program.Files, "Strings.xml"));
		}
	}

	public class UpdateService : RemotedService, IUpdateService
	{
		public event OnUpdateStart evUpdateStart;
		public event OnUpdateEnd evUpdateEnd;

		/// <summary>
		/// Files of the Update folder that the client lacks, or holds with another checksum, go to
		/// the Update folder under the client's path, each under its own name.
		/// </summary>
		protected override void OnInitialize()
		{
			if (!Info.AutoupdateEnabled)
				return;
			string folder = Path.Combine(Program.Files, "Update");
			List<ProgramUnit> missing = new List<ProgramUnit>();
			foreach (ProgramUnit unit in ProgramUnit.ReadDirectory(folder, false))
				if (!unit.IsDirectory && Array.IndexOf(Info.ClientFiles ?? new ProgramUnit[0], unit) < 0)
					missing.Add(unit);
			UpdateServiceEventProxy proxy = (UpdateServiceEventProxy)Proxy;
			proxy.UpdateStartProxy(missing.Count > 0);
			foreach (ProgramUnit unit in missing)
			{
				string name = unit.GetRelativeTo("").TrimStart('\\', '/');
				SendFile(Info.ClientPath + "\\Update\\" + name, Path.Combine(folder, name));
			}
			proxy.UpdateEndProxy();
		}
	}

	public class SupportService : RemotedService, ISupportService
	{
		public UserInfo[] GetConnectedUsers()
		{
			List<UserInfo> users = new List<UserInfo>();
			lock (Connected)
				foreach (RemotedService s in Connected)
					users.Add(new UserInfo(s.Account.Id, s.Account.UserName, s.WorkspaceId, null, new IPAddress(IPAddress.Loopback.GetAddressBytes()), Dns.GetHostName(), s.ServiceName));
			return users.ToArray();
		}

		public string GetServerVersion()
		{
			return GetType().Assembly.GetName().Version.ToString();
		}

		public string GetServerState()
		{
			return "Running since " + System.Diagnostics.Process.GetCurrentProcess().StartTime.ToString("u");
		}

		private string Workdir(int workspaceId)
		{
			return Path.Combine(Program.Files, "Workdir", workspaceId.ToString());
		}

		/// <summary>
		/// A workspace without a folder under Workdir has an empty one.
		/// </summary>
		public WorkdirFolder GetWorkdirFolder(int workspaceId)
		{
			if (!Directory.Exists(Workdir(workspaceId)))
				return new WorkdirFolder(Workdir(workspaceId), Workdir(workspaceId));
			return ReadFolder(new DirectoryInfo(Workdir(workspaceId)), Workdir(workspaceId));
		}

		private static WorkdirFolder ReadFolder(DirectoryInfo dir, string root)
		{
			WorkdirFolder folder = new WorkdirFolder(dir.FullName, root);
			foreach (DirectoryInfo sub in dir.GetDirectories())
				folder.Directories.Add(ReadFolder(sub, root));
			foreach (FileInfo file in dir.GetFiles())
				folder.Files.Add(new WorkdirFile(file, root));
			return folder;
		}

		/// <summary>
		/// The path is relative to the workdir folders, such as "5\build.log".
		/// </summary>
		public void GetWorkdirFile(string workdirPath, string localPath)
		{
			SendFile(localPath, Path.Combine(Program.Files, "Workdir", workdirPath));
		}

		public void ExecuteTest(string param)
		{
			throw new NotSupportedException(param);
		}
	}

	/// <summary>
	/// Brings the server's repository in step with the client's reference files: those it lacks
	/// are uploaded from the client's repository folder.
	/// </summary>
	public class SrvManagementService : RemotedService, ISrvManagementService
	{
		public event OnReplicateStart ReplicateStart;
		public event OnReplicateEnd ReplicateEnd;
		public event OnGetClientRepositoryFolder GetClientRepositoryFolder;

		public void SynchronizeRepository(ProgramUnit[] referenceUnits)
		{
			SrvManagementServiceEventProxy proxy = (SrvManagementServiceEventProxy)Proxy;
			string folder = Path.Combine(Program.Files, "Repository");
			Directory.CreateDirectory(folder);
			proxy.ReplicateStartProxy();
			string clientFolder = proxy.GetClientRepositoryFolderProxy();
			ProgramUnit[] own = ProgramUnit.ReadDirectory(folder, false);
			foreach (ProgramUnit unit in referenceUnits)
			{
				if (unit.IsDirectory || Array.IndexOf(own, unit) >= 0)
					continue;
				string name = unit.Name.TrimStart('\\', '/');
				string path = Path.Combine(folder, name);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.Delete(path);
				FileWriter2 writer = new FileWriter2(path);
				proxy.UploadFileProxy(clientFolder + "\\" + name, writer);
				writer.Dispose();
			}
			proxy.ReplicateEndProxy();
		}
	}
}
