/*
 * Typed list of ActionType records over RecordCollection: Add, Find and Remove pass the record
 * straight to the base, and the indexer casts what the base returns.
 */
namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Objects;
    using DataAccessLayer.Metadata;
	using DataAccessLayer.DB;
	using DataAccessLayer.DataProviders;


	public class ActionTypeCollection:RecordCollection {

		public int Add(ActionType rec)
		{
			return base.Add(rec);
		}
		public int Find(ActionType rec)
		{
			return base.Find(rec);
		}
		public void Remove(ActionType rec)
		{
			base.Remove(rec);
		}

		public ActionType this[int index]
		{
			get 
			{
				return (ActionType)base.Get(index);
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
				// Setting ObjectType to the type it already holds does nothing, and any other type
				// throws, so the collection stays bound to ActionType.
				if(value!= m_Type)
					throw new System.NotImplementedException();
			}
		}
		private System.Type m_Type = typeof(ActionType);
	}
}
