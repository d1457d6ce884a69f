/*
 * Connects the program to a server, driven either by command-line arguments or by an interactive
 * dialog, and records the project file path for the caller. Both routes share the same steps:
 * store the server and account in PSSettings, connect, build a tree of WorkspaceItem nodes from
 * the returned workspace info, download schema, account and resource data for one workspace, and
 * optionally run an update. Static fields carry state between these steps: m_WorkspaceInfo is set
 * by the connect step and read by the tree building and download steps. m_ExitCode holds the
 * failure code that becomes the process exit code. WorkspaceDescriptor must be assigned before the
 * download step, which writes into it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CommonLibrary;
using Interfaces.Common;
using WorkspaceType = Interfaces.Common.WorkspaceType;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using TeltaTix.SharedData;
using ProtectionStudio.Services;


namespace ProtectionStudio
{
	static class ConnectionManager
	{		
		static ConnectionManager()
		{			
		}	
		private static string m_ProjectFilePath = string.Empty;
		/// <summary>
		/// Holds the failure code. The command-line route stops at the first step that leaves this
		/// other than None, and its value becomes the process exit code.
		/// </summary>
		private static ExitCodes m_ExitCode = ExitCodes.None;
		
		private static IWorkspaceDescriptor m_Descriptor = null;
		private static ConnectionFormDialog m_Dialog = null;

		private static readonly string UpdateAction = "Update";
		private static readonly string ReplaceAndCloseAction = "ReplaceAndClose";

		/// <summary>
		/// Set only when exactly one workspace is assigned and its node ends up in the Normal
		/// state; otherwise it is null.
		/// </summary>
		private static AssignedWorkspace m_SingleWorkspace = null;		
		private static FullWorkspaceInfo m_WorkspaceInfo = null;
		/// <summary>
		/// Root nodes of the workspace tree. They are cleared and rebuilt on every successful
		/// connect.
		/// </summary>
		private static List<WorkspaceItem> m_WorkspaceNodes = new List<WorkspaceItem>();
		/// <summary>
		/// Maps quota type id to its localized name. Duplicate ids from the server would make Add
		/// throw.
		/// </summary>
		private static Dictionary<int, string> m_Quotas = new Dictionary<int, string>();
		

		public static IWorkspaceDescriptor WorkspaceDescriptor
		{
			set 
			{
				m_Descriptor = value;
			}
		}

		public static string ProjectFilePath
		{
			get
			{
				return m_ProjectFilePath;
			}
		}

		internal static AssignedWorkspace SingleWorkspace
		{
			get
			{
				return m_SingleWorkspace;
			}
		}

		internal static WorkspaceItem[] WorkspaceNodes
		{
			get
			{
				// ToArray copies the root list, so callers cannot add or remove roots, although
				// the node objects themselves are shared.
				return m_WorkspaceNodes.ToArray();
			}
		}

		public static void ExecuteConnectionService(CommandLineArgs args)
		{
			// Leftover *.remove files from an earlier update are deleted before anything else.
			RemoveFilesRealization();
			if(!args.IsEmpty && args.Action != string.Empty)
			{
				ExecuteByCommandLine(args);
				Environment.ExitCode = (int)m_ExitCode;
			}
			else
			{
				m_Dialog = new ConnectionFormDialog();
				if (args.ProjectFilePath != string.Empty)
				{
					// FullName resolves a relative path against the current directory.
					m_Dialog.ProjectPath = new FileInfo(args.ProjectFilePath).FullName;
				}

				m_Dialog.SaveConnectionParams += new OnSaveConnectionParams(SaveConnectParamsRealization);
				m_Dialog.BeginConnect += new OnBeginConnect(BeginConnectRealization);
				m_Dialog.BeginReceiveInfo += new OnBeginReceiveInfo(BeginReceiveInfoRealization);
				m_Dialog.BeginUpdate += new OnBeginUpdate(BeginUpdateRealization);
				Application.Run(m_Dialog);

				// On OK the exit code is 0 and the dialog's path is kept. Any other result ends
				// the process with m_ExitCode, so the caller only continues after OK.
				if (m_Dialog.DialogResult == DialogResult.OK)
				{
					Environment.ExitCode = 0;
					m_ProjectFilePath = m_Dialog.ProjectPath;
				}
				else
				{
					Environment.Exit((int)m_ExitCode);
				}
			}
		}

		/// <summary>
		/// Puts the given host first, then each other saved server in ServerList order. For
		/// example, host "a" with saved servers a, b, c gives [a, b, c].
		/// </summary>
		private static string[] GetHosts(string host ,bool useAnyServer)
		{
			List<string> hosts = new List<string>();
			hosts.Add(host);
			if (useAnyServer)
			{
				foreach(KeyValuePair<string,string> kvp in PSSettings.ServerList)
				{
					if(kvp.Key != host) hosts.Add(kvp.Key);
				}
			}
			return hosts.ToArray();
		}

		/// <summary>
		/// Needs at least two dot-separated numeric parts and a version of 5.50 or later. "5.50.1"
		/// and "6.0" pass. "5.49", "5.5" and a single part such as "6" fail, and non-numeric parts
		/// fail through the catch.
		/// </summary>
		private static bool IsWorkspaceAvailable(string builderVersion)
		{
			bool result = false;

			string[] verSplitter = builderVersion.Split(new char[] { '.' });
			if (verSplitter.Length > 1)
			{
				try
				{
					int majorVersion = Convert.ToInt32(verSplitter[0]);
					int minorVersion = Convert.ToInt32(verSplitter[1]);
					result = majorVersion > 5 || (majorVersion == 5 && minorVersion >= 50);
				}
				catch (Exception)
				{
					result = false;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Accepts the listed name prefixes, but rejects the three SF Content names even though
		/// they start with "SF".
		/// </summary>
		private static bool IsSchemaAvailable(string schemaName)
		{
			bool result = schemaName.StartsWith("FL") || schemaName.StartsWith("SF") 
				|| schemaName.StartsWith("ActControl") || schemaName.StartsWith("ASProtect");

			if (schemaName == "SF Content PDF") 
				result = false;
			if (schemaName == "SF Content HTML" || schemaName == "SF Content PPT")
				result = false;
			return result;
		}
		
		/// <summary>
		/// Only the first missing item is recorded, checked in the order shown. A WorkspaceId of -1
		/// means no workspace was given.
		/// </summary>
		private static void ValidateArgs(CommandLineArgs args)
		{
			if (args.Login == string.Empty || args.Password == string.Empty)
			{
				m_ExitCode = ExitCodes.AccountError;
			}
			else if (args.Host == string.Empty)
			{
				m_ExitCode = ExitCodes.ServerError;
			}
			else if (args.WorkspaceId == -1)
			{
				m_ExitCode = ExitCodes.WorkspaceIdError;
			}
		}			
		
		private static void ExecuteByCommandLine(CommandLineArgs args)
		{
			// ReplaceAndClose ends the process at once, before any validation.
			if (args.Action == ReplaceAndCloseAction)
				Environment.Exit((int)m_ExitCode);

			ValidateArgs(args);
			if (m_ExitCode != ExitCodes.None)
				return;

			string host;

			if (args.Action != UpdateAction)
			{
				SaveConnectParamsRealization(args.Host, args.Login, args.Password);
				// With UseAnyServer, other saved servers are tried too. The returned host is the
				// one that answered, or empty on failure.
				host = BeginConnectRealization(args.Host, args.Login, args.Password, PSSettings.UseAnyServer);
				if (host == string.Empty)
					return;
				
				AssignedWorkspace assignedWork = null;
				foreach (AssignedWorkspace workspace in m_WorkspaceInfo.AssignedWorkspaces)
				{
					if (workspace.Id == args.WorkspaceId)
					{
						assignedWork = workspace;
						break;
					}
				}
				// These are the same checks SetWorkspaceState applies to dialog nodes. Any failure
				// is reported as WorkspaceIdError.
				if (assignedWork == null || !assignedWork.AllowConnect || 
					!IsWorkspaceAvailable(assignedWork.BuilderVersion) || !IsSchemaAvailable(assignedWork.SchemaName))
				{					
					m_ExitCode = ExitCodes.WorkspaceIdError;
					return;
				}
				bool received = BeginReceiveInfoRealization(host, args.Login, args.Password, assignedWork);
				if (!received)
				{
					m_ExitCode = ExitCodes.WorkspaceDataError;
					return;
				}
			}

			if (PSSettings.UpdateNeed || args.Action == UpdateAction)
			{
				bool isUpdateAction = (args.Action == UpdateAction);
				string hostName = isUpdateAction ? args.Host : PSSettings.CurrentServer;
				// Only the Update action runs the update service.
				if (isUpdateAction)
				{
					UpdateResult result = BeginUpdateRealization(hostName, args.Login, args.Password, args.WorkspaceId);
					// After files are replaced, logging is switched off and the process exits with
					// the current code.
					if (result == UpdateResult.UpdateNeedRestart)
					{
						string commandLine = args.ToString();
						if (args.Action == UpdateAction)
						{
							commandLine = commandLine.Replace(UpdateAction, ReplaceAndCloseAction);
						}
						Log.Category = Log.LogCategory.None;
						Environment.Exit((int)m_ExitCode);
					}
					else if (result == UpdateResult.UpdateError)
					{
						m_ExitCode = ExitCodes.UpdateError;
						return;
					}
					else if (result == UpdateResult.UpdateNotNeed)
					{
						if (args.Action == UpdateAction)
						{
							Environment.Exit((int)m_ExitCode);							
						}
					}	
				}
			}
			// Reached only when no step failed or ended the process.
			m_ProjectFilePath = args.ProjectFilePath;
		}	

		/// <summary>
		/// Splits "Name (host)" into its parts. For "Main (srv01)", lB=5 and rB=11, so host is
		/// "srv01" and name is the first lB-1=4 characters, "Main", dropping the space before '('.
		/// Text without brackets is taken whole as the host, with an empty name.
		/// </summary>
		private static void SplitServerName(string source, out string host, out string name)
		{
			int lB = source.LastIndexOf('(');
			int rB = source.LastIndexOf(')');
			if (lB == -1 || rB == -1 || rB - 1 < lB)
			{
				host = source;
				name = string.Empty;
			}
			else
			{
				host = source.Substring(lB + 1, rB - lB - 1);
				name = source.Substring(0, lB - 1);
			}			
		}

		private static void SaveServer(string host, string name)
		{
			// The dialog's placeholder name is stored as an empty name. Either way, the host
			// becomes the current server.
			if(name == ResManager.GetString("NewSeverName"))
				PSSettings.AddNewServer(host, string.Empty);
			else
				PSSettings.AddNewServer(host, name);
			PSSettings.CurrentServer = host;
		
		}

		private static void SaveAccount(string login, string password)
		{
			PSSettings.AddNewAccount(login, password);
			PSSettings.CurrentLogin = login;
		}

		/// <summary>
		/// Shared by the dialog and the command line. Saves both server and account and returns the
		/// bare host.
		/// </summary>
		private static string SaveConnectParamsRealization(string server, string login, string password)
		{
			string host, name;
			SplitServerName(server, out host, out name);			
			SaveServer(host, name.Trim(new char[]{' '}));
			SaveAccount(login, password);
			return host;
		}		

		/// <summary>
		/// Returns the host that answered, or empty. The session's workspace info and exit code are
		/// copied into the shared fields, and any exception becomes ServerError.
		/// </summary>
		private static string BeginConnectRealization(string server, string login, string password, bool cyclicConnect)
		{	
			string host;
			string [] hosts = GetHosts(server, cyclicConnect);
			string serviceId = ResManager.GetString("ConnectionServiceId");
			ConnectionService session = new ConnectionService(serviceId);
			try
			{
				host = session.Execute(hosts, login, password);
				m_WorkspaceInfo = session.WorkspaceInfo;
				m_ExitCode = session.ExitCode;
			}
			catch (Exception exc)
			{
				// A thread abort is not reported as a message, but still counts as a server error.
				if (!(exc is ThreadAbortException))
					InformationManager.AddMessage(exc.Message, serviceId, Log.MessageCategory.Error);
				m_ExitCode = ExitCodes.ServerError;
				return string.Empty;
			}
			if (host == string.Empty)
			{
				// No server answered (the session sets a code only for a busy server or an account).
				if (m_ExitCode == ExitCodes.None)
					m_ExitCode = ExitCodes.ServerError;
				return string.Empty;
			}
			
			// Quotas must be loaded before the tree is built, because CreateChildNode reads
			// m_Quotas through SetQuotas.
			InitQuotas();
			ValidateWorkspaceInfo();

			return host;
		}		

		private static void InitQuotas()
		{
			m_Quotas.Clear();
			foreach (QuotaType qt in m_WorkspaceInfo.QuotaTypes)
			{
				m_Quotas.Add(qt.Id, qt.LocalizedName);
			}
		}

		private static void ValidateWorkspaceInfo()
		{
			m_WorkspaceNodes.Clear();				
			WorkspaceItem node;
			WorkspaceItem parent;
			foreach (AssignedWorkspace aw in m_WorkspaceInfo.AssignedWorkspaces)
			{	
				parent = GetParent(aw.FullPath);
				node = CreateChildNode(parent, aw);
				if (node != null)
				{
					SetWorkspaceState(aw, node);					
				}
			}
			
			m_SingleWorkspace = null;
			if (m_WorkspaceInfo.AssignedWorkspaces.Count == 1)
			{
				// With a single workspace, following first children from the first root reaches
				// that workspace's node, below any folders created for its path.
				WorkspaceItem iNode = m_WorkspaceNodes[0];
				while (iNode.Children.Count != 0)
				{
					iNode = iNode.Children[0];
				}
				if (iNode.State == WorkspaceState.Normal)
					m_SingleWorkspace = m_WorkspaceInfo.AssignedWorkspaces[0];
			}
		}

		/// <summary>
		/// Walks the backslash-separated path, excluding its last segment, through existing nodes
		/// by name, and creates the remaining folders at the first segment that is missing. For
		/// "A\B\W" with A present but not B, it matches A, then CreateParents adds B under A and
		/// returns B. A path without a backslash returns null, so the workspace becomes a root.
		/// </summary>
		private static WorkspaceItem GetParent(string fullPath)
		{
			string[] path = fullPath.Split(new char[] { '\\' });
			List<WorkspaceItem> parentNodes = m_WorkspaceNodes;
			WorkspaceItem parent = null;
			WorkspaceItem newNode = null;
			for (int i = 0; i < path.Length - 1; i ++)
			{
				int j = 0;
				for (; j < parentNodes.Count; j++)
				{
					if (parentNodes[j].Name == path[i])
					{
						parent = parentNodes[j];
						parentNodes = parentNodes[j].Children;
						// Setting j to -1 marks a match. If the loop ends without a match, j
						// equals Count and the missing folders are created.
						j = -1;
						break;
					}
				}
				if (j != -1) //create parent
				{
					newNode = CreateParents(path, i, parent);
					break;
				}				
			}
			// When every folder already exists, the deepest match is the parent.
			if(newNode == null) newNode = parent;
			return newNode;
		}

		/// <summary>
		/// Creates names[startIndex] through names[Length-2] as a chain and returns the deepest
		/// one. Without a topParent, the first name becomes a new root.
		/// </summary>
		private static WorkspaceItem CreateParents(string[] names, int startIndex, WorkspaceItem topParent)
		{
			WorkspaceItem t = null;
			if (topParent == null)
			{
				t = topParent = new WorkspaceItem();
				topParent.Name = names[startIndex];
				m_WorkspaceNodes.Add(t);
				startIndex++;
			}
			for (int i  = startIndex; i < names.Length - 1; i++)
			{
				t = new WorkspaceItem();
				t.Name = names[i];
				topParent.Children.Add(t);
				topParent = t;
			}
			return t;
		}

		private static WorkspaceItem CreateChildNode(WorkspaceItem parentNode, AssignedWorkspace aw)
		{
			WorkspaceItem node = new WorkspaceItem();
			node.Parent = parentNode;
			node.Name = aw.Name;
			node.Id = aw.Id;
			node.SchemaName = aw.SchemaName;
			// Container is the parent folder's name, or empty for a root-level workspace.
			node.Container = parentNode != null ? parentNode.Name : "";
			node.Type = (WorkspaceType)aw.fkWorkspaceType;
			if (parentNode != null)
			{				
				parentNode.Children.Add(node);
			}
			else
			{
				m_WorkspaceNodes.Add(node);
			}
			// Tag keeps the source workspace so the tree node can be traced back to it.
			SetQuotas(aw, node);
			node.Tag = aw;
			return node;
		}

		/// <summary>
		/// Appends "Name cur/max, " for each quota whose type is known. For example, "Disk" with 3
		/// of 10 gives "Disk 3/10, ". Quotas of unknown types are skipped.
		/// </summary>
		private static void SetQuotas(AssignedWorkspace aw, WorkspaceItem wn)
		{
			string quotaValues;
			foreach (Quota q in aw.Quotas)
			{
				if (m_Quotas.ContainsKey(q.fkQuotaType))
				{
					quotaValues = string.Format(" {0}/{1}, ", q.CurValue, q.MaxValue);
					wn.Quotas = wn.Quotas + m_Quotas[q.fkQuotaType] + quotaValues;
				}
			}
		}

		/// <summary>
		/// The first failing check decides the state: connect permission, then builder version,
		/// then schema.
		/// </summary>
		private static void SetWorkspaceState(AssignedWorkspace aw, WorkspaceItem wn)
		{
			if (aw.AllowConnect)
			{
				if (IsWorkspaceAvailable(aw.BuilderVersion))
				{
					if (IsSchemaAvailable(aw.SchemaName))
					{
						wn.State = WorkspaceState.Normal;
					}
					else
					{
						wn.State = WorkspaceState.WrongSchema;
					}
				}
				else
				{
					wn.State = WorkspaceState.WrongVesion;
				}
			}
			else
			{				
				wn.State = WorkspaceState.WrongState;
			}
		}

		private static bool BeginReceiveInfoRealization(string host, string login, 
			string password, AssignedWorkspace aw)
		{
			// Set before any download, so it stays set even if the download fails.
			PSSettings.WorkspaceId = aw.Id;
			bool res;
			// The loop runs once. Each break stops at the first failed download and returns that
			// result.
			while (true)
			{
				string serviceId = ResManager.GetString("GetSchemaServiceId");
				GetWorkspaceSchemaService schema = new GetWorkspaceSchemaService(serviceId, Path.GetTempPath());
				res = schema.DownloadSchema(login, password, host, aw.Id);
				if (!res)
				{
					break;
				}

				serviceId = ResManager.GetString("GetAccountInfoServiceId");
				GetAccountInfoService accService = new GetAccountInfoService(serviceId);
				res = accService.Execute(login, password, host, aw.Id);
				if(!res) 
				{
					break;
				}

				m_Descriptor.Account = accService.Account;
				m_Descriptor.ParseModelInfo(accService.Models);
				m_Descriptor.ParseRestrictionsInfo(accService.Restrictions);			
				m_Descriptor.Host = host;

				serviceId = ResManager.GetString("GetResourceFileServiceId");
				GetResourceFileService getResFile = 
					new GetResourceFileService(serviceId, Controller.TempPath);
				res = getResFile.Execute(login, password, host, aw.Id);				
				
				// Runs even when the resource file download fails. That download's result is what
				// gets returned.
				m_Descriptor.ParseWorkspaceInfo(aw, m_WorkspaceInfo);
				break;
			}
			return res;
		}		

		private static UpdateResult BeginUpdateRealization(string host, string login, 
			string password, int workspaceId)
		{
			// Stays UpdateNotNeed unless the service reports an update. Any exception, including a
			// failed updater run, becomes UpdateError.
			UpdateResult result = UpdateResult.UpdateNotNeed;
			string serviceId = ResManager.GetString("UpdateServiceId");
			try
			{				
				UpdateService updSession = new UpdateService(serviceId);
				bool isUpdated = updSession.ExecuteUpdate(host, login, password, workspaceId);
				if (isUpdated)
				{
					ReplaceFilesRealization();
					result = UpdateResult.UpdateNeedRestart;
					InformationManager.AddResourceMessage("UpgradeNeedRestart", serviceId, Log.MessageCategory.Information);
				}	
			}
			catch (Exception exc)
			{
				InformationManager.AddMessage(exc.Message, serviceId, Log.MessageCategory.Error);
				result = UpdateResult.UpdateError;
			}
			return result;
		}
		
		/// <summary>
		/// Searches the startup folder and its immediate subfolders only, not deeper levels.
		/// </summary>
		private static FileInfo[] GetFilesInStartupPath(string searchPattern)
		{
			List<string> directories = new List<string>();
			List<FileInfo> files = new List<FileInfo>();

			directories.AddRange(Directory.GetDirectories(Application.StartupPath));
			directories.Add(Application.StartupPath);

			foreach(string directory in directories)
			{
				DirectoryInfo dirInfo = new DirectoryInfo(directory);
				files.AddRange(dirInfo.GetFiles(searchPattern));
			}

			return files.ToArray();
		}

		private static void ReplaceFilesRealization()
		{
			// Passes the update folder and the startup folder to Updater.exe as two quoted
			// arguments.
			ProcessStartInfo psi = new ProcessStartInfo(
				Path.Combine(Application.StartupPath, "Updater.exe"),
				" \"" + TeltaTixFolders.GetPSFolder(PSFolders.Update) + "\" \"" + Application.StartupPath + "\"");

			Process update = new Process();
			update.StartInfo = psi;
			update.Start();
			update.WaitForExit();

			// A nonzero updater exit throws, and BeginUpdateRealization turns that into
			// UpdateError.
			if (update.ExitCode != 0)
				throw new ApplicationException("Update error");

			update.Close();
		}

		private static void RemoveFilesRealization()
		{
			FileInfo[] files = GetFilesInStartupPath("*.remove");
			int count;			
			
			foreach (FileInfo file in files)
			{
				count = 0;
				// Each file gets at most two delete attempts, with a 2-second pause after each
				// failure. A file still locked after both attempts is left in place.
				while (count < 2)
				{
					try
					{
						File.Delete(file.FullName);
					}
					catch (Exception)
					{
						Thread.Sleep(2000);
						count++;
						continue;
					}
					break;
				}
			}
		}
	}
}
