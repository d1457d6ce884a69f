/*
 * Maps a row of SnGenerations_View to one serial number generation run. It is a request-based
 * record with comments that adds a quantity, a licensing model key, a linked SerialNumberParams
 * record and the generation algorithm object.
 */
using System.Xml.Serialization;
using DataAccessLayer.Common;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("SnGenerations_View")]
	public class SnGeneration : RequestBasedRecordWithComments
	{
		/// <summary>
		/// Unlike AssignedModel's keys, these start at 0, and this class adds no
		/// ValidateObjectState override to check them.
		/// </summary>
		private int					m_Quantity;
		private int					m_fkLicensingModel;
		
		private SerialNumberParams	m_SerialNumberParams;
		private SerialNumberGenerationAlgorithm m_SerialNumberGenerationAlgorithm;

		public SnGeneration()
		{}
		public SnGeneration(int id, IConnection conn) : base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName
		{
			get
			{
				return "SnGeneration";
			}
		}

		[TableColumn("pkSnGeneration"), PrimaryKey]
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

		public int fkLicensingModel
		{
			get
			{
				return m_fkLicensingModel;
			}
			set
			{
				m_fkLicensingModel = value;
			}
		}

		public int Quantity
		{
			get
			{
				return m_Quantity;
			}
			set
			{
				m_Quantity = value;
			}
		}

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
		/// The algorithm is left out of XML and SOAP serialization and is marked NoPublic, so it
		/// stays with the in-process object.
		/// </summary>
		[XmlIgnore]
		[SoapIgnore]
		[NoPublic]
		public SerialNumberGenerationAlgorithm SerialNumberGenerationAlgorithm
		{
			get
			{
				return m_SerialNumberGenerationAlgorithm;
			}
			set
			{
				m_SerialNumberGenerationAlgorithm = value;
			}
		}

	}
}
