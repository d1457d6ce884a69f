/*
 * Maps Exceptions_View rows to stored server exceptions with message, type, source, stack trace,
 * time, account, workspace and IP address. fkOuterException links one stored exception to another.
 * ExceptionProperties holds child property records joined through their fkException column.
 */
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using System;

namespace TeltaTix.SharedData
{
    [Serializable]
    [TableName("Exceptions_View")]
    public class ServerException : DatabaseRecord
    {
        /// <summary>
        /// The IP address is held as an int rather than as text.
        /// </summary>
        private int m_IpAddress;
        private int m_fkAccount;
        private int m_fkWorkspace;
        private string m_Message;
        private string m_Source;
        private string m_StackTrace;
        /// <summary>
        /// The backing field is called CreationTime but is exposed through the OccuredAt property.
        /// </summary>
        private DataAccessLayer.UtcDateTime m_CreationTime;
        private string m_Type;
        private int m_fkOuterException;
        /// <summary>
        /// The property collection is created together with the object, so ExceptionProperties is
        /// empty, not null, on a new record.
        /// </summary>
        private ServerExceptionPropertyCollection m_ExceptionProperties = new ServerExceptionPropertyCollection();

        public ServerException() { }
        public ServerException(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        [TableColumn("pkException")]
        [PrimaryKey]
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }

        /// <summary>
        /// Type, Source and StackTrace carry TableNull(""), while Message does not.
        /// </summary>
        [TableNull("")]
        public string Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        [TableNull("")]
        public string Source
        {
            get { return m_Source; }
            set { m_Source = value; }
        }

        [TableNull("")]
        public string StackTrace
        {
            get { return m_StackTrace; }
            set { m_StackTrace = value; }
        }

        public DataAccessLayer.UtcDateTime OccuredAt
        {
            get { return m_CreationTime; }
            set { m_CreationTime = value; }
        }

        public int fkOuterException
        {
            get { return m_fkOuterException; }
            set { m_fkOuterException = value; }
        }

        /// <summary>
        /// fkAccount, fkWorkspace and IpAddress carry TableNull(0), unlike fkOuterException.
        /// </summary>
        [TableNull(0)]
        public int fkAccount
        {
            get { return m_fkAccount; }
            set { m_fkAccount = value; }
        }

        [TableNull(0)]
        public int fkWorkspace
        {
            get { return m_fkWorkspace; }
            set { m_fkWorkspace = value; }
        }

        [TableNull(0)]
        public int IpAddress
        {
            get { return m_IpAddress; }
            set { m_IpAddress = value; }
        }

        /// <summary>
        /// Binds the child property collection to this exception through the fkException foreign
        /// key column.
        /// </summary>
        [ForeignKey("fkException", false)]
        public ServerExceptionPropertyCollection ExceptionProperties
        {
            get { return m_ExceptionProperties; }
            set { m_ExceptionProperties = value; }
        }
    }
}
