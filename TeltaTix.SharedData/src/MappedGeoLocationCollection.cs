/*
 * Typed wrapper over RecordCollection for MappedGeoLocation records. Add, Find and Remove forward
 * to the base class, and the indexer casts the stored object back to MappedGeoLocation.
 */
using System;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	public class MappedGeoLocationCollection : RecordCollection
	{
		private Type m_Type = typeof(MappedGeoLocation);

		public override Type ObjectType
		{
			get
			{
				return m_Type;
			}
			// Any type other than MappedGeoLocation throws NotImplementedException.
			set
			{
				if(value != m_Type)
					throw new NotImplementedException();
			}
		}

		public new int Add(MappedGeoLocation rec)
		{
			return base.Add(rec);
		}

		public new int Find(MappedGeoLocation rec)
		{
			return base.Find(rec);
		}

		public new void Remove(MappedGeoLocation rec)
		{
			base.Remove(rec);
		}

		public new MappedGeoLocation this[int index]
		{
			get
			{
				return (MappedGeoLocation)base.Get(index);
			}
		}
	}
}
