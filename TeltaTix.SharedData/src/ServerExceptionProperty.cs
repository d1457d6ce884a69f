/*
 * ServerExceptionProperty is a serializable DatabaseRecord over the ExceptionInfo table, holding a
 * name and a field string keyed by pkExceptionInfo; it overrides no ObjectName.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Metadata;
using DataAccessLayer.Connections;

namespace  TeltaTix.SharedData
{
	/// <summary>
	/// ServerExceptionProperty
	/// </summary>
	[Serializable]
	[TableName("ExceptionInfo")]
	public class ServerExceptionProperty : DatabaseRecord
	{		
		private string m_Name;
		private string m_Field;

		public ServerExceptionProperty() : base()
		{			
		}
        
		public ServerExceptionProperty(int id, IConnection conn) : base(id, conn)
		{
		}

		/// <summary>
		/// Id reads and writes the inherited m_Id field.
		/// </summary>
		[PrimaryKey,TableColumn("pkExceptionInfo")]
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

		public string Field
		{
			get
			{
				return m_Field;
			}
			set
			{
				m_Field = value;
			}
		}
	}
}
