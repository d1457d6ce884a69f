/*
 * Carries the same request-based fields as RequestBasedRecord but builds on
 * ImpersonatedDatabaseRecordWithNoRepl, so Timestamp and RGuid are not mapped to columns.
 * fkAccount and fkWorkspace are left out of XML, and fkRequest defaults to -1.
 */
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Utils;
using System.Xml.Serialization;

namespace TeltaTix.SharedData
{
    public abstract class RequestBasedRecordNoRepl : ImpersonatedDatabaseRecordWithNoRepl
    {
        private int m_fkAccount;
        private int m_fkWorkspace;
        private int m_fkRequest = -1;
        private DataAccessLayer.UtcDateTime m_CreatedAt = DataAccessLayer.UtcDateTime.Now;

        protected RequestBasedRecordNoRepl()
            : base() { }

        protected RequestBasedRecordNoRepl(int id, DataAccessLayer.Connections.IConnection conn)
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
        /// A null stored time is replaced by the current time on the first read and kept. For
        /// example, after setting CreatedAt to a null UtcDateTime, two reads return the same
        /// freshly taken time.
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
