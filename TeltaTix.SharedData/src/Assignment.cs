/*
 * Maps assignment rows from the Assignments_View named in the TableName attribute onto records
 * holding account, role type and workspace keys plus account and workspace names, and keeps them
 * in a typed AssignmentCollection. The collection also answers the runtime foreign-key query
 * "AccAndWsBased" from an account and workspace pair that Initialize must store before that query
 * is requested.
 */
using System;
using DataAccessLayer;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("Assignments_View")]
	public class Assignment : ImpersonatedDatabaseRecord
	{
    public Assignment(){}
    public Assignment(int id, IConnection conn) : base (id, conn)
    {
      
    }

		[TableColumn("pkAssignment"), PrimaryKey(), NoPublic()]
		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		private int m_fkAccount;
		private int m_fkRoleType;
		private int m_fkWorkspace;

    private string m_accountName;
    private string m_WorkspaceName;

		// FK
		public int fkWorkspace
		{
			get { return m_fkWorkspace; }
			set { m_fkWorkspace = value; }
		}

		public int fkRoleType
		{
			get { return m_fkRoleType; }
			set { m_fkRoleType = value; }
		}

		public int fkAccount
		{
			get { return m_fkAccount; }
			set { m_fkAccount = value; }
		}

    public string AccountName
    {
      get { return m_accountName; }
      set { m_accountName = value; }
    }

    public string WorkspaceName
    {
      get { return m_WorkspaceName; }
      set { m_WorkspaceName = value; }
    }

		[TableIgnore()]
		public override string ObjectName
		{
			get { return "Assignments";}
		}
	}


  public class AssignmentCollection : RecordCollection
  {
    private int m_fkAccount;
    private int m_fkWorkspace;
    private Type m_Type = typeof(Assignment);
    
    /// <summary>
    /// Only stores the pair and queries nothing. Until it is called both keys stay 0, so the
    /// AccAndWsBased query would then match fkAccount = 0 and fkWorkspace = 0.
    /// </summary>
    public void Initialize(int fkAccount, int fkWorkspace)
    {
      m_fkAccount   = fkAccount;
      m_fkWorkspace = fkWorkspace;
    }

    /// <summary>
    /// The type is fixed to Assignment: assigning the same type is ignored, and any other type
    /// throws NotImplementedException.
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
    #region [Runtime FK queries]

    /// <summary>
    /// For "AccAndWsBased" the two Initialize values become one AND group, so after Initialize(5,
    /// 9) the query is fkAccount = 5 AND fkWorkspace = 9. Every other name goes to the base class
    /// unchanged.
    /// </summary>
    public override Group GetRuntimeForeignKeyQuery(string foreignKeyName)
    {
      if (foreignKeyName=="AccAndWsBased")
      {
        Criteria cr1 = Criteria.Equals("fkAccount",m_fkAccount);
        Criteria cr2 = Criteria.Equals("fkWorkspace",m_fkWorkspace);

        return Group.And(cr1,cr2);
      }

      return base.GetRuntimeForeignKeyQuery (foreignKeyName);
    }

    #endregion
    
    public int Add(Assignment rec)
    {
      return base.Add (rec);
    }

    public int Find(Assignment rec)
    {
      return base.Find (rec);
    }

    public void Remove(Assignment rec)
    {
      base.Remove (rec);
    }

    /// <summary>
    /// The cast throws InvalidCastException if the stored item is not an Assignment.
    /// </summary>
    public Assignment  this[int index]
    {
      get {	return (Assignment )base.Get(index);	}
    }
  }

}
