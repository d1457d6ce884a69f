/*
 * Typed wrapper over RecordCollection for DiskImagePreparation records. Add, Find, Remove and the
 * indexer pass straight to the base class, and the indexer casts the stored object back on the way
 * out.
 */
using System;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	public class DiskImagePreparationCollection : RecordCollection
	{
		private Type m_Type = typeof(DiskImagePreparation);

		public override Type ObjectType
		{
			get
			{
				return m_Type;
			}
			// The element type is fixed: assigning the same type does nothing, and any other type
			// throws NotImplementedException.
			set
			{
				if(value != m_Type)
					throw new NotImplementedException();
			}
		}

		public new int Add(DiskImagePreparation rec)
		{
			return base.Add(rec);
		}

		public new int Find(DiskImagePreparation rec)
		{
			return base.Find(rec);
		}

		public new void Remove(DiskImagePreparation rec)
		{
			base.Remove(rec);
		}

		public new DiskImagePreparation this[int index]
		{
			get
			{
				return (DiskImagePreparation)base.Get(index);
			}
		}
	}
}
