/*
 * Maps one row of AssignedModels_View to an object that links a licensing model to a workspace and
 * can carry free-text comments. Both foreign keys start at -1, and ValidateObjectState rejects the
 * record until each has been set to zero or more.
 */
using System;
using DataAccessLayer.Common;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("AssignedModels_View")]
	public class AssignedModel : ImpersonatedDatabaseRecord
	{
		private string	m_Comments;

		private int		m_fkWorkspace = -1;

		private int		m_fkLicensingModel = -1;

		public AssignedModel()
			: base()
		{}

		public AssignedModel(int id, IConnection conn)
			: base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName
		{
			get
			{
				return "AssignedModel";
			}
		}

		protected override void ValidateObjectState()
		{
			// Checks the licensing model key before the workspace key, so when both are unset the
			// exception names fkLicensingModel.
			if(m_fkLicensingModel < 0)
				throw new ArgumentException("fkLicensingModel");

			if(m_fkWorkspace < 0)
				throw new ArgumentException("fkWorkspace");
		}

		[TableColumn("pkAssignedModel"), PrimaryKey]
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

		[TableNull]
		public string Comments
		{
			get
			{
				return m_Comments;
			}
			set
			{
				m_Comments = value;
			}
		}
	}
}
