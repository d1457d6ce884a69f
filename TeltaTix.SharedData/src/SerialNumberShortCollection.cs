/*
 * Typed wrapper over RecordCollection for SerialNumberRecordShort, the variant whose generation
 * key is marked NoPublic. Add, Find and Remove forward to the base class, and the indexer casts
 * back.
 */
using System;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	public class SerialNumberShortCollection : RecordCollection
	{
		private Type m_Type = typeof(SerialNumberRecordShort);

		public override Type ObjectType
		{
			get
			{
				return m_Type;
			}
			set
			{
				// Only typeof(SerialNumberRecordShort) is accepted; any other type throws
				// NotImplementedException.
				if (value != m_Type)
					throw new NotImplementedException();
			}
		}

		public new int Add(SerialNumberRecordShort rec)
		{
			return base.Add(rec);
		}

		public new int Find(SerialNumberRecordShort rec)
		{
			return base.Find(rec);
		}

		public new void Remove(SerialNumberRecordShort rec)
		{
			base.Remove(rec);
		}

		public new SerialNumberRecordShort this[int index]
		{
			get
			{
				return (SerialNumberRecordShort)base.Get(index);
			}
		}
	}
}
