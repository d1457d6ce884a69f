/*
 * SchemaInfoCollection is a RecordCollection fixed to SchemaInfo items. Its typed Add, Find,
 * Remove and indexer calls forward to the base class, and it adds a positional Insert.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using DataAccessLayer.Connections;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for SchemaInfoCollection.
	/// </summary>
	public class SchemaInfoCollection : RecordCollection
	{
		private Type m_Type = typeof(SchemaInfo);

		public SchemaInfoCollection() : base()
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
				if (value != m_Type)
				{
					throw new NotImplementedException();
				}
			}			
		}

		public int Add(SchemaInfo rec)
		{
			return base.Add(rec);
		}

		public void Insert(int index, SchemaInfo rec)
		{
			// Insert writes straight into InnerList instead of going through base Add, so anything
			// Add does beyond storing the item is not applied here.
			base.InnerList.Insert(index, rec);
		}

		public int Find(SchemaInfo rec)
		{
			return base.Find(rec);
		}

		public void Remove(SchemaInfo rec)
		{
			base.Remove(rec);
		}

		public new SchemaInfo this[int index]
		{
			get
			{
				return (SchemaInfo)base.Get(index);
			}
		}
	}
}
