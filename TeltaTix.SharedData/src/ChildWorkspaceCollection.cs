/*
 * Typed list of ChildWorkspace records over RecordCollection: Add, Find and Remove pass the record
 * to the base, and the indexer casts the base's stored object back to ChildWorkspace.
 */
namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Objects;
    using DataAccessLayer.Metadata;
	using DataAccessLayer.DB;
	using DataAccessLayer.DataProviders;


	public class ChildWorkspaceCollection:RecordCollection {

		public int Add(ChildWorkspace rec)
		{
			return base.Add(rec);
		}
		public int Find(ChildWorkspace rec)
		{
			return base.Find(rec);
		}
		public void Remove(ChildWorkspace rec)
		{
			base.Remove(rec);
		}

		public ChildWorkspace this[int index]
		{
			get 
			{
				return (ChildWorkspace)base.Get(index);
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
				// Only the type already held is accepted; any other value throws, so the
				// collection cannot change element type.
				if(value!= m_Type)
					throw new System.NotImplementedException();
			}
		}
		private System.Type m_Type = typeof(ChildWorkspace);
	}
}
