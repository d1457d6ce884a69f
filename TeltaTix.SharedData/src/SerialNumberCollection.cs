/*
 * Typed wrapper over RecordCollection for SerialNumberRecord. Because SerialNumberRecordFull and
 * SerialNumberRecordShort derive from it, Add also accepts those, and the indexer returns them
 * typed as the base record.
 */
using System;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	public class SerialNumberCollection : RecordCollection
	{
		private Type m_Type = typeof(SerialNumberRecord);

		public override Type ObjectType
		{
			get
			{
				return m_Type;
			}
			set
			{
				// Only typeof(SerialNumberRecord) is accepted.
				if(value != m_Type)
					throw new NotImplementedException();
			}
		}

		public new int Add(SerialNumberRecord rec)
		{
			return base.Add(rec);
		}

		public new int Find(SerialNumberRecord rec)
		{
			return base.Find(rec);
		}

		public new void Remove(SerialNumberRecord rec)
		{
			base.Remove(rec);
		}

		public new SerialNumberRecord this[int index]
		{
			get
			{
				return (SerialNumberRecord)base.Get(index);
			}
		}
	}
}
