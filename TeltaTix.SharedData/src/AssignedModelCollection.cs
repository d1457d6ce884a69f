/*
 * Typed list of AssignedModel records over RecordCollection: Add, Find and Remove pass the record
 * to the base, and the indexer casts what the base's Get returns.
 */
namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Objects;
	using DataAccessLayer.DB;
    using DataAccessLayer.Metadata;


	public class AssignedModelCollection:RecordCollection {

		public int Add(AssignedModel rec)
		{
			return base.Add(rec);
		}
		public int Find(AssignedModel rec)
		{
			return base.Find(rec);
		}
		public void Remove(AssignedModel rec)
		{
			base.Remove(rec);
		}

		public AssignedModel this[int index]
		{
			get 
			{
				return (AssignedModel)base.Get(index);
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
				// Assigning the same type is a no-op; any other type throws, so the element type
				// cannot change.
				if(value!= m_Type)
					throw new System.NotImplementedException();
			}
		}
		private System.Type m_Type = typeof(AssignedModel);
	}
}
