/*
 * Abstract impersonated, replicated record holding account, workspace and request keys plus a
 * creation time. fkAccount and fkWorkspace are left out of XML serialization. fkRequest starts at
 * -1, and CreatedAt starts at the moment the object is constructed.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using System;
using System.Xml.Serialization;

namespace TeltaTix.SharedData
{
    [Serializable]
    public abstract class RequestBasedRecord : ImpersonatedDatabaseRecord
    {
        private int m_fkAccount;
        private int m_fkWorkspace;
        private int m_fkRequest = -1;
        private DataAccessLayer.UtcDateTime m_CreatedAt = DataAccessLayer.UtcDateTime.Now;

        protected RequestBasedRecord()
            : base() { }

        protected RequestBasedRecord(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        [XmlIgnore]
        public int fkAccount
        {
            get { return m_fkAccount; }
            set { m_fkAccount = value; }
        }

        [XmlIgnore]
        public int fkWorkspace
        {
            get { return m_fkWorkspace; }
            set { m_fkWorkspace = value; }
        }

        /// <summary>
        /// If the stored time is null, the getter replaces it with the current time and keeps it.
        /// Reads therefore never return a null time, and later reads return that same value.
        /// </summary>
        public DataAccessLayer.UtcDateTime CreatedAt
        {
            get
            {
                if (m_CreatedAt.IsNull)
                {
                    m_CreatedAt = DataAccessLayer.UtcDateTime.Now;
                }
                return m_CreatedAt;
            }
            set { m_CreatedAt = value; }
        }

        public int fkRequest
        {
            get { return m_fkRequest; }
            set { m_fkRequest = value; }
        }
    }
}
