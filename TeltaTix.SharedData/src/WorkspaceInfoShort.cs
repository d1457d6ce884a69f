/*
 * WorkspaceInfoShort is a lighter workspace record with name, full path, product and schema names,
 * retail price, and the parent, top-level, type and state keys. Its static helpers build a
 * stored-procedure query, open a DbConnection, fill a WorkspaceInfoShortCollection from it and
 * dispose the connection before returning. The culture argument reaches each procedure as its LCID
 * in @fkLanguage, so the returned text can vary by language. The class carries no TableName
 * attribute, unlike the other records here.
 */
using System;
using DataAccessLayer.Query;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Connections;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for WorkspaceInfo.
	/// </summary>
	public class WorkspaceInfoShort : ImpersonatedDatabaseRecord
	{
		private int m_fkParentWorkspace;
		private string m_Name;
		private string m_FullPath;
		private int m_fkWorkspaceStateType;
		private string m_Description;
		private string m_CompanyName;
		private int m_fkWorkspaceType;
		private double m_RetailPrice;
		private int m_fkTopLevelWorkspace;
		private string m_SchemaName;
		private String m_ProductName;

		public WorkspaceInfoShort() : base()
		{			
		}

		/// <summary>
		/// Hands the id and connection to the base constructor; the body is empty.
		/// </summary>
		public WorkspaceInfoShort(int id, IConnection conn) : base(id, conn){;}
		
		/// <summary>
		/// Fetches one workspace by id and returns the first row of the result, so any extra rows
		/// are ignored.
		/// </summary>
		public static WorkspaceInfoShort GetWorkspaceInfoShort(int workspaceId, int cultureId)
		{
			SpQuery query = new SpQuery("Workspaces_GetInfoShort");
			query.Parameters.Add("@fkWorkspace", workspaceId, typeof(System.Int32));
			query.Parameters.Add("@fkLanguage", cultureId, typeof(System.Int32));
			using (DbConnection conn = new DbConnection())
			{
				WorkspaceInfoShortCollection col = new WorkspaceInfoShortCollection();
				col.RetrieveByQuery(conn, query);
				return col[0];
			}
		}

		public static WorkspaceInfoShort GetWorkspaceInfoShort(int workspaceId, System.Globalization.CultureInfo ci)
		{
			// Passes the culture's LCID, such as 1033 for en-US, to the integer overload.
			return GetWorkspaceInfoShort(workspaceId, ci.LCID);
		}

		public static WorkspaceInfoShortCollection GetWorkspacesInfoShort(int accountId, System.Globalization.CultureInfo ci)
		{
			SpQuery query = new SpQuery("Workspaces_ListAssignedShort");
			// The account id goes in as @fkModifier; the rows are whatever
			// Workspaces_ListAssignedShort returns for that account.
			query.Parameters.Add("@fkModifier", accountId, typeof(System.Int32));
			query.Parameters.Add("@fkLanguage", ci.LCID, typeof(System.Int32));
			using (DbConnection conn = new DbConnection())
				{
					WorkspaceInfoShortCollection col = new WorkspaceInfoShortCollection();
					col.RetrieveByQuery(conn, query);
					return col;
				}
		}

        public static WorkspaceInfoShortCollection GetWorkspacesInfoShortExe(string login, string password,
            System.Globalization.CultureInfo ci)
        {
            // Login and password are sent as string parameters to
            // Workspaces_AuthenticateAndListAssignedShort, which decides what the returned
            // collection holds; nothing here checks the credentials itself.
            SpQuery query = new SpQuery("Workspaces_AuthenticateAndListAssignedShort");
            query.Parameters.Add("@Login", login, typeof(string));
            query.Parameters.Add("@Password", password, typeof(string));
            query.Parameters.Add("@fkLanguage", ci.LCID, typeof(int));
            using (DbConnection conn = new DbConnection())
            {
                WorkspaceInfoShortCollection col = new WorkspaceInfoShortCollection();
                col.RetrieveByQuery(conn, query);
                return col;
            }
        }

		#region Schema

        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "WorkspaceInfoShort";
            }
        }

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

		public string FullPath
		{
			get
			{
				return m_FullPath;
			}
			set
			{
				m_FullPath = value;
			}
		}

		public string ProductName
		{
			get
			{
				return m_ProductName;
			}
			set
			{
				m_ProductName = value;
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

		/// <summary>
		/// RetailPrice is marked TableNull with 0 cast to double, matching the property's type.
		/// </summary>
		[TableNull((double)0)]
		public double RetailPrice
		{
			get
			{
				return m_RetailPrice;
			}
			set
			{
				m_RetailPrice = value;
			}
		}

		public string SchemaName
		{
			get
			{
				return m_SchemaName;
			}
			set
			{
				m_SchemaName = value;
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

		#endregion
	}
}
