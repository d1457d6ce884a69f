/*
 * Typed wrapper over RecordCollection for SnGeneration records. Each member forwards to the base
 * class, and the indexer casts the stored object back to SnGeneration.
 */
using System;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	public class SnGenerationsCollection : RecordCollection
	{
		private Type m_Type = typeof(SnGeneration);

		public override Type ObjectType
		{
			get
			{
				return m_Type;
			}
			set
			{
				// Any type other than SnGeneration throws NotImplementedException.
				if(value != m_Type)
					throw new NotImplementedException();
			}
		}

		public new int Add(SnGeneration rec)
		{
			return base.Add(rec);
		}

		public new int Find(SnGeneration rec)
		{
			return base.Find(rec);
		}

		public new void Remove(SnGeneration rec)
		{
			base.Remove(rec);
		}

		public new SnGeneration this[int index]
		{
			get
			{
				return (SnGeneration)base.Get(index);
			}
		}
	}
}
