/*
 * Adds the same Comments column, marked TableNull(""), to RequestBasedRecordNoRepl. Record types
 * without mapped Timestamp and RGuid columns can then carry comments too.
 */
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Utils;

namespace TeltaTix.SharedData
{
    public abstract class RequestBasedRecordWithCommentsNoRepl : RequestBasedRecordNoRepl
    {
        private string m_Comments;

        protected RequestBasedRecordWithCommentsNoRepl()
            : base() { }

        protected RequestBasedRecordWithCommentsNoRepl(int id, DataAccessLayer.Connections.IConnection conn)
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
