/*
 * WorkspaceOptions is a record over WorkspacesOptions_View holding a Guid, a complex-version key,
 * a schema key and two override strings. Workspace attaches one of these through its
 * WorkspaceOptions property. Each property is a plain get/set over a private field.
 */
using System;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for WorkspaceOptions.
	/// </summary>
	[TableName("WorkspacesOptions_View")]
	public class WorkspaceOptions : ImpersonatedDatabaseRecord
	{
		public WorkspaceOptions() : base()
		{			
		}

		public WorkspaceOptions(int id, DataAccessLayer.Connections.IConnection conn) : base(id, conn)
		{			
		}

		#region Schema		
		private Guid m_Guid;
		private int m_fkComplexVersion;
		private int m_fkSchema;
		private string m_InternalOverrides;
		private string m_UserOverridesOptions;

        /// <summary>
        /// ObjectName returns "WorkspacesOptions", which matches the stem of the primary key column
        /// rather than the class name.
        /// </summary>
        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "WorkspacesOptions";
            }
        }

		[PrimaryKey, TableColumn("pkWorkspacesOptions")]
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
        
		public int fkComplexVersion
		{
			get
			{
				return m_fkComplexVersion;
			}
			set
			{
				m_fkComplexVersion = value;
			}
		}
        
		/// <summary>
		/// fkSchema is marked TableNull(-1), and the two override strings below are marked
		/// TableNull with an empty string.
		/// </summary>
		[TableNull(-1)]
		public int fkSchema
		{
			get
			{
				return m_fkSchema;
			}
			set
			{
				m_fkSchema = value;
			}
		}
        
		[TableNull("")]
		public string InternalOverrides
		{
			get
			{
				return m_InternalOverrides;
			}
			set
			{
				m_InternalOverrides = value;
			}
		}
        
		[TableNull("")]
		public string UserOverridesOptions
		{
			get
			{
				return m_UserOverridesOptions;
			}
			set
			{
				m_UserOverridesOptions = value;
			}
		}

		/// <summary>
		/// Guid is a struct, so a new instance holds Guid.Empty until one is assigned.
		/// </summary>
		public Guid Guid
		{
			get
			{
				return m_Guid;
			}
			set
			{
				m_Guid = value;
			}
		}
	}
	#endregion
}
