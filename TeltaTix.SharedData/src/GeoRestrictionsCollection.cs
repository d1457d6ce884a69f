/*
 * Typed collection of GeoRestriction records over the untyped RecordCollection. Besides the
 * default constructor, it can be built on a given recordset data provider, which is handed
 * unchanged to the base.
 */
using System;
using System.Data.SqlClient;

using DataAccessLayer;
using DataAccessLayer.Objects;
using DataAccessLayer.Connections;

namespace TeltaTix.SharedData
{
    [Serializable]
    public class GeoRestrictionsCollection : RecordCollection
	{
		private Type m_Type = typeof(GeoRestriction);

		public GeoRestrictionsCollection() : base() {}
		public GeoRestrictionsCollection(DataAccessLayer.DataProviders.IRecordsetDataProvider provider) : base(provider) { }
		/// <summary>
		/// ObjectType is fixed to GeoRestriction, and assigning any other type throws
		/// NotImplementedException.
		/// </summary>
		public override Type ObjectType{get { return m_Type; } set { if(value != m_Type) throw new NotImplementedException(); }}

		public int Add(GeoRestriction rec)
		{
			return base.Add(rec);
		}

		public int Find(GeoRestriction rec)
		{
			return base.Find(rec);
		}

		public void Remove(GeoRestriction rec)
		{
			base.Remove(rec);
		}

		public new GeoRestriction this[int index]
		{
			get { return ((GeoRestriction)base.Get(index)); }
		}

	}
}
