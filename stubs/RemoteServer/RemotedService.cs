// Stand-in for the studio's remote server (see Program.cs): the service factory and the base of
// every service, which signs the account in and sends files through the client's event proxy.
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using DataAccessLayer.Connections;
using DataAccessLayer.Query;
using Interfaces.Common;
using Interfaces.ProtectionStudio.Client;
using TeltaTix.SharedData;

namespace RemoteServer
{
	public class ServiceFactory : MarshalByRefObject, IRemotedServiceFactory
	{
		private static readonly Dictionary<Type, Type> Services = new Dictionary<Type, Type>
		{
			{ typeof(IListAssignedWorkspacesService), typeof(ListAssignedWorkspacesService) },
			{ typeof(IExecutableFilesProtectionService), typeof(ExecutableFilesProtectionService) },
			{ typeof(ISdkGenerationService), typeof(SdkGenerationService) },
			{ typeof(IHiddenInfoRemoverGenerationService), typeof(HiddenInfoRemoverGenerationService) },
			{ typeof(IRescueCodeGenerationService), typeof(RescueCodeGenerationService) },
			{ typeof(IBuildDriverUpdateService), typeof(BuildDriverUpdateService) },
			{ typeof(IErrorReportValidationService), typeof(ErrorReportValidationService) },
			{ typeof(IDiscKeyConversionService), typeof(DiscKeyConversionService) },
			{ typeof(IInfoBufferParserService), typeof(InfoBufferParserService) },
			{ typeof(IWorkspaceInformationService), typeof(WorkspaceInformationService) },
			{ typeof(IResourceFileService), typeof(ResourceFileService) },
			{ typeof(IUpdateService), typeof(UpdateService) },
			{ typeof(ISupportService), typeof(SupportService) },
			{ typeof(ISrvManagementService), typeof(SrvManagementService) },
			{ typeof(IDiscKeyValidationService), typeof(DiscKeyValidationService) },
			{ typeof(IDiscKeyExtractionService), typeof(DiscKeyExtractionService) },
			{ typeof(IDiscImageProtectionService), typeof(DiscImageProtectionService) }
		};

		public IRemotedService CreateService(Type interfaceType, int langId)
		{
			Type type;
			if (!Services.TryGetValue(interfaceType, out type))
				throw new InternalException(Messages.UnknownService, "The server has no " + interfaceType.Name);
			return (IRemotedService)Activator.CreateInstance(type);
		}

		public bool Disconnected { get { return false; } }

		public void Disconnect(bool forced) { }

		public override object InitializeLifetimeService() { return null; }
	}

	public abstract class RemotedService : MarshalByRefObject, IRemotedService
	{
		internal static readonly List<RemotedService> Connected = new List<RemotedService>();
		protected RemotedServiceEventProxy Proxy;
		protected ConnectionInfo Info = new ConnectionInfo();
		protected internal Account Account;
		private bool m_Disconnected;

		public event OnUploadFile evUploadFile;
		public event OnDownloadFileStart evDownloadFileStart;
		public event OnDownloadFileEnd evDownloadFileEnd;

		/// <summary>
		/// Signs the account in; a workspace that the connection names must be assigned to it.
		/// </summary>
		public void Initialize(RemotedServiceEventProxy proxy, string xml)
		{
			Proxy = proxy;
			Info.Xml = xml;
			using (DbConnection conn = new DbConnection())
			{
				SpQuery query = new SpQuery("Accounts_SignIn");
				query.Parameters.Add("@Login", Info.Login, typeof(string));
				query.Parameters.Add("@Password", Info.Password, typeof(string));
				int id = Convert.ToInt32(conn.ExecuteColumnArray(query)[0]);
				if (id == -1)
					throw new InternalException(Messages.InvalidUser, "Unknown user " + Info.Login);
				if (id == 0)
					throw new InternalException(Messages.InvalidAccount, "Wrong password for " + Info.Login);
				Account = new Account(id, conn);
			}
			if (Info.DefaultWorkspaceId > 0 && !IsAssigned(Info.DefaultWorkspaceId))
				throw new BusinessRuleException(Messages.WorkspaceNotAssigned, "The workspace is not assigned to " + Info.Login, new object[] { Info.DefaultWorkspaceId });
			lock (Connected)
				Connected.Add(this);
			OnInitialize();
		}

		protected virtual void OnInitialize() { }

		protected bool IsAssigned(int workspaceId)
		{
			foreach (WorkspaceInfoShort ws in WorkspaceInfoShort.GetWorkspacesInfoShort(Account.Id, Info.CultureInfo))
				if (ws.Id == workspaceId)
					return true;
			return false;
		}

		protected void SendFile(string token, string path)
		{
			FileWriter2 writer;
			using (FileReader2 reader = new FileReader2(path))
			{
				Proxy.DownloadFileStartProxy(token, out writer, reader.Size, false);
				new DownloadEngine2(reader, writer, null).Execute();
			}
			Proxy.DownloadFileEndProxy(token);
			// The end notice is one-way: the service returns (and the client disconnects) only
			// once the client has closed the file, after which its writer reads no hash.
			for (int waited = 0; waited < 30000 && writer.GetHash(-1) != 0; waited += 10)
				System.Threading.Thread.Sleep(10);
		}

		internal string ServiceName { get { return GetType().Name; } }

		internal int WorkspaceId { get { return Info.DefaultWorkspaceId; } }

		public bool Disconnected { get { return m_Disconnected; } }

		public void Disconnect(bool forced)
		{
			lock (Connected)
				Connected.Remove(this);
			m_Disconnected = true;
		}
	}
}
