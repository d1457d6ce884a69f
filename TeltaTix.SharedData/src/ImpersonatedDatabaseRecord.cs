/*
 * Base for records whose writes carry the acting account, workspace and culture. Impersonate
 * stores those ids and swaps in a LoggedRecordDataProvider, so it must be called before saving for
 * the writes to be stamped. Before each insert, update or delete, the same ids are pushed to every
 * linked record, and every pending record in the recordsets, that also derives from this class.
 * Nested saves are therefore logged under the same identity.
 */
using DataAccessLayer.Objects;
using System;

namespace TeltaTix.SharedData
{
    [Serializable]
    public abstract class ImpersonatedDatabaseRecord : ReplicatedDatabaseRecord
    {
        /// <summary>
        /// Subclasses supply the name that LoggedRecordDataProvider uses to build the delete
        /// procedure name and its key parameter.
        /// </summary>
        public abstract string ObjectName { get; }

        private int m_accountId;
        private int m_cultureId;
        private int m_workspaceId;

        protected ImpersonatedDatabaseRecord() { }

        protected ImpersonatedDatabaseRecord(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        /// <summary>
        /// Each call builds a new provider and replaces whatever provider the record had before.
        /// </summary>
        public void Impersonate(int accountId, int workspaceId, int cultureId)
        {
            m_accountId = accountId;
            m_workspaceId = workspaceId;
            m_cultureId = cultureId;
            IRecordDataProvider = new LoggedRecordDataProvider(ObjectName, m_accountId, m_workspaceId, m_cultureId);
        }

        protected override void OnBeforeInsert()
        {
            OnBeforeModify();
        }

        protected override void OnBeforeUpdate()
        {
            OnBeforeModify();
        }

        protected override void OnBeforeDelete()
        {
            OnBeforeModify();
        }

        /// <summary>
        /// Only children deriving from ImpersonatedDatabaseRecord are touched; other records keep
        /// their own providers. If Impersonate was never called on this record, the children are
        /// impersonated with ids of 0.
        /// </summary>
        private void OnBeforeModify()
        {
            foreach (var item in LinkedRecords)
            {
                if (item is ImpersonatedDatabaseRecord)
                {
                    ((ImpersonatedDatabaseRecord)item).Impersonate(m_accountId, m_workspaceId, m_cultureId);
                }
            }
            // The loop variable is declared as RecordCollection, so each element of Recordsets is
            // cast to that type.
            foreach (RecordCollection recordsCollection in Recordsets)
            {
                foreach (var item in recordsCollection.PendingRecords)
                {
                    if (item is ImpersonatedDatabaseRecord)
                    {
                        ((ImpersonatedDatabaseRecord)item).Impersonate(m_accountId, m_workspaceId, m_cultureId);
                    }
                }
            }
        }
    }
}
