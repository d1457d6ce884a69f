/*
 * Typed list of Protection records over RecordCollection: Add, Find and Remove forward to the
 * base, and the indexer casts what the base's Get returns to Protection.
 */
namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Objects;
    using DataAccessLayer.Metadata;
	using DataAccessLayer.DB;
	using DataAccessLayer.DataProviders;


	public class ProtectionCollection:RecordCollection {

		public int Add(Protection rec)
		{
			return base.Add(rec);
		}
		public int Find(Protection rec)
		{
			return base.Find(rec);
		}
		public void Remove(Protection rec)
		{
			base.Remove(rec);
		}

		public Protection this[int index]
		{
			get 
			{
				return (Protection)base.Get(index);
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
				// Assigning the same type is a no-op; any other type throws, keeping the list
				// bound to Protection.
				if(value!= m_Type)
					throw new System.NotImplementedException();
			}
		}
		private System.Type m_Type = typeof(Protection);
	}
}
