/*
 * Passes an account to the remote server by wrapping it, with the workspace id, in a
 * SetAccountInfoJob and executing that job.
 */
using Interfaces.ProtectionStudio.Client;
using TeltaTix.SharedData;

namespace ProtectionStudio.Services.InformationServices
{
    internal class SetAccountInfoService : ServiceBase
    {
        #region Constructor

        public SetAccountInfoService(string id)
            : base(id)
        {
        }

        #endregion
        public void SetAccountInfo(Account account)
        {
            RemoteServer rs = GetRemoteServer();
            SetAccountInfoJob job = new SetAccountInfoJob(m_WorkspaceId, account);
            // Whatever Execute returns is discarded, so callers get no server response.
            rs.Execute(job);
        }
    }
}
