/*
 * Typed list of AssignedWorkspace records that carries one account key. The two overridden load
 * hooks pass that key to each record before it loads and, afterwards, let the record set up its
 * permission and assignment collections from the key and its own Id.
 */
namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Objects;
    using DataAccessLayer.Metadata;
	using DataAccessLayer.DB;
	using DataAccessLayer.DataProviders;


	public class AssignedWorkspaceCollection:RecordCollection {

		private int m_fkAccount;

		public AssignedWorkspaceCollection(int fkAccount)
		{
			m_fkAccount = fkAccount;
		}

		/// <summary>
		/// This constructor never sets m_fkAccount, so records loaded through it get account key 0.
		/// </summary>
		public AssignedWorkspaceCollection(IRecordsetDataProvider provider):base(provider){}


		public int Add(AssignedWorkspace rec)
		{
			return base.Add(rec);
		}
		public int Find(AssignedWorkspace rec)
		{
			return base.Find(rec);
		}
		public void Remove(AssignedWorkspace rec)
		{
			base.Remove(rec);
		}

		public AssignedWorkspace this[int index]
		{
			get 
			{
				return (AssignedWorkspace)base.Get(index);
			}
		}
		public override System.Type ObjectType
		{
			get
			{
				return m_Type;
			}
			set
			{
				if(value!= m_Type)
					throw new System.NotImplementedException();
			}
		}

		/// <summary>
		/// rec must be an AssignedWorkspace: the as-cast gives null for any other record, and the
		/// call then throws NullReferenceException.
		/// </summary>
		public override  void OnBeforeRecordLoad(DatabaseRecord rec)
		{
			AssignedWorkspace wsRec = rec as AssignedWorkspace;
			wsRec.OnBeforeRecordLoad(m_fkAccount);
		}

		/// <summary>
		/// Relies on the record's account key already being set by OnBeforeRecordLoad.
		/// </summary>
		public override void OnAfterRecordLoad(DatabaseRecord rec)
		{
			AssignedWorkspace wsRec = rec as AssignedWorkspace;
			wsRec.OnAfterRecordLoad();
		}


		private System.Type m_Type = typeof(AssignedWorkspace);
	}
}
