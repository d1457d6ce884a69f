/*
 * Connects to the first usable server in an ordered host list and fetches the workspaces assigned
 * to the login, limited to the project workspace type. Execute builds one ServerInfo for every
 * attempt and changes only Host on each try, running a ListAssignedWorkspacesJob through a
 * RemoteServer. The workspace result and an exit code are kept in fields, to be read through
 * WorkspaceInfo and ExitCode after Execute returns. The return value is the host that answered, or
 * an empty string when the attempt is given up.
 */
using System;
using TeltaTix.SharedData;
using System.Globalization;
using Interfaces.Common;
using Interfaces.ProtectionStudio.Client;
using static CommonLibrary.Log;

namespace ProtectionStudio
{
    /// <summary>
    /// Контроллер устанавливающий сессию с сервером и получающий необходимую информацию о схеме
    /// </summary>
    class ConnectionService : ServiceBase
    {
        /// <summary>
        /// Reset to None after a successful fetch, and set to ServerError or AccountError when the
        /// server returns one of the error ids recognised below.
        /// </summary>
        private ExitCodes m_ExitCode = ExitCodes.None;
        private FullWorkspaceInfo m_WorkspaceInfo = null;
        public ConnectionService(string id)
            : base(id)
        { }

        public FullWorkspaceInfo WorkspaceInfo
        {
            get { return m_WorkspaceInfo; }
        }

        public ExitCodes ExitCode
        {
            get { return m_ExitCode; }
        }

        public string Execute(string[] hosts, string login, string password)
        {
            ServerInfo info = new ServerInfo();
            info.Port = Port;
            info.Login = login;
            info.Password = password;
            info.ClientType = ClientType;
            info.CultureInfo = new CultureInfo(PSSettings.CultureName);
            info.ClientVersion = VersionHelper.GetVersion();
		    int i;
            RemoteServer remoteServer = null;
		    // i is declared outside the loop because its final value picks the return value: it
		    // ends as the index of the host that answered, or as -1 when the attempt is given up.
		    for(i = 0; i < hosts.Length; i++)
		    {
                try
                {
                    InformationManager.AddResourceMessage("BeginConnectLabel", m_ServiceId, MessageCategory.Information, hosts[i]);
                    info.Host = hosts[i];
                    remoteServer = new RemoteServer(info);
                    ListAssignedWorkspacesJob lawj = new ListAssignedWorkspacesJob(true, new int[] { (int)Interfaces.Common.WorkspaceType.Project });
			        lawj.ConnectionEstablished += new EventHandler(lawj_ConnectionEstablished);
			        m_WorkspaceInfo = (FullWorkspaceInfo)remoteServer.Execute(lawj);
                    m_ExitCode = ExitCodes.None;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    if (remoteServer != null)
                        remoteServer.Abort();
                    throw;
                }
                catch (InternalException ie)
                {
                    // An unknown database or service moves on to the next host unless this is the
                    // last one. With hosts {"a","b"}, if a fails this way and b succeeds, "b" is
                    // returned. If b fails the same way, the code falls through and returns an
                    // empty string with ServerError.
                    if ((int)ie.StringId == (int)Interfaces.Common.Messages.UnknownDB || (int)ie.StringId == (int)Interfaces.Common.Messages.UnknownService)
                    {
                        m_ExitCode = ExitCodes.ServerError;
                        if (i != hosts.Length - 1)
                        {
                            InformationManager.AddResourceMessage("ServerIsBusyLabel", m_ServiceId, MessageCategory.Information, hosts[i]);
                            continue;
                        }
                    }
                    else if ((int)ie.StringId == (int)Interfaces.Common.Messages.InvalidAccount || (int)ie.StringId == (int)Interfaces.Common.Messages.InvalidUser || (int)ie.StringId == 668)
                        m_ExitCode = ExitCodes.AccountError;
                    // Any other InternalException stops the search at once, and error ids not
                    // matched above leave m_ExitCode as it was.
                    i = -1;
                    InformationManager.AddMessage(ie.Message, m_ServiceId, MessageCategory.Error);
                }
                break;
            }
            if (i == -1)
                return string.Empty;
		    return hosts[i];			
	    }

	    private void lawj_ConnectionEstablished(object sender, EventArgs args)
        {
            SetSimpleMessage("ConnectionEstablishedMsg");
	    }

    }
}
