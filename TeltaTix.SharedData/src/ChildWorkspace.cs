namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Objects;
	using DataAccessLayer.Metadata;
	using DataAccessLayer.DataProviders;
	using DataAccessLayer.DataProviders.Containers;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Data;
    using System.Xml.Serialization;

	///<summary> 
	///Represents a record of the Workspaces_View view, which allows read-only access to the Workspaces table
	///</summary>
	[TableName( "Workspaces_View" )]
	public  class ChildWorkspace:ImpersonatedDatabaseRecord{		
		//field for pkWorkspace
		//field for Name

		private string m_Name;
		/// <summary>
		/// The parameterless constructor is for loading or filling fields before saving. The id
		/// constructor binds the record to an existing row through the connection.
		/// </summary>
		public ChildWorkspace(){}
		///<summary>
		///Initializes a new instance of ChildWorkspace and represents the View record with the specified Id
		///</summary>
		///<param name="id">The Id of the View record to represent</param>
		public ChildWorkspace( int id , IConnection conn):base( id, conn){}
		///<summary>
		///Returns the database View name that is used to access the database 
		///</summary>
		[TableIgnore]
		public override string ObjectName{
			// Reports "Workspace" rather than the view name in TableName, so code keyed on
			// ObjectName sees the table-level name.
			get{
				return "Workspace";
			}
		}
		///<summary>
		///Number: Represents the value of a pkWorkspace column
		///</summary>
		[TableColumn( "pkWorkspace" )]
		[PrimaryKey]
		public int Id{
			get{
				return m_Id;
			}
			set{
				m_Id = value;
			}
		}
		///<summary>
		///TEXT: Represents the value of a Name column
		///</summary>
		public string Name{
			get{
				return m_Name;
			}
			set{
				m_Name = value;
			}
		}
		
	}
}
