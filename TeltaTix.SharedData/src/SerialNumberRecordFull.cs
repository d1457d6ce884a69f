/*
 * Serial number record that carries its parameter set as a linked SerialNumberParams object
 * instead of exposing the raw fkSerialNumberParams key.
 */
using System.Xml.Serialization;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	public class SerialNumberRecordFull : SerialNumberRecord
	{
		private SerialNumberParams	m_SerialNumberParams;

		public SerialNumberRecordFull()
			: base()
		{}

		public SerialNumberRecordFull(int id, IConnection conn)
			: base(id, conn)
		{}

		[LinkedRecord("fkSerialNumberParams", false)]
		public SerialNumberParams SerialNumberParams
		{
			get
			{
				return m_SerialNumberParams;
			}
			set
			{
				m_SerialNumberParams = value;
			}
		}

		/// <summary>
		/// Excluded from table, SOAP and XML mapping. Reads always give 0 and writes are dropped,
		/// so only the linked record identifies the parameter set.
		/// </summary>
		[TableIgnore]
		[SoapIgnore]
		[XmlIgnore]
		public override int fkSerialNumberParams
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}
	}
}
