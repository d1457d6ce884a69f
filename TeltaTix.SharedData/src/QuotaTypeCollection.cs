/*
 * QuotaTypeCollection is a RecordCollection fixed to QuotaType items; its typed members forward to
 * the base class and cast results back.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for QuotaTypeCollection.
	/// </summary>
	public class QuotaTypeCollection : RecordCollection
	{
		private Type m_Type = typeof(QuotaType);

		public QuotaTypeCollection() : base()
		{				
		}

		public override Type ObjectType 
		{
			get
			{
				return m_Type;
			}
			set
			{
				// Only QuotaType itself may be assigned; any other type throws
				// NotImplementedException.
				if (value != m_Type)
				{
					throw new NotImplementedException();
				}
			}			
		}

		public int Add(QuotaType rec)
		{
			return base.Add(rec);
		}

		public int Find(QuotaType rec)
		{
			return base.Find(rec);
		}

		public void Remove(QuotaType rec)
		{
			base.Remove(rec);
		}

		/// <summary>
		/// The indexer is get-only and casts the base item, so it throws InvalidCastException if
		/// the stored item is not a QuotaType.
		/// </summary>
		public new QuotaType this[int index]
		{
			get
			{
				return (QuotaType)base.Get(index);
			}
		}                
	}
}
