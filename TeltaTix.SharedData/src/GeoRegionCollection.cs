/*
 * GeoRegionCollection is a RecordCollection fixed to GeoRegion items. Its typed Add, Find, Remove
 * and indexer calls forward to the base class, and a static loader fills a new collection from the
 * GeoRegions_Get stored procedure for one workspace.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using DataAccessLayer.Connections;
using System.Data;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for GeoRegionCollection.
	/// </summary>
	public class GeoRegionCollection : DataAccessLayer.Objects.RecordCollection
	{
		private Type m_Type = typeof(GeoRegion);

		public GeoRegionCollection() : base()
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
				// Setting ObjectType to GeoRegion again is a no-op; any other type throws
				// NotImplementedException.
				if (value != m_Type)
				{
					throw new NotImplementedException();
				}
			}			
		}
	
		public override Group GetRuntimeForeignKeyQuery(string foreignKeyName)
		{
			switch (foreignKeyName)
			{
				// The GeoLocations key yields null instead of a base-built query; every other key
				// name goes to the base implementation.
				case "GeoLocations":			 
				 return null;
					
				default:
				 return base.GetRuntimeForeignKeyQuery (foreignKeyName);
			}			
		}

		public int Add(GeoRegion rec)
		{
			return base.Add(rec);
		}

		public int Find(GeoRegion rec)
		{
			return base.Find(rec);
		}

		public void Remove(GeoRegion rec)
		{
			base.Remove(rec);
		}

		public new GeoRegion this[int index]
		{
			get
			{
				return (GeoRegion)base.Get(index);
			}
		}                

		public static GeoRegionCollection GetGeoRegions(int workspaceId)
		{
			GeoRegionCollection Col = new GeoRegionCollection();
			// The reader sits in an inner using block, so it is disposed before the connection
			// that produced it.
			using (DbConnection conn = new DbConnection())
			{
				SpQuery q = new SpQuery();
				q.Name = "GeoRegions_Get";
				q.Parameters.Add("@WorkspaceID", workspaceId, typeof(int));
				using (IDataReader r = conn.ExecuteReader(q))
				{
					Col.RetrieveByQuery(r, conn);
				}
			}
			return Col;
		}
	}
}
