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
	///Represents a record of the ActionTypes_View view, which allows read-only access to the ActionTypes table
	///</summary>
	[TableName( "ActionTypes_View" )]
	public  class ActionType:DatabaseRecord{		
		//field for pkActionType
		//field for Name
		//field for String

		private string m_ShortName;
		private string m_LocalizedName;
		/// <summary>
		/// The parameterless constructor is for filling fields directly. The id constructor loads
		/// through the given connection.
		/// </summary>
		public ActionType(){}
		///<summary>
		///Initializes a new instance of ActionType and represents the View record with the specified Id
		///</summary>
		///<param name="id">The Id of the View record to represent</param>
		public ActionType( int id , IConnection conn):base( id, conn){}
		///<summary>
		///Number: Represents the value of a pkActionType column
		///</summary>
		[TableColumn( "pkActionType" )]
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
		[TableColumn("Name")]
		public string ShortName{
			get{
				return m_ShortName;
			}
			set{
				m_ShortName = value;
			}
		}
		///<summary>
		///TEXT: Represents the value of a String column
		///</summary>
		[TableColumn("String")]
		public string LocalizedName{
			get{
				return m_LocalizedName;
			}
			set{
				m_LocalizedName = value;
			}
		}
	}
}
