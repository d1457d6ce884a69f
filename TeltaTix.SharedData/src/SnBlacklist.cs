/*
 * Maps SnBlacklists_View rows to blacklist entries for single serial numbers, built on the
 * no-replication request-based record with comments, plus a typed collection. Once a record is
 * impersonated, ObjectName "SnBlacklist" makes a delete call SnBlacklist_Remove with
 * @pkSnBlacklist through LoggedRecordDataProvider.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using System;

namespace TeltaTix.SharedData
{
    [TableName("SnBlacklists_View")]
    public class SnBlacklist : RequestBasedRecordWithCommentsNoRepl
    {
        private int m_fkSerialNumber;

        public SnBlacklist() { }
        public SnBlacklist(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        /// <summary>
        /// TableIgnore keeps ObjectName out of the column mapping, and its value only feeds the
        /// delete procedure name.
        /// </summary>
        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "SnBlacklist";
            }
        }

        /// <summary>
        /// The primary key column pkSnBlacklist is bound to the inherited m_Id.
        /// </summary>
        [TableColumn("pkSnBlacklist")]
        [PrimaryKey]
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public int fkSerialNumber
        {
            get { return m_fkSerialNumber; }
            set { m_fkSerialNumber = value; }
        }
    }

    public class SnBlacklistsCollection : RecordCollection
    {
        private Type m_Type = typeof(SnBlacklist);
        /// <summary>
        /// Assigning any ObjectType other than SnBlacklist throws NotImplementedException.
        /// </summary>
        public override Type ObjectType { get { return m_Type; } set { if ((value != m_Type)) { throw new NotImplementedException(); } } }

        public int Add(SnBlacklist rec)
        {
            return base.Add(rec);
        }

        public int Find(SnBlacklist rec)
        {
            return base.Find(rec);
        }

        public void Remove(SnBlacklist rec)
        {
            base.Remove(rec);
        }

        public new SnBlacklist this[int index]
        {
            get { return ((SnBlacklist)(base.Get(index))); }
        }

    }
}
