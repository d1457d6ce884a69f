/*
 * Gathers everything about one serial number for export: the full record with its parameter set,
 * usage statistics, activations, licensing restrictions, owning workspace and features.
 * ClearCriticalInfo zeroes database ids and foreign keys in place across these parts, and ToXml
 * writes each part's public XML under a SerialNumberInfo element. ToXml dereferences all six
 * parts. ClearCriticalInfo dereferences all but Restrictions and SerialNumberStatistic. Neither
 * method checks for null.
 */
using DataAccessLayer.Objects;
using System.Xml;
using System.IO;
using DataAccessLayer.Common;

namespace TeltaTix.SharedData
{
	public class SerialNumberFullInfo
	{
		private WorkspaceInfoShort			m_Workspace;
		private SerialNumberRecordFull		m_SerialNumber;
		private SnActivationFullCollection	m_Activations;
		private LicensingRestrictions		m_LicensingRestrictions;
		private SerialNumberStatistic		m_SerialNumberStatistic;
		private FeatureCollection			m_Features;

		public SerialNumberRecordFull SerialNumber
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

		public SnActivationFullCollection Activations
		{
			get
			{
				return m_Activations;
			}
			set
			{
				m_Activations = value;
			}
		}

		public LicensingRestrictions Restrictions
		{
			get
			{
				return m_LicensingRestrictions;
			}
			set
			{
				m_LicensingRestrictions = value;
			}
		}

		public WorkspaceInfoShort Workspace
		{
			get
			{
				return m_Workspace;
			}
			set
			{
				m_Workspace = value;
			}
		}

		public FeatureCollection Features
		{
			get
			{
				return m_Features;
			}
			set
			{
				m_Features = value;
			}
		}

		public SerialNumberStatistic SerialNumberStatistic
		{
			get
			{
				return m_SerialNumberStatistic;
			}
			set
			{
				m_SerialNumberStatistic = value;
			}
		}

		/// <summary>
		/// Changes the held objects themselves, so any other reference to the same record,
		/// workspace, activation or feature also sees the zeroed ids.
		/// </summary>
		public void ClearCriticalInfo()
		{
			SerialNumber.Id = 0;
			SerialNumber.fkSnGeneration = 0;
			// fkSerialNumberParams needs no clearing: SerialNumberRecordFull always reports 0 for
			// it and ignores writes. Only the linked params object's own id is zeroed.
			SerialNumber.SerialNumberParams.Id = 0;

			// Cleanup runs before the loop, so the loop zeroes only the activations that remain
			// after it.
			Activations.Cleanup();

			Workspace.Id = 0;
			Workspace.fkTopLevelWorkspace = 0;
			Workspace.fkParentWorkspace = 0;

			// Each activation must have a non-null Request, because its ids are cleared too.
			foreach (SnActivationFull activation in Activations)
			{
				activation.fkRequest = 0;
				activation.fkWorkspace = 0;
				activation.fkAccount = 0;

				activation.Id = 0;

				activation.Request.Id = 0;
				activation.Request.fkAccount = 0;
				activation.Request.fkWorkspace = 0;
			}

			foreach (Feature feature in Features)
			{
				feature.Id = 0;
				feature.fkWorkspace = 0;
			}
		}

		public string ToXml()
		{
			using (StringWriter writer = new StringWriter())
			{
				XmlTextWriter result = new XmlTextWriter(writer);

				result.WriteStartElement("SerialNumberInfo");

				// Parts appear in the output in this fixed order.
				result.WriteRaw(SerialNumber.ToPublicXml("SerialNumber"));
				result.WriteRaw(this.SerialNumberStatistic.ToPublicXml("SerialNumberStatistic"));
				result.WriteRaw(Activations.ToPublicXml("Activations"));
				result.WriteRaw(Restrictions.ToPublicXml("LicensingRestrictions"));
				result.WriteRaw(Workspace.ToPublicXml("Workspace"));
				result.WriteRaw(Features.ToPublicXml("Features"));

				result.WriteEndElement();
				result.Close();

				// The caller gets the string after XmlHelper.DecorateXml has processed the
				// writer's text, not the raw text.
				return XmlHelper.DecorateXml(writer.ToString());
			}
		}
	}
}
