/*
 * Maps rows of EffectivePermissions_View to records carrying a permission type, and provides a
 * collection that can be filtered by account and workspace. Call Initialize before the collection
 * resolves its "AccAndWsBased" runtime foreign key, because GetRuntimeForeignKeyQuery reads the
 * stored ids. Without Initialize both ids stay 0, and the filter becomes fkAccount = 0 AND
 * fkWorkspace = 0.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using System;

namespace TeltaTix.SharedData
{
    [TableName("EffectivePermissions_View")]
    public class EffectivePermission : DatabaseRecord
    {
        private int m_fkPermissionType;

        public EffectivePermission() { }
        public EffectivePermission(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        public int fkPermissionType
        {
            get { return m_fkPermissionType; }
            set { m_fkPermissionType = value; }
        }
    }

    public class EffectivePermissionCollection : RecordCollection
    {
        private Type m_Type = typeof(EffectivePermission);
        private int m_fkAccount;
        private int m_fkWorkspace;
        
        /// <summary>
        /// Only stores the two ids for later use by GetRuntimeForeignKeyQuery and runs no query
        /// itself.
        /// </summary>
        public void Initialize(int fkAccount, int fkWorkspace)
        {
            m_fkAccount = fkAccount;
            m_fkWorkspace = fkWorkspace;
        }

        public override Type ObjectType { get { return m_Type; } set { if ((value != m_Type)) { throw new NotImplementedException(); } } }

        /// <summary>
        /// For the exact, case-sensitive name "AccAndWsBased" it ANDs two equality criteria built
        /// from the stored ids. For example, after Initialize(5, 2) the filter is fkAccount = 5 AND
        /// fkWorkspace = 2. Any other key name falls through to the base implementation.
        /// </summary>
        public override Group GetRuntimeForeignKeyQuery(string foreignKeyName)
        {
            if (foreignKeyName == "AccAndWsBased")
            {
                Criteria criteria1 = Criteria.Equals("fkAccount", m_fkAccount);
                Criteria criteria2 = Criteria.Equals("fkWorkspace", m_fkWorkspace);
                return Group.And(criteria1, criteria2);
            }

            return base.GetRuntimeForeignKeyQuery(foreignKeyName);
        }

        public int Add(EffectivePermission rec)
        {
            return base.Add(rec);
        }

        public int Find(EffectivePermission rec)
        {
            return base.Find(rec);
        }

        public void Remove(EffectivePermission rec)
        {
            base.Remove(rec);
        }

        public new EffectivePermission this[int index]
        {
            get { return ((EffectivePermission)(base.Get(index))); }
        }
    }
}
