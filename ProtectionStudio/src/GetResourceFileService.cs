/*
 * Downloads the resource file of a workspace into a folder given at construction. The name of the
 * saved file comes from a callback that the job calls during the download.
 */
using System;

using Interfaces.Common;
using static CommonLibrary.Log;
using Interfaces.ProtectionStudio.Client;

namespace ProtectionStudio
{
    /// <summary>
    /// Контроллер, получающий файлы ресурсов для протекта
    /// </summary>
    class GetResourceFileService : ServiceBase
    {
        private string m_Path = string.Empty;

        public GetResourceFileService(string id, string path)
            : base(id)
        {
            // The path is joined to the file name with no separator, so it must end in one. For
            // example, "C:\res\" gives "C:\res\resource.xml".
            m_Path = path;
        }

        public bool Execute(string login, string password, string host, int workspaceid)
        {
            ServerInfo info = new ServerInfo();
            info.Port = Port;
            info.Host = host;
            info.Login = login;
            info.Password = password;
            info.ClientType = ClientType;
            info.ClientVersion = VersionHelper.GetVersion();
            try
            {
                RemoteServer rs = new RemoteServer(info);
                GetResourceFileJob grf = new GetResourceFileJob(workspaceid);
                grf.ResolveDownloadedFilename += new RemotedServiceClient.OnResolveFilename(OnResolveDownloadedFilename);
                rs.Execute(grf);
            }
            catch (ApplicationException aex)
            {
                InformationManager.AddMessage(aex.Message, m_ServiceId, MessageCategory.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps the token reported by the job to a local path. Only StringsTag gets a file name,
        /// and any other token returns an empty string.
        /// </summary>
        private string OnResolveDownloadedFilename(string token)
        {
            if (token == StringsTag)
                return m_Path + @"resource.xml";
            return string.Empty;
        }
    }
}
