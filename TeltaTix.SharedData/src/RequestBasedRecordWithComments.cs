/*
 * Adds a free-text Comments column to request-based replicated records. It is marked TableNull("")
 * like the other optional text columns in this namespace.
 */
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Utils;
using System;

namespace TeltaTix.SharedData
{
    [Serializable]
    public abstract class RequestBasedRecordWithComments : RequestBasedRecord
    {
        private string m_Comments;

        protected RequestBasedRecordWithComments()
            : base() { }

        protected RequestBasedRecordWithComments(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        [TableNull("")]
        public string Comments
        {
            get { return m_Comments; }
            set { m_Comments = value; }
        }
    }
}
