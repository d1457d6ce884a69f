/*
 * Contracts between the main window, the project and the services. A service supplies a page along
 * with its tree identifiers, image index and menu position; the main window adds that page to its
 * tree, fills and clears its error list, and runs a service's process. A workspace descriptor
 * holds account, role, quota, feature and licensing data parsed from server replies, and each
 * service receives it through Initialize.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Interfaces.ProtectionSchema;
using TeltaTix.SharedData;

namespace ProtectionStudio
{
	public interface IMainWnd
	{
		bool SaveEnabled { set; }
		string WindowCaption { set; }
		string ProjectFileName { get; set; }

		/// <summary>
		/// Nodes are keyed by PageType values, and RemoveTreeNode takes the same guid and page.
		/// </summary>
		void AddTreeNode( PageType parentGUID, PageType guid, int imageIndex, int pagePosition, int menuPosition, UserControl page );
		void RemoveTreeNode( PageType guid, UserControl page );
		void SelectFirstNode();
		void ClearErrorList();
		void FillErrorList( ErrorInformation[] errors );
		/// <summary>
		/// Runs the service's process unless its CheckForErrors(type) finds an error.
		/// </summary>
		void RunProcess( IService service, ServiceType type );
	}

	public interface IProjectDescriptor
	{
		Project Project { get; }
	}

	public interface IService
	{
		bool ServiceVisible { get; }
		int ImageIndex { get; }
		int PagePosition { get; }
		int MenuItemPosition { get; }
		PageType GUID { get; }
		PageType ParentGUID { get; }
		UserControl Page { get; }
		ExitCodes ExitCode { get; }

		event OnBuildProject BuildProject;
		event OnServiceVisibleChanged ServiceVisibleChanged;

		void Activate();
		void Initialize( IWorkspaceDescriptor info, bool commandLineSupport );
		void LoadProject( IProjectDescriptor proj );
		void CloseProject();
		void ExecuteProcess();
		bool ExecuteProcessByCommandLine( CommandLineArgs args );
		/// <summary>
		/// The ErrorInformation array returned here has the same type that FillErrorList accepts.
		/// </summary>
		ErrorInformation[] CheckForErrors( ServiceType type );
		void StopService();
	}

	public interface IWorkspaceDescriptor
	{
		string WorkspaceName { get; }
		int WorkspaceId { get; }
		string Description { get; }
		string ExpirationDate { get; }
		string CompanyName { get; }
		string ProtVersion { get; }
		List<int> RolesId { get; }
		Dictionary<int, string> RolesById { get; }
		string Host { get; set; }
		string SchemaName { get; }
		List<string> Actions { get; }
		Account Account { get; set; }
		FeatureCollection Features { get; }
		AssignmentCollection Assignments { get; }
		LicensingModelsCollection Models { get; }
		LicensingRestrictions Restrictions { get; }
		Dictionary<int, string> RoleIdToStringMap { get; }
		Dictionary<int, Quota> QuotaIdToQuotaMap { get; }
		Dictionary<int, string> Permissions { get; }

		string GetFullFeatureName( int idx );
		/// <summary>
		/// Parsing is split three ways: workspace data, licensing models and restrictions each have
		/// their own Parse method.
		/// </summary>
		void ParseWorkspaceInfo( AssignedWorkspace aw, FullWorkspaceInfo wi );
		void ParseModelInfo( LicensingModelsCollection models );
		void ParseRestrictionsInfo( LicensingRestrictions restrictions );
	}
}
