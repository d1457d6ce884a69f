/*
 * Fetches the account details, licensing models and licensing restrictions for one workspace by
 * running a GetWorkspaceInfoJob on the given host, and exposes them through read-only properties
 * once Execute has run.
 */
using System;

using TeltaTix.SharedData;
using Interfaces.Common;
using Interfaces.ProtectionStudio.Client;
using static CommonLibrary.Log;


namespace ProtectionStudio
{
    /// <summary>
    /// Получает информацию о аккаунте
    /// </summary>
    class GetAccountInfoService : ServiceBase
    {
        private Account m_Account = null;
        private LicensingModelsCollection m_Models = null;
        private LicensingRestrictions m_Restrictions = null;
        public GetAccountInfoService(string id)
            : base(id)
        { }

        public Account Account
        {
            get { return m_Account; }
        }
        public LicensingModelsCollection Models
        {
            get { return m_Models; }
        }

        public LicensingRestrictions Restrictions
        {
            get { return m_Restrictions; }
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
                GetWorkspaceInfoJob gwip = new GetWorkspaceInfoJob(workspaceid);
                rs.Execute(gwip);

                // The results are copied only after the job returns. On failure the properties
                // keep their earlier values, which are null before the first successful call.
                m_Account = gwip.Account;
                m_Models = gwip.GenerationTemplates;
                m_Restrictions = gwip.LicensingRestrictions;
            }
            catch (ApplicationException aex)
            {
                // An ApplicationException is logged under this service's id and turned into false.
                // Other exception types are not caught here and reach the caller.
                InformationManager.AddMessage(aex.Message, m_ServiceId, MessageCategory.Error);
                return false;
            }
            return true;
        }
    }
}
