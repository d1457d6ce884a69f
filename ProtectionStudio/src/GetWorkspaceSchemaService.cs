/*
 * Downloads the schema file of a workspace into a folder given at construction. DownloadSchema
 * stores the workspace id first, so that the filename callback, called while the job runs, can
 * name the file after it.
 */
using System;
using TeltaTix.SharedData;
using Interfaces.Common;
using static CommonLibrary.Log;
using Interfaces.ProtectionStudio.Client;

namespace ProtectionStudio
{
    /// <summary>
    /// Контроллер, получающий файлы со схемой
    /// </summary>
    class GetWorkspaceSchemaService : ServiceBase
    {
        private string m_Path = string.Empty;
        private int m_WorkspaceId = -1;
        public GetWorkspaceSchemaService(string id, string path)
            : base(id)
        {
            m_Path = path;
        }

        public bool DownloadSchema(string login, string password, string host,int workspaceid)
        {
            m_WorkspaceId = workspaceid;
            try
            {
                ServerInfo info = new ServerInfo();
                info.Port = Port;
                info.Host = host;
                info.Login = login;
                info.Password = password;
                info.ClientType = ClientType;
                info.ClientVersion = VersionHelper.GetVersion();
                RemoteServer rs = new RemoteServer(info);
                GetWorkspaceSchemaJob gwsj = new GetWorkspaceSchemaJob(workspaceid);
                gwsj.ResolveDownloadedFilename += new RemotedServiceClient.OnResolveFilename(ResolveDownloadedFilename);
                rs.Execute(gwsj);
            }
            catch (ApplicationException aex)
            {
                // An ApplicationException is logged under the service id and turned into false, so
                // the caller only sees success or failure.
                InformationManager.AddMessage(aex.Message, m_ServiceId, MessageCategory.Error);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Ignores the name reported by the server, so every file the job reports resolves to the
        /// same path. The separator is added here: path "C:\data" with workspace 42 gives
        /// "C:\data\42.xml".
        /// </summary>
        private string ResolveDownloadedFilename(string filename)
        {
            return m_Path  + string.Format("\\{0}.xml", m_WorkspaceId);
        }
    }
}
