/*
 * Bundles a workspace listing and converts it to and from XML under a Root element. It always
 * holds the assigned workspaces and the account. When the flag is passed, it also holds five
 * lookup tables: workspace types, workspace state types, permission types, quota types and role
 * types. The constructor parses an XML string into these collections. ToXml writes each part
 * through WriteAsXml inside wrapper elements it creates itself, while ToPublicXml splices in the
 * string that each part's own ToPublicXml returns. The constructor's additionalData and the
 * writers' writeAdditionalData must agree. When the tables were not read they stay null, so
 * writing them would dereference null.
 */
using System.Xml;
using DataAccessLayer.Objects;
using System.IO;

namespace TeltaTix.SharedData
{
	public class FullWorkspaceInfo
	{
		WorkspaceTypeCollection m_WorkspaceStaticTypes;
		AssignedWorkspaceCollection m_AssignedWorkspaces;
		WorkspaceStateTypeCollection m_WorkspaceStateTypes;
		PermissionTypeCollection m_PermissionTypes;
		QuotaTypeCollection m_QuotaTypes;
		RoleTypeCollection m_RoleTypes;
		Account m_AccountInfo;

		public FullWorkspaceInfo()
		{}

		public FullWorkspaceInfo(string xml, bool additionalData)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, the document does not fetch external DTDs or entities while it
			// parses the string.
			doc.XmlResolver = null;

			doc.InnerXml = xml;

			XmlNode awsNode = doc.SelectSingleNode("Root/AssignedWorkspaces");

			m_AssignedWorkspaces = new AssignedWorkspaceCollection(0);
			m_AssignedWorkspaces.ReadFromXml(awsNode);

			XmlNode aiNode = doc.SelectSingleNode("Root/AccountInfo");
			if(aiNode != null)
			{
				m_AccountInfo = new Account();
				// The account is read from the first child of AccountInfo, matching ToXml, which
				// writes the account's own XML inside an AccountInfo wrapper. If the node is
				// missing, AccountInfo stays null and both writers would fail on it.
				m_AccountInfo.ReadFromXml(aiNode.FirstChild);
			}

			// Without this flag, all five type collections remain null.
			if(additionalData)
			{
				XmlNode wtsNode = doc.SelectSingleNode("Root/WorkspaceTypes");
				m_WorkspaceStaticTypes = new WorkspaceTypeCollection();
				m_WorkspaceStaticTypes.ReadFromXml(wtsNode);

				XmlNode workspaceStateTypesNode = doc.SelectSingleNode("Root/WorkspaceStateTypes");
				m_WorkspaceStateTypes = new WorkspaceStateTypeCollection();
				m_WorkspaceStateTypes.ReadFromXml(workspaceStateTypesNode);

				XmlNode ptsNode = doc.SelectSingleNode("Root/PermissionTypes");
				m_PermissionTypes = new PermissionTypeCollection();
				m_PermissionTypes.ReadFromXml(ptsNode);

				XmlNode quotaTypesNode = doc.SelectSingleNode("Root/QuotaTypes");
				m_QuotaTypes = new QuotaTypeCollection();
				m_QuotaTypes.ReadFromXml(quotaTypesNode);

				XmlNode rolesNode = doc.SelectSingleNode("Root/RoleTypes");
				m_RoleTypes = new RoleTypeCollection();
				m_RoleTypes.ReadFromXml(rolesNode);
			}
		}

		public RoleTypeCollection RoleTypes
		{
			get
			{
				return m_RoleTypes;
			}
			set
			{
				m_RoleTypes = value;
			}
		}

		public QuotaTypeCollection QuotaTypes
		{
			get
			{
				return m_QuotaTypes;
			}
			set
			{
				m_QuotaTypes = value;
			}
		}

		public PermissionTypeCollection PermissionTypes
		{
			get
			{
				return m_PermissionTypes;
			}
			set
			{
				m_PermissionTypes = value;
			}
		}

