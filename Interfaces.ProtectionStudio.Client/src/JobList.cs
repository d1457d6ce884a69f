/*
 * Defines the client-side jobs that run against remoted server services. Each job names its
 * service interface through ServiceType, may add fields to the outgoing ConnectionInfo in
 * OnFillConnectionInfo after calling the base, and makes its remote calls in ExecuteJob, whose
 * return value RemoteServer.Execute hands back to the caller. Jobs that need server callbacks,
 * such as UpdateJob, also name a proxy type and wire their own events to it in AttachProxy and
 * DetachProxy.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;

using CommonLibrary.Common;
using Interfaces.Common;
using TeltaTix.SharedData;

namespace Interfaces.ProtectionStudio.Client
{
    /// <summary>
    /// This job retrieves the workspaces assigned to the user
    /// </summary>
    public class ListAssignedWorkspacesJob : RemotedServiceClient
	{
		protected override Type ServiceType
		{
			get { return typeof(IListAssignedWorkspacesService); }
		}

    protected override void OnFillConnectionInfo(ConnectionInfo info)
    {
      base.OnFillConnectionInfo(info);
      // The same sendFullInfo flag is sent to the server as SendAdditionalInfo and passed to
      // FullWorkspaceInfo, so the reply and its parser agree on how much detail it carries.
      info.SendAdditionalInfo = m_SendFullInfo;
      info.WorkspaceTypes = m_WorkspaceTypes;
    }

    private bool m_SendFullInfo;
    private int[] m_WorkspaceTypes;
    public ListAssignedWorkspacesJob(bool sendFullInfo, int[] workspaceTypes)
    {
      m_SendFullInfo = sendFullInfo;
      m_WorkspaceTypes = workspaceTypes;
    }

    public override object ExecuteJob()
    {
      // The service returns the workspace list as a string, which FullWorkspaceInfo parses into
      // the job's result.
      string result = ((IListAssignedWorkspacesService)IRemotedService).GetAssignedWorkspaces();
      return new FullWorkspaceInfo (result, m_SendFullInfo);
    }
	}

    /// <summary>
    /// This job requests the project workspace schema
    /// </summary>
    public class GetWorkspaceSchemaJob : GenericServiceClient
    {
        protected override Type ServiceType
        {
            get { return typeof(IListAssignedWorkspacesService); }
        }

        public override object ExecuteJob()
        {
            return null;
        }

        public GetWorkspaceSchemaJob(int wsId) : base(wsId) {}

        protected override void OnFillConnectionInfo(ConnectionInfo info)
        {
            base.OnFillConnectionInfo(info);
            // Limits the request to project workspaces and asks the server for the project schema.
            info.WorkspaceTypes = new int[] {(int)Interfaces.Common.WorkspaceType.Project};
            info.NeedProjectSchema = true;
        }
    }

    /// <summary>
    /// Retrieves information about specified workspace
    /// </summary>
    public class GetWorkspaceInfoJob : GenericServiceClient
    {
      #region Inherited for GenericServiceClient

      protected override Type ServiceType
      {
          get { return typeof(IWorkspaceInformationService); }
      }

      #endregion

      #region Public members

      private Account m_Account;
      public Account Account
      {
        get { return m_Account; }
      }

      private FeatureCollection m_Features;
      public FeatureCollection Features
      {
        get { return m_Features; }
      }

      private TeltaTix.SharedData.LicensingRestrictions m_LicensingRestrictions;
      public TeltaTix.SharedData.LicensingRestrictions LicensingRestrictions
      {
        get { return m_LicensingRestrictions; }
      }

      private LicensingModelsCollection m_GenerationTemplates;
      public LicensingModelsCollection GenerationTemplates
      {
        get { return m_GenerationTemplates; }
      }
      public GetWorkspaceInfoJob(int wsId) : base(wsId) {}

      public override object ExecuteJob()
      {
          // Results are stored on the job rather than returned: callers read Account, Features,
          // LicensingRestrictions and GenerationTemplates after the job has executed, and they
          // stay null until then.
          m_Account = ((IWorkspaceInformationService)this.IRemotedService).MyAccount;
          m_Features = ((IWorkspaceInformationService)this.IRemotedService).Features;
          m_LicensingRestrictions = ((IWorkspaceInformationService)this.IRemotedService).LicensingRestrictions;
          m_GenerationTemplates = ((IWorkspaceInformationService)this.IRemotedService).GenerationTemplates;
          return null;
      }

      #endregion
    }

    /// <summary>
    /// This job retrieves the file with information about resources
    /// </summary>
    public class GetResourceFileJob : GenericServiceClient
    {
      protected override Type ServiceType
      {
        get { return typeof(IResourceFileService); }
      }

      public override object ExecuteJob()
      {
        ((IResourceFileService)this.IRemotedService).DownloadResourceFile();
        return null;
      }

    public GetResourceFileJob(int wsId) : base(wsId) { }
    }

    /// <summary>
    /// GetUpdate job executes on client side in order to update client installation
    /// </summary>
    public class UpdateJob : GenericServiceClient
    {
        #region Public members

        /// <summary>
        /// The public events store handlers in the private onUpdateStart and onUpdateEnd fields,
        /// which AttachProxy passes on to the proxy.
        /// </summary>
        public event OnUpdateStart UpdateStart
        {
            add { onUpdateStart += value; }
            remove { onUpdateStart -= value; }
        }

        public event OnUpdateEnd UpdateEnd
        {
            add { onUpdateEnd += value; }
            remove { onUpdateEnd -= value; }
        }

        #endregion // Public members

		#region Inherited from GenericServiceClient

        protected override Type ServiceType
        {
            get { return typeof(IUpdateService); }
        }

        protected override Type ProxyType
        {
            // AttachProxy and DetachProxy cast the proxy they receive to UpdateServiceEventProxy,
            // so this type and those casts must stay in step.
            get { return typeof(UpdateServiceEventProxy); }
        }

		#endregion

        public UpdateJob(int wsId) : base(wsId) {}

		protected override ProgressType2 ProgressType
		{
			// Requests byte progress only, without a percentage.
			get { return ProgressType2.Bytes; }
		}

    /// <summary>
    /// This method is called by current thread
    /// </summary>
    public override object ExecuteJob()
    {
      return null;
    }

    protected override void OnFillConnectionInfo(ConnectionInfo info)
    {
      base.OnFillConnectionInfo(info);
      // Marks the connection as one that allows automatic update.
      info.AutoupdateEnabled = true;
    }

		#region Private methods

        protected override void AttachProxy(RemotedServiceEventProxy eventProxy)
		{
			base.AttachProxy (eventProxy);
            UpdateServiceEventProxy p = (UpdateServiceEventProxy)eventProxy;
			// The proxy receives the delegates as they are at this moment, so handlers added to
			// UpdateStart or UpdateEnd after AttachProxy runs are not forwarded.
			p.Attach(onUpdateStart);
			p.Attach(onUpdateEnd);
		}

        protected override void DetachProxy(RemotedServiceEventProxy eventProxy)
		{
			base.DetachProxy (eventProxy);
            UpdateServiceEventProxy p = (UpdateServiceEventProxy)eventProxy;
			p.Detach(onUpdateStart);
			p.Detach(onUpdateEnd);
		}

		#endregion // Private methods

		#region Private declarations

    private event OnUpdateStart onUpdateStart;
    private event OnUpdateEnd onUpdateEnd;

		#endregion
    }
}
