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
	///Represents a record of the Protections_View view, which allows read-only access to the Protections table
	///</summary>
	[TableName( "Protections_View" )]
	public  class Protection:RequestBasedRecordWithComments{		

		/// <summary>
		/// All other columns, including comments, come from RequestBasedRecordWithComments. This
		/// class adds only the key and the object name.
		/// </summary>
		public Protection(){}
		///<summary>
		///Initializes a new instance of Protection and represents the View record with the specified Id
		///</summary>
		///<param name="id">The Id of the View record to represent</param>
		public Protection( int id, IConnection conn):base( id, conn){}



		///<summary>
		///Returns the database View name that is used to access the database 
		///</summary>
		[TableIgnore]
		public override string ObjectName{
			// Reports "Protection" rather than the view name in TableName.
			get{
				return "Protection";
			}
		}
		/// <summary>
		/// Represents value of column pkProtection in a database table Protections
		/// </summary>
		[TableColumn( "pkProtection" )]
		[PrimaryKey]
		public int Id{
			get{
				return m_Id;
			}
			set{
				m_Id = value;
			}
		}
	}
}
