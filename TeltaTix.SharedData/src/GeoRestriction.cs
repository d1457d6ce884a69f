/*
 * Maps GeoRestrictions_View rows to an impersonated, replicated record that ties serial-number
 * parameters to a geo location and a geo region. ObjectName returns "GeoRestriction", which
 * LoggedRecordDataProvider turns into the GeoRestriction_Remove procedure and its
 * @pkGeoRestriction parameter on delete.
 */
using DataAccessLayer.Metadata;
using System;
using System.ComponentModel;

namespace TeltaTix.SharedData
{
    [Serializable]
    [TableName("GeoRestrictions_View")]
    public class GeoRestriction : ImpersonatedDatabaseRecord
    {
        /// <summary>
        /// New records start with region and location 1, matching the DefaultValue(1) attributes
        /// below. fkSerialNumberParams starts at -1 until it is set.
        /// </summary>
        private int m_fkGeoRegion = 1;
        private int m_fkGeoLocation = 1;
        private int m_fkSerialNumberParams = -1;

        public GeoRestriction() { }
        public GeoRestriction(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "GeoRestriction";
            }
        }

        [TableColumn("pkGeoRestriction")]
        [PrimaryKey]
        [NoPublic]
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        [NoPublic]
        public int fkSerialNumberParams
        {
            get { return m_fkSerialNumberParams; }
            set { m_fkSerialNumberParams = value; }
        }

        [DefaultValue(1)]
        public int fkGeoLocation
        {
            get { return m_fkGeoLocation; }
            set { m_fkGeoLocation = value; }
        }

        [DefaultValue(1)]
        public int fkGeoRegion
        {
            get { return m_fkGeoRegion; }
            set { m_fkGeoRegion = value; }
        }
    }
}
