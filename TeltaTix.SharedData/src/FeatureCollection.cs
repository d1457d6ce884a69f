/*
 * Serializable, typed wrapper over RecordCollection for Feature records. Each member passes to the
 * base class, and the indexer casts the stored object back to Feature.
 */
using System;

using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	[Serializable]
	public class FeatureCollection : RecordCollection
	{
		private Type m_Type = typeof(Feature);

		public override Type ObjectType
		{
			get
			{
				return m_Type;
			}
			set
			{
				// Only typeof(Feature) is accepted; any other type throws NotImplementedException.
				if(value != m_Type)
					throw new NotImplementedException();
			}
		}

		public new int Add(Feature rec)
		{
			return base.Add(rec);
		}

		public new int Find(Feature rec)
		{
			return base.Find(rec);
		}

		public new void Remove(Feature rec)
		{
			base.Remove(rec);
		}

		public new Feature this[int index]
		{
			get
			{
				return (Feature)base.Get(index);
			}
		}
	}
}
