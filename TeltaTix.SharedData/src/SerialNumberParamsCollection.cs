/*
 * Serializable typed list of SerialNumberParams records over RecordCollection: Add, Find and
 * Remove forward to the base, and the indexer casts the base's stored object back to
 * SerialNumberParams.
 */
namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Objects;
    using DataAccessLayer.Metadata;
	using DataAccessLayer.DataProviders;


	[System.Serializable]
	public class SerialNumberParamsCollection:RecordCollection {

		public int Add(SerialNumberParams rec)
		{
			return base.Add(rec);
		}
		public int Find(SerialNumberParams rec)
		{
			return base.Find(rec);
		}
		public void Remove(SerialNumberParams rec)
		{
			base.Remove(rec);
		}

		public SerialNumberParams this[int index]
		{
			get 
			{
				return (SerialNumberParams)base.Get(index);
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
				// Assigning the type already held is a no-op; any other type throws, so the list
				// cannot switch element type.
				if(value!= m_Type)
					throw new System.NotImplementedException();
			}
		}
		private System.Type m_Type = typeof(SerialNumberParams);
	}
}