		public WorkspaceStateTypeCollection WorkspaceStateTypes
		{
			get
			{
				return m_WorkspaceStateTypes;
			}
			set
			{
				m_WorkspaceStateTypes = value;
			}
		}

		public WorkspaceTypeCollection WorkspaceStaticTypes
		{
			get
			{
				return m_WorkspaceStaticTypes;
			}
			set
			{
				m_WorkspaceStaticTypes = value;
			}
		}

		public AssignedWorkspaceCollection AssignedWorkspaces
		{
			get
			{
				return m_AssignedWorkspaces;
			}
			set
			{
				m_AssignedWorkspaces = value;
			}
		}

		public Account AccountInfo
		{
			get
			{
				return m_AccountInfo;
			}
			set
			{
				m_AccountInfo = value;
			}
		}

		public string ToPublicXml(bool writeAdditionalData)
		{
			using (StringWriter writer = new StringWriter())
			{
				// WriteRaw inserts each fragment as is, without escaping or checking, so the
				// result is well-formed only if every part's ToPublicXml output is.
				XmlTextWriter result = new XmlTextWriter(writer);

				result.WriteStartElement("Root");

				result.WriteRaw(AssignedWorkspaces.ToPublicXml("AssignedWorkspaces"));
				result.WriteRaw(AccountInfo.ToPublicXml("AccountInfo"));

				if (writeAdditionalData)
				{
					result.WriteRaw(WorkspaceStaticTypes.ToPublicXml("WorkspaceTypes"));
					result.WriteRaw(WorkspaceStateTypes.ToPublicXml("WorkspaceStateTypes"));
					result.WriteRaw(PermissionTypes.ToPublicXml("PermissionTypes"));
					result.WriteRaw(QuotaTypes.ToPublicXml("QuotaTypes"));
					result.WriteRaw(RoleTypes.ToPublicXml("RoleTypes"));
				}

				result.WriteEndElement();

				// Close flushes buffered output into the StringWriter, whose text can still be
				// read afterwards by ToString.
				result.Close();

				return writer.ToString();
			}
		}

		public string ToXml(bool writeAdditionalData)
		{
			using (StringWriter writer = new StringWriter())
			{
				XmlTextWriter result = new XmlTextWriter(writer);

				result.WriteStartElement("Root");

				// Element names here are the same paths the constructor selects under Root, so
				// ToXml output can be fed back into the constructor.
				result.WriteStartElement("AssignedWorkspaces");
				// Cleanup is called on the collection stored in this object, so whatever it
				// changes persists after ToXml returns.
				AssignedWorkspaces.Cleanup();
				AssignedWorkspaces.WriteAsXml(result);
				result.WriteEndElement();

				result.WriteStartElement("AccountInfo");
				AccountInfo.WriteAsXml(result);
				result.WriteEndElement();

				// The type tables are written in the same order the constructor reads them.
				if (writeAdditionalData)
				{
					result.WriteStartElement("WorkspaceTypes");
					WorkspaceStaticTypes.Cleanup();
					WorkspaceStaticTypes.WriteAsXml(result);
					result.WriteEndElement();

					result.WriteStartElement("WorkspaceStateTypes");
					WorkspaceStateTypes.WriteAsXml(result);
					WorkspaceStateTypes.Cleanup();
					result.WriteEndElement();

					result.WriteStartElement("PermissionTypes");
					PermissionTypes.Cleanup();
					PermissionTypes.WriteAsXml(result);
					result.WriteEndElement();

					result.WriteStartElement("QuotaTypes");
					QuotaTypes.Cleanup();
					QuotaTypes.WriteAsXml(result);
					result.WriteEndElement();

					result.WriteStartElement("RoleTypes");
					RoleTypes.Cleanup();
					RoleTypes.WriteAsXml(result);
					result.WriteEndElement();
				}

				result.WriteEndElement();
				result.Close();

				return writer.ToString();
			}
		}
	}
}
