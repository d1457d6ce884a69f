/*
 * Maps a row of SerialNumbers_View to a serial number string with its generation and parameter-set
 * foreign keys, the time of first activation, and Blacklisted, Exceeded and Expired flags. The two
 * key properties are virtual so that subclasses can change how they are exposed.
 * SerialNumberRecordFull replaces the params key with a linked record, and SerialNumberRecordShort
 * marks the generation key NoPublic.
 */
using DataAccessLayer;
using DataAccessLayer.Common;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("SerialNumbers_View")]
	public class SerialNumberRecord : ImpersonatedDatabaseRecordWithNoRepl
	{
		private bool	m_Expired;
		private bool	m_Exceeded;
		private bool	m_Blacklisted;


		private string	m_SerialNumber;

		private int		m_fkSnGeneration;
		private int		m_fkSerialNumberParams;

		private UtcDateTime	   m_FirstActivatedAt;


		public SerialNumberRecord()
		{}
		public SerialNumberRecord(int id, IConnection conn) : base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName
		{
			get
			{
				return "SerialNumber";
			}
		}

		[TableColumn("pkSerialNumber"), PrimaryKey]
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

		/// <summary>
		/// SerialNumberRecordShort overrides this only to add NoPublic, and it still stores the
		/// value in m_fkSnGeneration.
		/// </summary>
		public virtual int fkSnGeneration
		{
			get
			{
				return m_fkSnGeneration;
			}
			set
			{
				m_fkSnGeneration = value;
			}
		}

		/// <summary>
		/// SerialNumberRecordFull overrides this to always return 0 and discard writes, so through
		/// that type m_fkSerialNumberParams is never read or written.
		/// </summary>
		public virtual int fkSerialNumberParams
		{
			get
			{
				return m_fkSerialNumberParams;
			}
			set
			{
				m_fkSerialNumberParams = value;
			}
		}
		
		public string SerialNumber
		{
			get
			{
				return m_SerialNumber;
			}
			set
			{
				m_SerialNumber = value;
			}
		}

		[TableNull(-1)]
		public UtcDateTime FirstActivatedAt
		{
			get
			{
				return m_FirstActivatedAt;
			}
			set
			{
				m_FirstActivatedAt = value;
			}
		}


		public bool Blacklisted
		{
			get
			{
				return m_Blacklisted;
			}
			set
			{
				m_Blacklisted = value;
			}
		}

		public bool Exceeded
		{
			get
			{
				return m_Exceeded;
			}
			set
			{
				m_Exceeded = value;
			}
		}

		public bool Expired
		{
			get
			{
				return m_Expired;
			}
			set
			{
				m_Expired = value;
			}
		}
	}
}
