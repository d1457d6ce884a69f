/*
 * Quota is a record over QuotaRecords_View holding a workspace key, a quota type key, and current
 * and maximum values, each a plain property over a private field. Workspace links to a collection
 * of these through its Quotas property.
 */
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for Quota.
	/// </summary>
	[TableName("QuotaRecords_View")]
	public class Quota : ImpersonatedDatabaseRecord
	{
		private int m_fkWorkspace;
		private int m_CurValue;
		private int m_MaxValue;
		private int m_fkQuotaType;

        /// <summary>
        /// ObjectName returns "QuotaRecord", not the view name.
        /// </summary>
        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "QuotaRecord";
            }
        }

		public Quota() : base()
		{			
		}

		public Quota(int id, DataAccessLayer.Connections.IConnection conn) : base(id, conn)
		{
		}

		/// <summary>
		/// Id wraps the inherited m_Id; unlike the other Id properties here, it also carries
		/// NoPublic.
		/// </summary>
		[TableColumn("pkQuotaRecord"), PrimaryKey, NoPublic]
		public int Id
		{
			get
			{            
				return m_Id;
			}
			set
			{
				m_Id = value;
			}
		}

		public int fkWorkspace
		{
			get
			{
				return m_fkWorkspace;
			}
			set
			{
				m_fkWorkspace = value;
			}
		}

		public int fkQuotaType
		{
			get
			{
				return m_fkQuotaType;
			}
			set
			{
				m_fkQuotaType = value;
			}
		}

		public int CurValue
		{
			get
			{
				return m_CurValue;
			}
			set
			{
				m_CurValue = value;
			}
		}

		/// <summary>
		/// MaxValue is marked TableNull(-1), the only property in this class with a TableNull
		/// attribute.
		/// </summary>
		[TableNull(-1)]
		public int MaxValue
		{
			get
			{
				return m_MaxValue;
			}
			set
			{
				m_MaxValue = value;
			}
		}
	}
}
