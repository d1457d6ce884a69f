namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Objects;
	using DataAccessLayer.Metadata;
	using DataAccessLayer.DataProviders;
	using DataAccessLayer.DataProviders.Containers;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Data;
    using System.Xml.Serialization;
	///<summary> 
	///Represents a record of the Workspaces_View view, which allows read-only access to the Workspaces table
	///</summary>
	[TableName( "Workspaces_View" )]
	public  class AssignedWorkspace:DatabaseRecord{		
		//field for pkWorkspace
		//field for Name

		private string m_Name;
		private string m_CompanyName; 
		
		
		private string m_Description; 
		
		
		private string m_FullPath;

		//field for fkWorkspaceType

		private int m_fkWorkspaceType;

		//field for fkParent

		private int m_fkParentWorkspace;

		/// <summary>
		/// Creation time keeps a time of day, while ExpirationDate is a date-only UtcDate.
		/// </summary>
		private UtcDateTime m_CreatedAt;

		private UtcDate m_ExpirationDate;
		private double m_RetailPrice;
		/// <summary>
		/// Child collections are created eagerly, so the getters are non-null unless a caller
		/// assigns null.
		/// </summary>
		private QuotaCollection m_Quotas = new QuotaCollection();
		private FeatureCollection m_Features = new FeatureCollection();
		private string m_ProductName;
		private string m_ClientVersion;
		private string m_BuilderVersion;
		private bool m_AllowConnect;
		private string m_Reason;
		private string m_SchemaName;
		/// <summary>
		/// Set before loading and used after loading to scope permissions and assignments to one
		/// account. It is not a mapped property.
		/// </summary>
		private int m_fkAccount;


		private int m_fkWorkspaceStateType;

		private EffectivePermissionCollection m_EffectivePermissions = new EffectivePermissionCollection();
		
		private AssignmentCollection m_Assignments = new AssignmentCollection();


		public AssignedWorkspace(){}
		///<summary>
		///Initializes a new instance of AssignedWorkspace and represents the View record with the specified Id
		///</summary>
		///<param name="id">The Id of the View record to represent</param>
		public AssignedWorkspace( int id, IConnection conn):base( id, conn){}


		/// <summary>
		/// Called by AssignedWorkspaceCollection before the row is read, so the account id is known
		/// when OnAfterRecordLoad runs.
		/// </summary>
		internal void OnBeforeRecordLoad(int fkAccount)
		{
			m_fkAccount = fkAccount;
		}
		/// <summary>
		/// Runs after Id is loaded. Both collections need the account and workspace id pair, so
		/// this must come after OnBeforeRecordLoad and after loading.
		/// </summary>
		internal void OnAfterRecordLoad()
		{
			m_EffectivePermissions.Initialize(m_fkAccount, Id);
			m_Assignments.Initialize(m_fkAccount, Id);
		}
		/// <summary>
		/// Returns Name, which may be null for an unloaded record.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
		///<summary>
		///Number: Represents the value of a pkWorkspace column
		///</summary>
		[TableColumn( "pkWorkspace" )]
		[PrimaryKey]
		public int Id{
			get{
				return m_Id;
			}
			set{
				m_Id = value;
			}
		}
		///<summary>
		///TEXT: Represents the value of a Name column
		///</summary>
		public string Name{
			get{
				return m_Name;
			}
			set{
				m_Name = value;
			}
		}
		public string FullPath{
			get{
				return m_FullPath;
			}
			set{
				m_FullPath = value;
			}
		}

		///<summary>
		///Number: Represents the value of a fkWorkspaceType column
		///</summary>
		public int fkWorkspaceType{
			get{
				return m_fkWorkspaceType;
			}
			set{
				m_fkWorkspaceType = value;
			}
		}

		public int fkParentWorkspace{
			get{
				return m_fkParentWorkspace;
			}
			set{
				m_fkParentWorkspace = value;
			}
		}

		public string CompanyName{
			get{
				return m_CompanyName;
			}
			set{
				m_CompanyName = value;
			}
		}

		/// <summary>
		/// Represents value of column Description in a database table Workspaces
		/// </summary>
		[DataAccessLayer.Metadata.TableNull()]
		public string Description
		{
			get {return m_Description; }
			set {m_Description = value; }
		}

		public int fkWorkspaceStateType
		{
			get {return m_fkWorkspaceStateType; }
			set {m_fkWorkspaceStateType = value; }
		}

		/// <summary>
		/// Keyed by both account and workspace, which is why OnAfterRecordLoad initialises it with
		/// both ids.
		/// </summary>
		[ForeignKey("AccAndWsBased", true)]
		public EffectivePermissionCollection EffectivePermissions
		{
			get {return m_EffectivePermissions; }
			set {m_EffectivePermissions = value; }
		}
		[ForeignKey("AccAndWsBased", true)]
		public AssignmentCollection Assignments
		{
			get {return m_Assignments; }
			set {m_Assignments = value; }
		}

		/// <summary>
		/// Represents the value of CreatedAt column in database
		/// </summary>
		public UtcDateTime CreatedAt
		{
			get {return m_CreatedAt; }
			set {m_CreatedAt = value; }
		}

		/// <summary>
		/// Represents the value of ExpirationDate column in database
		/// </summary>
		[DataAccessLayer.Metadata.TableNull(-1)] 
		public UtcDate ExpirationDate
		{
			get {return m_ExpirationDate; }
			set {m_ExpirationDate = value; }
		}


		/// <summary>
		/// Represents the value of RetailPrice column in database
		/// </summary>
		[DataAccessLayer.Metadata.TableNull(0.00)]
		public double RetailPrice
		{
			get {return m_RetailPrice; }
			set {m_RetailPrice = value; }
		}

		[ForeignKey("fkWorkspace", false)]
		public QuotaCollection Quotas
		{
			get {return m_Quotas; }
			set {m_Quotas = value; }
		}


		/// <summary>
		/// Represents the value of Features column in database
		/// </summary>
		[ForeignKey("fkWorkspace", false)]
		public FeatureCollection Features
		{
			get {return m_Features; }
			set {m_Features = value; }
		}

		public string ProductName
		{
			get {return m_ProductName; }
			set {m_ProductName = value; }
		}
		public string ClientVersion
		{
			get {return m_ClientVersion; }
			set {m_ClientVersion = value; }
		}
		public string BuilderVersion
		{
			get {return m_BuilderVersion; }
			set {m_BuilderVersion = value; }
		}



		/// <summary>
		/// Represents value of column AllowConnect in a database table Workspaces
		/// </summary>
		public bool AllowConnect
		{
			get {return m_AllowConnect; }
			set {m_AllowConnect = value; }
		}

		public string Reason
		{
			get {return m_Reason; }
			set {m_Reason = value; }
		}		
		public string SchemaName
		{
			get {return m_SchemaName; }
			set {m_SchemaName = value; }
		}
	}
}
