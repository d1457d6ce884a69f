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
	///Represents a record of the GeoRegions_View view, which allows read-only access to the GeoRegions table
	///</summary>
	[TableName( "GeoRegions_View" )]
	public  class GeoRegion:DatabaseRecord{		
		//field for pkGeoRegion
		//field for Name

		private MappedGeoLocationCollection m_GeoLocations = new MappedGeoLocationCollection();

		private string m_Name;
		private string m_ShortName;
		/// <summary>
		/// The parameterless constructor leaves Name and ShortName null, while GeoLocations is
		/// already an empty collection.
		/// </summary>
		public GeoRegion(){}
		///<summary>
		///Initializes a new instance of GeoRegion and represents the View record with the specified Id
		///</summary>
		///<param name="id">The Id of the View record to represent</param>
		public GeoRegion( int id , IConnection conn):base( id, conn){}

		///<summary>
		///Number: Represents the value of a pkGeoRegion column
		///</summary>
		[TableColumn( "pkGeoRegion" )]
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
		///TEXT: Represents the value of a ShortName column
		///</summary>
		public string ShortName{
			get{
				return m_ShortName;
			}
			set{
				m_ShortName = value;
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
		/// <summary>
		/// Locations are linked through their fkGeoRegion column. The collection is created
		/// eagerly, so the getter is non-null unless null is assigned.
		/// </summary>
		[ForeignKey("fkGeoRegion", false)]
		public MappedGeoLocationCollection GeoLocations
		{
			get{return m_GeoLocations;}
			set
			{
				m_GeoLocations = value;
			}
		}
	}
}
