/*
 * Maps a row of Features_View to a named feature with an integer mask, owned by a workspace; the
 * class is marked Serializable. Mask and fkWorkspace both start at -1. ValidateObjectState throws
 * ArgumentException only while fkWorkspace is negative, so a Feature still holding the default
 * Mask of -1 passes validation.
 */
using System;
using DataAccessLayer.Common;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("Features_View")]
	[Serializable]
	public class Feature : ImpersonatedDatabaseRecord
	{
		private string		m_Name;
		private int			m_Mask = -1;
		private int			m_fkWorkspace = -1;

		public Feature() : base()
		{}
		public Feature(int id, IConnection conn) : base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName
		{
			get
			{
				return "Feature";
			}
		}

		protected override void ValidateObjectState()
		{
			if(m_fkWorkspace < 0)
				throw new ArgumentException("fkWorkspace");
		}

		[TableColumn("pkFeature"), PrimaryKey]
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

		public int Mask
		{
			get
			{
				return m_Mask;
			}
			set
			{
				m_Mask = value;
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

		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}
	}
}
