namespace TeltaTix.SharedData {
	using DataAccessLayer;
	using DataAccessLayer.Objects;
	using DataAccessLayer.Metadata;
	using DataAccessLayer.DataProviders;
	using DataAccessLayer.DataProviders.Containers;
	using DataAccessLayer.Connections;
	using DataAccessLayer.ConnectionProviders;
	using DataAccessLayer.Data;
	using System;
    using System.Xml.Serialization;

	///<summary> 
	///Represents a record of the Events_View view, which allows read-only access to the Events table
	///</summary>
	[TableName( "Events_View" )]
	[Serializable]
	public  class ServerEvent:DatabaseRecord{		
		/// <summary>
		/// The IP address is kept as an int. A NULL column is read as 0.
		/// </summary>
		private int m_IpAddress;
		//field for fkAccount
		private int m_fkAccount;
		//field for fkWorkspace
		private int m_fkWorkspace;
		//field for Message

		private string m_Message;
		//field for fkEventType
		private ServerEventType m_EventType;

		//field for Time
		private UtcDateTime m_CreationTime;
		/// <summary>
		/// The parameterless constructor builds an event in memory. The id constructor loads one
		/// event through the given connection.
		/// </summary>
		public ServerEvent(){}
		///<summary>
		///Initializes a new instance of Event and represents the View record with the specified Id
		///</summary>
		///<param name="id">The Id of the View record to represent</param>
		public ServerEvent(int id , IConnection conn):base(id, conn){}
		///<summary>
		///Number: Represents the value of a pkEvent column
		///</summary>
		[PrimaryKey]
		[TableColumn( "pkEvent" )]
		public int Id{
			get{
				return m_Id;
			}
			set{
				m_Id = value;
			}
		}

		/// <summary>
		/// Maps the fkEventType column onto the ServerEventType value directly.
		/// </summary>
		[TableColumn( "fkEventType" )]
		public ServerEventType EventType{
			get{
				return m_EventType;
			}
			set{
				m_EventType = value;
			}
		}

		///<summary>
		///TEXT: Represents the value of a Message column
		///</summary>
		public string Message{
			get{
				return m_Message;
			}
			set{
				m_Message = value;
			}
		}

		/// <summary>
		/// Mapped by property name to the CreationTime column.
		/// </summary>
		public UtcDateTime CreationTime{
			get{
				return m_CreationTime;
			}
			set{
				m_CreationTime = value;
			}
		}
		///<summary>
		///Number: Represents the value of a fkAccount column
		///</summary>
		[TableNull( 0 )]
		public int fkAccount{
			get{
				return m_fkAccount;
			}
			set{
				m_fkAccount = value;
			}
		}
		///<summary>
		///Number: Represents the value of a fkWorkspace column
		///</summary>
		[TableNull( 0 )]
		public int fkWorkspace{
			get{
				return m_fkWorkspace;
			}
			set{
				m_fkWorkspace = value;
			}

		}
		[TableNull( 0 )]
		public int IpAddress{
			get{
				return m_IpAddress;
			}
			set{
				m_IpAddress = value;
			}
		}
	}
}
