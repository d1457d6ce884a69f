/*
 * Describes one request row from Requests_View: the account, workspace and user IP (held as an
 * int), the server and request type keys, a geolocation key, a free-form Params string and a
 * creation time. RequestCollection is the typed list for these records and accepts no other object
 * type.
 */
using System;
using DataAccessLayer;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("Requests_View")]
	public class Request : ImpersonatedDatabaseRecord
	{
		/// <summary>
		/// A new request is stamped with the current UtcDateTime. The id-and-connection constructor
		/// leaves m_CreatedAt to the base constructor and the loaded data.
		/// </summary>
		public Request()
		{
			m_CreatedAt = UtcDateTime.Now;
		}
	
		public Request(int id, IConnection conn) : base (id, conn)
		{
			
		}
	
		[TableIgnore()]
		public override string ObjectName
		{
			get { return "Request";}
		}

		[TableColumn("pkRequest"), PrimaryKey()]
		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		private int m_UserIP;
		private int m_fkAccount;
		private string m_Params;
		private int m_fkServer;
		private int m_fkWorkspace;
		private int m_fkRequestType;
		private int m_fkGeoLocation;
    private UtcDateTime m_CreatedAt;

    public UtcDateTime CreatedAt
    {
      get { return m_CreatedAt; }
      set { m_CreatedAt = value; }
    }
    
		// FK
		public int fkRequestType
		{
			get { return m_fkRequestType; }
			set { m_fkRequestType = value; }
		}
		
		public int fkAccount
		{
			get { return m_fkAccount; }
			set { m_fkAccount = value; }
		}

		public int fkWorkspace
		{
			get { return m_fkWorkspace; }
			set { m_fkWorkspace = value; }
		}
		
		public int UserIP
		{
			get { return m_UserIP; }
			set { m_UserIP = value; }
		}

		public int fkGeoLocation
		{
			get { return m_fkGeoLocation; }
			set { m_fkGeoLocation = value; }
		}
		
		[TableNull("")]
		public string Params
		{
			get { return m_Params; }
			set { m_Params = value; }
		}
		
		public int fkServer
		{
			get { return m_fkServer; }
			set { m_fkServer = value; }
		}
	}


	public class RequestCollection : RecordCollection
	{
		private Type m_Type = typeof(Request);

		/// <summary>
		/// Locked to Request: setting the same type does nothing, and any other type throws
		/// NotImplementedException.
		/// </summary>
		public override Type ObjectType
		{
			get {	return m_Type; }
			set { 
				if (value != m_Type)
				{
					throw new System.NotImplementedException();
				}
			}
		}

		public int Add(Request rec)
		{
			return base.Add (rec);
		}

		public int Find(Request rec)
		{
			return base.Find (rec);
		}

		public void Remove(Request rec)
		{
			 base.Remove (rec);
		}

		/// <summary>
		/// The cast throws InvalidCastException if the stored item is not a Request.
		/// </summary>
		public Request  this[int index]
		{
			get {	return (Request )base.Get(index);	}
		}
	}
}
