/*
 * Holds one workspace's details, permissions, roles, quotas, features and licensing data, and
 * exposes them through IWorkspaceDescriptor. ParseWorkspaceInfo copies the scalar details, formats
 * the version and expiration strings, rebuilds the permission and quota maps, and then derives the
 * current account's role ids. ParseModelInfo and ParseRestrictionsInfo only store what they are
 * given. The list and dictionary getters return the live collections, which each parse clears and
 * refills in place, so references that callers hold see the new content.
 */
#region Using directives

using System;
using System.Collections.Generic;
using TeltaTix.SharedData;
#endregion

namespace ProtectionStudio
{
	internal class WorkspaceDescriptor : IWorkspaceDescriptor
	{
		private string m_WorkspaceName = string.Empty;
		private string m_CompanyName = string.Empty;
		private string m_Description = string.Empty;
		private string m_ProtVersion = string.Empty;
		private string m_ExpirationDate = string.Empty;
		private List<int> m_RolesId = new List<int>();
		private string m_Host = string.Empty;
		/// <summary>
		/// Stays -1 until ParseWorkspaceInfo runs.
		/// </summary>
		private int m_WorkspaceId = -1;
		private string m_SchemaName = string.Empty;
		private Account m_Account = null;
		private RoleTypeCollection m_Roles = null;
		private FeatureCollection m_Features = null;
		private AssignmentCollection m_Assignments = null;
		private LicensingModelsCollection m_Models = null;
		private LicensingRestrictions m_Restrinctions = null;
		private Dictionary<int, Quota> m_Quotas = new Dictionary<int, Quota>();
		private List<string> m_Actions = new List<string>();
		private Dictionary<int, string> m_RolesById = new Dictionary<int, string>();
		private Dictionary<int, string> m_Permissions = new Dictionary<int, string>();

		#region IWorkspaceDescriptor Members

		public string WorkspaceName
		{
			get { return m_WorkspaceName; }
		}

		public string CompanyName
		{
			get { return m_CompanyName; }
		}

		public string Description
		{
			get { return m_Description; }
		}

		public string ProtVersion
		{
			get { return m_ProtVersion; }
		}

		public string ExpirationDate
		{
			get { return m_ExpirationDate; }
		}

		public string Host
		{
			get { return m_Host; }
			set { m_Host = value; }
		}

		public int WorkspaceId
		{
			get { return m_WorkspaceId; }
		}

		public string SchemaName
		{
			get { return m_SchemaName; }
		}

		public List<int> RolesId
		{
			get { return m_RolesId; }
		}

		public Dictionary<int, string> RolesById
		{
			get { return m_RolesById; }
		}
		
		public List<string> Actions
		{
			get { return m_Actions; }
		}
		
		public Account Account
		{
			get { return m_Account; }
			set { m_Account = value; }
		}

		public FeatureCollection Features
		{
			get { return m_Features; }
		}

		public LicensingModelsCollection Models
		{
			get { return m_Models; }
		}

		public LicensingRestrictions Restrictions
		{
			get { return m_Restrinctions; }
		}

		public AssignmentCollection Assignments
		{
			get { return m_Assignments; }
		}

		/// <summary>
		/// Returns the same dictionary as RolesById.
		/// </summary>
		public Dictionary<int, string> RoleIdToStringMap
		{
			get { return m_RolesById; }
		}

		public Dictionary<int, Quota> QuotaIdToQuotaMap
		{
			get { return m_Quotas; }
		}

		public Dictionary<int, string> Permissions
		{
			get { return m_Permissions; }
		}

		/// <summary>
		/// The mask is formatted as lowercase hex padded to four digits. For example, mask 42 gives
		/// "2a", then "002a", then "0x002a - " plus the name. Longer masks are not cut.
		/// </summary>
		public string GetFullFeatureName(int idx)
		{
			string str = Convert.ToString(m_Features[idx].Mask, 16);
			str = str.PadLeft(4, '0');
			str = str.Insert(0, "0x");
			str = str + " - " + m_Features[idx].Name;
			return str;	
		}

		/// <summary>
		/// Account must be set before this call, because ParseRoles reads m_Account.Id. m_Roles and
		/// m_Assignments are assigned first because ParseRoles runs last and uses both.
		/// </summary>
		public void ParseWorkspaceInfo(AssignedWorkspace aw, FullWorkspaceInfo wi)
		{
			m_Roles = wi.RoleTypes;
			m_Assignments = aw.Assignments;
			
			m_WorkspaceId = aw.Id;
			m_WorkspaceName = aw.Name;
			m_CompanyName = aw.CompanyName;
			m_Description = aw.Description;
			m_ProtVersion = string.Format("{0} ({1})", aw.ProductName, aw.BuilderVersion);
			m_SchemaName = aw.SchemaName;
			DateTime date = aw.ExpirationDate.ToDateTime();
			// The "d" short-date pattern of Controller.DefaultCulture is used, so the text does
			// not follow the thread culture.
			m_ExpirationDate = date.ToString("d", Controller.DefaultCulture);

			ParsePermissions(aw, wi);

			// Dictionary.Add throws ArgumentException if two quotas share an fkQuotaType.
			m_Quotas.Clear();
			foreach (Quota quota in aw.Quotas)
			{
				m_Quotas.Add(quota.fkQuotaType, quota);
			}

			m_Features = aw.Features;
			
			ParseRoles();	
		}

		private void ParsePermissions(AssignedWorkspace aw, FullWorkspaceInfo wi)
		{			
			Dictionary<int, string> permTypes = new Dictionary<int,string>();
			foreach (PermissionType pType in wi.PermissionTypes)
			{
				// A duplicate permission type Id throws ArgumentException.
				permTypes.Add(pType.Id, pType.LocalizedName);
			}

			m_Actions.Clear();
			m_Permissions.Clear();
			// Permissions of unknown type are skipped. m_Actions and m_Permissions are rebuilt
			// on each call.
			foreach (EffectivePermission ep in aw.EffectivePermissions)
			{
				if (permTypes.ContainsKey(ep.fkPermissionType))
				{
					// Actions gets one entry per effective permission, so a type granted twice
					// appears twice. Permissions keeps each type id only once.
					m_Actions.Add(permTypes[ep.fkPermissionType]);
					
					if (!m_Permissions.ContainsKey(ep.fkPermissionType))
						m_Permissions.Add(ep.fkPermissionType, permTypes[ep.fkPermissionType]);
				}
			}

			// The names are sorted with this StringComparer so that Actions lists them in that
			// comparer's order.
			m_Actions.Sort(new StringComparer());
		}

		public void ParseModelInfo(LicensingModelsCollection models)
		{
			m_Models = models;
		}

		public void ParseRestrictionsInfo(LicensingRestrictions restrictions)
		{
			m_Restrinctions = restrictions;
		}
		
		private void ParseRoles()
		{
			m_RolesById.Clear();
			m_RolesId.Clear();

			foreach(Assignment assign in m_Assignments)
			{
				// If Account has not been set, m_Account is null and this throws
				// NullReferenceException.
				if (assign.fkAccount == m_Account.Id)
				{
					m_RolesId.Add(assign.fkRoleType);
				}			
			}
			
			foreach (RoleType role in m_Roles)
			{
				// Every role type is mapped, not only those assigned to the account, and a
				// duplicate role Id throws ArgumentException.
				m_RolesById.Add(role.Id, role.LocalizedName);
			}
		}

		#endregion
	}
}
