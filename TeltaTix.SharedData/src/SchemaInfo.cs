/*
 * SchemaInfo is a record over Schemas_View carrying a schema name, a parent-schema key, a
 * description and the schema body as raw bytes. Besides the empty and id-plus-connection
 * constructors, it can be built from a name and a text body.
 */
using DataAccessLayer.Objects;
using DataAccessLayer.Metadata;
using DataAccessLayer.Connections;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// SchemaInfo
	/// </summary>
	[TableName("Schemas_View")]
	public class SchemaInfo : ImpersonatedDatabaseRecord
	{		
		private string m_Name;
		private byte[] m_Body;
		private string m_Description;
		private int m_fkParentSchema;

        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "SchemaInfo";
            }
        }

		public SchemaInfo() : base()
		{			
		}
        
		public SchemaInfo(int id, IConnection conn) : base(id, conn)
		{
		}

		/// <summary>
		/// The body string is stored as UTF-8 bytes, so non-ASCII characters take more than one
		/// byte each; a null body makes GetBytes throw ArgumentNullException.
		/// </summary>
		public SchemaInfo(string name, string body) : base()
		{
			m_Name = name;
			m_Body = System.Text.Encoding.UTF8.GetBytes(body);
		}

		[TableColumn("pkSchema"), PrimaryKey]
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

		public int fkParentSchema
		{
			get
			{
				return m_fkParentSchema;
			}
			set
			{
				m_fkParentSchema = value;
			}
		}

		public byte[] Body
		{
			get
			{
				return m_Body;
			}
			set
			{
				m_Body = value;
			}
		}

		/// <summary>
		/// Description carries TableNull with no argument, unlike the string properties elsewhere
		/// that pass an empty string.
		/// </summary>
		[TableNull]
		public string Description
		{
			get
			{
				return m_Description;
			}
			set
			{
				m_Description = value;
			}
		}
	}
}
