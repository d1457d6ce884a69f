/*
 * Serializable typed list of ServerEvent records over RecordCollection: Add, Find and Remove pass
 * the record to the base, and the indexer casts what Get returns to ServerEvent.
 */
namespace TeltaTix.SharedData
{
	using DataAccessLayer;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Objects;
    using DataAccessLayer.Metadata;
	using DataAccessLayer.DB;
	using DataAccessLayer.DataProviders;
	
	
	[System.Serializable]
	public class ServerEventCollection:RecordCollection
	{
		
		public int Add(ServerEvent rec)
		{
			return base.Add(rec);
		}
		public int Find(ServerEvent rec)
		{
			return base.Find(rec);
		}
		public void Remove(ServerEvent rec)
		{
			base.Remove(rec);
		}
		
		public ServerEvent this[int index]
		{
			get 
			{
				return (ServerEvent)base.Get(index);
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
				// The same type is accepted silently; any other type throws, so the list stays
				// bound to ServerEvent.
				if(value!= m_Type)
					throw new System.NotImplementedException();
			}
		}
		private System.Type m_Type=typeof(ServerEvent);
	}
}
