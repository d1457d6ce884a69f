/*
 * Typed wrapper over RecordCollection for SerialNumberRecordFull, the serial number record that
 * carries its linked SerialNumberParams object. Members forward to the base class, and the indexer
 * casts the stored object back to SerialNumberRecordFull.
 */
using System;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	public class SerialNumberExCollection : RecordCollection
	{
		private Type m_Type = typeof(SerialNumberRecordFull);

		public override Type ObjectType
		{
			get
			{
				return m_Type;
			}
			set
			{
				// Only typeof(SerialNumberRecordFull) is accepted.
				if(value != m_Type)
					throw new NotImplementedException();
			}
		}

		public new int Add(SerialNumberRecordFull rec)
		{
			return base.Add(rec);
		}

		public new int Find(SerialNumberRecordFull rec)
		{
			return base.Find(rec);
		}

		public new void Remove(SerialNumberRecordFull rec)
		{
			base.Remove(rec);
		}

		public new SerialNumberRecordFull this[int index]
		{
			get
			{
				return (SerialNumberRecordFull)base.Get(index);
			}
		}
	}
}
