/*
 * Maps SnGenBlacklists_View rows to blacklist entries for a serial-number generation, keyed by
 * fkSnGeneration. Unlike SnBlacklist it derives from RequestBasedRecordWithComments, so Timestamp
 * and RGuid stay mapped. Deleting an impersonated record calls SnGenBlacklist_Remove with
 * @pkSnGenBlacklist.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using System;

namespace TeltaTix.SharedData
{
    [TableName("SnGenBlacklists_View")]
    public class SnGenBlacklist : RequestBasedRecordWithComments
    {
        private int m_fkSnGeneration;

        public SnGenBlacklist() { }
        public SnGenBlacklist(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        /// <summary>
        /// TableIgnore keeps ObjectName out of the column mapping, and its value is used only to
        /// name the delete procedure and its key parameter.
        /// </summary>
        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "SnGenBlacklist";
            }
        }

        [TableColumn("pkSnGenBlacklist")]
        [PrimaryKey]
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public int fkSnGeneration
        {
            get { return m_fkSnGeneration; }
            set { m_fkSnGeneration = value; }
        }
    }

    public class SnGenBlacklistsCollection : RecordCollection
    {
        private Type m_Type = typeof(SnGenBlacklist);
        /// <summary>
        /// Assigning any ObjectType other than SnGenBlacklist throws NotImplementedException.
        /// </summary>
        public override Type ObjectType { get { return m_Type; } set { if ((value != m_Type)) { throw new NotImplementedException(); } } }

        public int Add(SnGenBlacklist rec)
        {
            return base.Add(rec);
        }

        public int Find(SnGenBlacklist rec)
        {
            return base.Find(rec);
        }

        public void Remove(SnGenBlacklist rec)
        {
            base.Remove(rec);
        }

        public new SnGenBlacklist this[int index]
        {
            get { return ((SnGenBlacklist)(base.Get(index))); }
        }

    }
}
