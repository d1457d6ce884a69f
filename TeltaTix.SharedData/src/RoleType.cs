/*
 * Maps RoleTypes_View rows to role types with a short name and a localized name. A typed
 * collection wraps them, with Add, Find, Remove and the indexer casting to and from the untyped
 * RecordCollection.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using System;

namespace TeltaTix.SharedData
{
    [TableName("RoleTypes_View")]
    public class RoleType : DatabaseRecord
    {
        private string m_ShortName;
        private string m_LocalizedName;

        public RoleType() { }
        public RoleType(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        /// <summary>
        /// Id exposes the inherited m_Id under the primary key column pkRoleType.
        /// </summary>
        [TableColumn("pkRoleType")]
        [PrimaryKey]
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// The property names differ from the column names: ShortName reads the Name column, and
        /// LocalizedName reads the String column.
        /// </summary>
        [TableColumn("Name")]
        public string ShortName
        {
            get { return m_ShortName; }
            set { m_ShortName = value; }
        }

        [TableColumn("String")]
        public string LocalizedName
        {
            get { return m_LocalizedName; }
            set { m_LocalizedName = value; }
        }
    }

    public class RoleTypeCollection : RecordCollection
    {
        private Type m_Type = typeof(RoleType);
        /// <summary>
        /// Assigning any ObjectType other than RoleType throws NotImplementedException.
        /// </summary>
        public override Type ObjectType { get { return m_Type; } set { if ((value != m_Type)) { throw new NotImplementedException(); } } }

        public int Add(RoleType rec)
        {
            return base.Add(rec);
        }

        public int Find(RoleType rec)
        {
            return base.Find(rec);
        }

        public void Remove(RoleType rec)
        {
            base.Remove(rec);
        }

        public new RoleType this[int index]
        {
            get { return ((RoleType)(base.Get(index))); }
        }
    }
}
