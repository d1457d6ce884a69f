/*
 * Asks the server whether a client update is needed for a workspace, downloading files and
 * reporting progress along the way. ExecuteUpdate attaches handlers to the UpdateJob events, runs
 * the job, and returns the flag that the UpdateStart handler recorded. DownloadStart must come
 * before progress events, because it stores the file size that each progress percentage is
 * computed against.
 */
using TeltaTix.SharedData;
using Interfaces.Common;
using static CommonLibrary.Log;
using Interfaces.ProtectionStudio.Client;

namespace ProtectionStudio
{
    /// <summary>
    /// Проверяет наличие обновлений
    /// </summary>
    class UpdateService : ServiceBase
    {
        int m_CurrentFileSize = 0;
        /// <summary>
        /// Not reset at the start of ExecuteUpdate, so if UpdateStart is not raised the value from
        /// an earlier call is returned.
        /// </summary>
        bool m_UpdateRequired = false;
        public UpdateService(string id)
            : base(id)
        { }

        public bool ExecuteUpdate(string host, string login, string password, int workspaceid)
        {
            ServerInfo info = new ServerInfo();
            info.Port = Port;
            info.Host = host;
            info.Login = login;
            info.Password = password;
            info.ClientType = ClientType;
            info.ClientVersion = VersionHelper.GetVersion();
            RemoteServer rs = new RemoteServer(info);
            try
            {
                UpdateJob uj = new UpdateJob(workspaceid);
                uj.DownloadStart += new RemotedServiceClient.OnFileOperationStart(uj_DownloadStart);
                uj.ProgressBytes += new RemotedServiceClient.DoProgressBytes(uj_DownloadProgress);
                uj.DownloadEnd += new RemotedServiceClient.OnFileOperationEnd(uj_DownloadEnd);
                uj.UpdateStart += uj_UpdateStart;
                rs.Execute(uj);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Aborts the remote operation when the calling thread is aborted in the middle of
                // the job.
                rs.Abort();
            }
            return m_UpdateRequired;
        }
        private void uj_DownloadStart(string token, string filename, int size) {
            m_CurrentFileSize = size;
            InformationManager.AddResourceMessage("DownloadingFileMsg", m_ServiceId, MessageCategory.Information, filename);
        }
	    private void uj_DownloadProgress(int bytes) {
            // The product is computed as long so that bytes * 100 cannot overflow. For example,
            // 50,000,000 bytes of a 100,000,000-byte file gives 50, while int arithmetic would
            // overflow at 5,000,000,000. A zero size reports 100.
            int percent = m_CurrentFileSize == 0 ? 100 : (int)((long)bytes * 100 / m_CurrentFileSize);
            InformationManager.SetPercent(m_ServiceId, percent);
	    }
        private void uj_DownloadEnd(string token, string filename) {
            InformationManager.AddResourceMessage("DownloadedFileMsg", m_ServiceId, MessageCategory.Information, filename);
        }

        private void uj_UpdateStart(bool required)
        {
		    if (!required)
                SetSimpleMessage("UpdateNotRequestLabel");
		    m_UpdateRequired = required;
	    }
    }
}
