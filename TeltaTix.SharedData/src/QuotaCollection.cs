/*
 * QuotaCollection is a RecordCollection fixed to Quota items; its typed Add, Find, Remove and
 * read-only indexer forward to the base class and cast results back to Quota.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for QuotaCollection.
	/// </summary>
	public class QuotaCollection : RecordCollection
	{
		private Type m_Type = typeof(Quota);

		public QuotaCollection () : base()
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
				// Reassigning the same Quota type is accepted silently; any other type throws
				// NotImplementedException.
				if (value != m_Type)
				{
					throw new NotImplementedException();
				}
			}			
		}

		public int Add(Quota rec)
		{
			return base.Add(rec);
		}

		public int Find(Quota rec)
		{
			return base.Find(rec);
		}

		public void Remove(Quota rec)
		{
			base.Remove(rec);
		}

        public new Quota this[int index]
        {
            get
            {
                return (Quota)base.Get(index);
            }
        }    
	}
}
