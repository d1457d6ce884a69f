/*
 * Maps workspace types and workspace details onto records. WorkspaceType reads an id, short name
 * and localized string from WorkspaceTypes_View. WorkspaceInfo carries a workspace's guid, names,
 * builder and client versions, override strings, schema name and type key. The static
 * GetWorkspaceInfo overloads load exactly one workspace, either from an open data reader or by
 * running the Workspaces_GetInfoEx stored procedure on a new connection; the culture overloads
 * first reduce a CultureInfo to its LCID. Both typed collections reject any other object type.
 */
using System;
using System.Data;
using System.Globalization;
using DataAccessLayer;
using DataAccessLayer.Objects;
using DataAccessLayer.Connections;
using DataAccessLayer.Query;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("WorkspaceTypes_View")]
	public class WorkspaceType : DatabaseRecord
	{
    public WorkspaceType(){}
    public WorkspaceType(int id, IConnection conn) : base (id, conn)
    {
      
    }

		private string m_ShortName;
		private string m_LocalizedName;

		[PrimaryKey()]
		[TableColumn("pkWorkspaceType")]
		public int Id
		{
			get { return m_Id;}
			set { m_Id = value;}
		}

	
		/// <summary>
		/// The Name column is exposed as ShortName and the String column as LocalizedName.
		/// </summary>
		[TableColumn("Name")]
		public string ShortName
		{
			get { return m_ShortName;}
			set { m_ShortName = value;}
		}
	
		[TableColumn("String")]
		public string LocalizedName
		{
			get { return m_LocalizedName;}
			set { m_LocalizedName = value;}
		}
	}

	public class WorkspaceTypeCollection : RecordCollection
	{
		private Type m_Type = typeof(WorkspaceType);

		/// <summary>
		/// Fixed to WorkspaceType; assigning any other type throws NotImplementedException.
		/// </summary>
		public override Type ObjectType
		{
			get {	return m_Type; }
			set { 
				if (value != m_Type)
				{
					throw new System.NotImplementedException();
				}
			}
		}

		public int Add(WorkspaceType rec)
		{
			return base.Add (rec);
		}

		public int Find(WorkspaceType rec)
		{
			return base.Find (rec);
		}

		public void Remove(WorkspaceType rec)
		{
			 base.Remove (rec);
		}

		public WorkspaceType this[int index]
		{
			get {	return (WorkspaceType)base.Get(index);	}
		}
	}

	public class WorkspaceInfo : ImpersonatedDatabaseRecord
	{
		private Guid m_Guid;
		private string m_WorkspaceName;
		private string m_CompanyName;
		private string m_BuilderVersion, m_ClientVersion;
		private string m_InternalOverrides, m_UserOverridesOptions;
		private string m_SchemaName;
		private int m_fkWorkspaceType;

    public WorkspaceInfo()
		{
		}
	
		public WorkspaceInfo(int id, IConnection conn) : base (id, conn)
		{
		}

    /// <summary>
    /// Fills a temporary collection from the reader's rows and requires exactly one; zero or
    /// several rows both throw ArgumentException.
    /// </summary>
    public static WorkspaceInfo GetWorkspaceInfo(IDataReader reader, IConnection conn)
    {
      WorkspaceInfoCollection wic = new WorkspaceInfoCollection();
      wic.RetrieveByQuery(reader, conn);
      if (wic.Count != 1)
      {
        throw new ArgumentException("Invalid parameters supplied to GetWorkspaceInfo");
      }

      return wic[0];
    }

		/// <summary>
		/// Passes account 0 and a null client type. A CultureInfo for en-US, for example, sends
		/// language 1033.
		/// </summary>
		public static WorkspaceInfo GetWorkspaceInfo(int workspaceId, CultureInfo ci)
		{
			return GetWorkspaceInfo (0, workspaceId, null, ci.LCID);
		}

		public static WorkspaceInfo GetWorkspaceInfo(int workspaceId, int cultureId)
		{
			return GetWorkspaceInfo (0, workspaceId, null, cultureId);
		}

    /// <summary>
    /// All four inputs become stored-procedure parameters. The connection is created for this call
    /// and disposed when the using block ends, after the single record has been taken from the
    /// collection. Any row count other than one throws ArgumentException.
    /// </summary>
    public static WorkspaceInfo GetWorkspaceInfo(int accountId, int workspaceId, string clientType, int cultureId)
    {
      SpQuery q = new SpQuery("Workspaces_GetInfoEx");
      q.Parameters.Add("@fkModifier",accountId, typeof(int));
      q.Parameters.Add("@fkModifierWorkspace",workspaceId, typeof(int));
      q.Parameters.Add("@ClientType",clientType, typeof(string));
      q.Parameters.Add("@fkLanguage",cultureId, typeof(int));

      using (DbConnection conn = new DbConnection())
      {
        WorkspaceInfoCollection wic = new WorkspaceInfoCollection();
        wic.RetrieveByQuery(conn, q);

        if (wic.Count != 1)
        {
          throw new ArgumentException("Invalid parameters supplied to GetWorkspaceInfo");
        }

        return wic[0];
      }
    }
	
		public static WorkspaceInfo GetWorkspaceInfo(int accountId, int workspaceId, string clientType, CultureInfo ci)
    {
			return GetWorkspaceInfo (accountId, workspaceId, clientType, ci.LCID);
    }
	
		[TableIgnore()]
		public override string ObjectName
		{
			get { return "WorkspaceInfo";}
		}

		// Inherits

		[TableColumn("pkWorkspace")]
		[PrimaryKey()]
		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		public Guid Guid
		{
			get { return m_Guid; }
			set { m_Guid = value; }
		}

		public string BuilderVersion
		{
			get { return m_BuilderVersion; }
			set { m_BuilderVersion = value; }
		}

    public string ClientVersion
    {
      get { return m_ClientVersion; }
      set { m_ClientVersion = value; }
    }		
		
		/// <summary>
		/// Builds a new Version from BuilderVersion on every read, so parsing is not cached between
		/// reads, and a malformed string throws only when Major or Minor is requested.
		/// </summary>
		[TableIgnore()]
		public Version BuilderVer
		{
			get { return new Version(BuilderVersion); }
		}

		[TableNull("")]
		public string InternalOverrides
		{
			get { return m_InternalOverrides; }
			set { m_InternalOverrides = value; }
		}

		[TableNull("")]
		public string UserOverridesOptions
		{
			get { return m_UserOverridesOptions; }
			set { m_UserOverridesOptions = value; }
		}

		public string SchemaName
		{
			get { return m_SchemaName; }
			set { m_SchemaName = value; }
		}

		public string WorkspaceName
		{
			get { return m_WorkspaceName; }
			set { m_WorkspaceName = value; }
		}

		public string CompanyName
		{
			get { return m_CompanyName; }
			set { m_CompanyName = value; }
		}

		// FK
		public int fkWorkspaceType
		{
			get {return m_fkWorkspaceType;}
			set {m_fkWorkspaceType = value;}
		}
	}

	public class WorkspaceInfoCollection : RecordCollection
	{
		private Type m_Type = typeof(WorkspaceInfo);

		/// <summary>
		/// Locked to WorkspaceInfo; any other type throws NotImplementedException.
		/// </summary>
		public override Type ObjectType
		{
			get {	return m_Type; }
			set { 
				if (value != m_Type)
				{
					throw new System.NotImplementedException();
				}
			}
		}
		public int Add(WorkspaceInfo rec)
		{
			return base.Add (rec);
		}

		public int Find(WorkspaceInfo rec)
		{
			return base.Find (rec);
		}

		public void Remove(WorkspaceInfo rec)
		{
			 base.Remove (rec);
		}

		/// <summary>
		/// Casts to WorkspaceInfo; both GetWorkspaceInfo loaders read item 0 through this indexer.
		/// </summary>
		public WorkspaceInfo this[int index]
		{
			get {	return (WorkspaceInfo)base.Get(index);	}
		}
	}

}
