/*
 * Maps GeoLocations_View rows to GeoLocation objects, with pkGeoLocation as the primary key and
 * the short and full descriptions exposed as IsoName and Name. The collection's static
 * GetGeoLocations loads the locations for one workspace through the GeoLocations_Get stored
 * procedure. It fills a fresh collection from the reader while the connection is still open.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using System;
using System.Data;

namespace TeltaTix.SharedData
{
    [TableName("GeoLocations_View")]
    public class GeoLocation : DatabaseRecord
    {
        private string m_Name;
        private string m_IsoName;

        public GeoLocation() { }
        public GeoLocation(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
		{
		}

        /// <summary>
        /// Returns the full description, so the text form of a location is its Name. The result is
        /// null if Name was never set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Id reads and writes the inherited m_Id, bound to column pkGeoLocation and marked as the
        /// primary key.
        /// </summary>
        [TableColumn("pkGeoLocation")]
        [PrimaryKey]
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// The property names differ from the column names: IsoName reads ShortDescription, and
        /// Name reads FullDescription.
        /// </summary>
        [TableColumn("ShortDescription")]
        public string IsoName
        {
            get { return m_IsoName; }
            set { m_IsoName = value; }
        }

        [TableColumn("FullDescription")]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
    }

    public class GeoLocationCollection : RecordCollection
    {
        private Type m_Type = typeof(GeoLocation);
        public override Type ObjectType { get { return m_Type; } set { if ((value != m_Type)) { throw new NotImplementedException(); } } }

        public int Add(GeoLocation rec)
        {
            return base.Add(rec);
        }

        public int Find(GeoLocation rec)
        {
            return base.Find(rec);
        }

        public void Remove(GeoLocation rec)
        {
            base.Remove(rec);
        }

        public new GeoLocation this[int index]
        {
            get { return ((GeoLocation)(base.Get(index))); }
        }

        /// <summary>
        /// Returns GeoLocations collection
        /// </summary>
        /// <param name="workspaceId">Workspace Id</param>
        public static GeoLocationCollection GetGeoLocations(int workspaceId)
        {
            GeoLocationCollection locationCollection = new GeoLocationCollection();

            // RetrieveByQuery runs inside both using blocks, so the reader and the connection are
            // still open while rows are read. Both are disposed before the collection is returned,
            // including when reading throws.
            using (DataAccessLayer.Connections.DbConnection conn = new DataAccessLayer.Connections.DbConnection())
            {
                SpQuery query = new SpQuery();
                query.Name = "GeoLocations_Get";
                // The workspace id is passed as the int parameter @WorkspaceID. The stored
                // procedure decides which locations match it.
                query.Parameters.Add("@WorkspaceID", workspaceId, typeof(int));

                using (IDataReader reader = conn.ExecuteReader(query))
                {
                    locationCollection.RetrieveByQuery(reader, conn);
                }
            }

            return locationCollection;
        }
    }
}
