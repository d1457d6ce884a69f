/*
 * Workspace is a record over Workspaces_View describing one workspace: its name, company and
 * description, its parent and top-level workspace keys, its type and state keys, and its
 * expiration and creation times. It also owns a linked WorkspaceOptions record and collections of
 * subscriptions and quotas tied through the fkWorkspace foreign key. Every field has a default, so
 * a freshly constructed Workspace already has empty strings, new child objects, a creation time of
 * now and an expiration 90 days ahead.
 */
using System;
using DataAccessLayer;
using DataAccessLayer.Objects;
using DataAccessLayer.Metadata;
using DataAccessLayer.Query;
using DataAccessLayer.Connections;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for Workspace.
	/// </summary>
	[TableName("Workspaces_View")]
	public class Workspace : ImpersonatedDatabaseRecord
	{
		public Workspace() : base()
		{
		}

		/// <summary>
		/// Hands the id and connection to the base constructor; any field the base does not set
		/// keeps the defaults declared below.
		/// </summary>
		public Workspace(int id, IConnection conn) : base(id, conn){;}
		
		#region Schema
		private int m_fkTopLevelWorkspace;
		private int m_fkWorkspaceType;
		private int m_fkParentWorkspace;
        private int m_fkWorkspaceStateType;
        private string m_Name = string.Empty;
        /// <summary>
        /// Computed once per instance from the local clock plus 90 days and converted through
        /// FromLocalTime, so instances built at different moments get different defaults.
        /// </summary>
        private UtcDateTime m_ExpirationDate = UtcDateTime.FromLocalTime(System.DateTime.Now.AddDays(90));
        private string m_CompanyName = string.Empty;
        private string m_Description = string.Empty;
        /// <summary>
        /// CreatedAt defaults to the moment the instance is constructed.
        /// </summary>
        private DataAccessLayer.UtcDateTime m_CreatedAt = DataAccessLayer.UtcDateTime.Now;
		/// <summary>
		/// The options record and both collections start non-null and are separate for each
		/// instance.
		/// </summary>
		private WorkspaceOptions m_WorkspaceOptions = new WorkspaceOptions();
		private SubscriptionCollection m_Subscription = new SubscriptionCollection();
		private QuotaCollection m_Quotas = new QuotaCollection();

		[TableColumn("pkWorkspace"), PrimaryKey]
		public int Id
		{
			get
			{            
				return m_Id;
			}
			set
			{
				m_Id = value;
			}
		}
        
		public int fkParentWorkspace
		{
			get
			{
				return m_fkParentWorkspace;
			}
			set
			{
				m_fkParentWorkspace = value;
			}
		}

		public int fkTopLevelWorkspace
		{
			get
			{
				return m_fkTopLevelWorkspace;
			}
			set
			{
				m_fkTopLevelWorkspace = value;
			}
		}

		public int fkWorkspaceType
		{
			get
			{
				return m_fkWorkspaceType;
			}
			set
			{
				m_fkWorkspaceType = value;
			}
		}

        public int fkWorkspaceStateType
        {
            get
            {
                return m_fkWorkspaceStateType;
            }
            set
            {
                m_fkWorkspaceStateType = value;
            }
        }       

		/// <summary>
		/// WorkspaceOptions is attached through LinkedRecord on fkWorkspacesOptions, while
		/// Subscription and Quotas use ForeignKey on fkWorkspace.
		/// </summary>
		[LinkedRecord("fkWorkspacesOptions", false)]
		public WorkspaceOptions WorkspaceOptions
		{
			get
			{
				return m_WorkspaceOptions;
			}
			set
			{
				m_WorkspaceOptions = value;
			}
		}

		[ForeignKey("fkWorkspace", false)]
		public SubscriptionCollection Subscription
		{
			get
			{
				return m_Subscription;
			}
			set
			{
				m_Subscription = value;
			}
		}

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        [TableNull("")]
        public string CompanyName
        {
            get
            {
                return m_CompanyName;
            }
            set
            {
                m_CompanyName = value;
            }
        }

        [TableNull("")]
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
		#endregion

		[ForeignKey("fkWorkspace", false)]
		public QuotaCollection Quotas
		{
			get
			{
				return m_Quotas;
			}
			set
			{
				m_Quotas = value;
			}
		}

        /// <summary>
        /// ExpirationDate is marked TableNull(-1), while CreatedAt has no null marker.
        /// </summary>
        [TableColumn("ExpirationDate"), TableNull(-1)]
        public UtcDateTime ExpirationDate
        {
            get
            {
                return m_ExpirationDate;
            }
            set
            {
                m_ExpirationDate = value;
            }
        }

        [TableColumn("CreatedAt")]
        public UtcDateTime CreatedAt
        {
            get
            {
                return m_CreatedAt;
            }
            set
            {
                m_CreatedAt = value;
            }
        }

        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "Workspace";
            }
        }

        public override string ToString()
        {
            // Formats the name followed by the id in parentheses; a workspace named Sales with Id
            // 42 prints Sales (42).
            return string.Format("{0} ({1})", m_Name, Id);
        }
	}
}
