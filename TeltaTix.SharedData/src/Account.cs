/*
 * Account holds one account's data for the DataAccessLayer record base class: login, password,
 * user and company names, e-mail, a published flag, and integer keys for account type, account
 * state and geo location. The class-level TableName attribute names Accounts_View. Each property
 * is a plain get/set over a private field, so the base class reads and writes the data only
 * through these properties. The Subscription collection is attached through a ForeignKey attribute
 * naming fkAccount.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Metadata;
using DataAccessLayer.Connections;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// User Information.	
	/// </summary>
	[Serializable]
	[TableName("Accounts_View")]
	public class Account : ImpersonatedDatabaseRecord
	{				
		private int m_fkAccountType;
		private string m_Login;
		private string m_Password;
		private string m_UserName;
		private int m_fkAccountStateType;
		private string m_CompanyName;
		private string m_EMail;
		private int m_fkGeoLocation;
		private bool m_Published;
		/// <summary>
		/// Starts as an empty collection, so Subscription is non-null on a new Account unless a
		/// caller assigns null.
		/// </summary>
		private SubscriptionCollection m_Subscription = new SubscriptionCollection();

		public Account() : base()
		{			
		}

		/// <summary>
		/// Passes the id and connection straight to the base constructor; this class adds no
		/// loading logic of its own.
		/// </summary>
		public Account(int id, IConnection conn) : base(id, conn)
		{
		}

		#region Schema

		/// <summary>
		/// Id reads and writes m_Id, a field inherited from the base record, rather than a field
		/// declared here.
		/// </summary>
		[TableColumn("pkAccount"), PrimaryKey]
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

		[ForeignKey("fkAccount", false)]
		public SubscriptionCollection Subscription
		{
			get
			{
				return m_Subscription;
			}
			set
			{
				m_Subscription = value;
			}
		}

		public int fkAccountType
		{
			get
			{
				return m_fkAccountType;
			}
			set
			{
				m_fkAccountType = value;
			}
		}

		public string Login
		{
			get
			{
				return m_Login;
			}
			set
			{
				m_Login = value;
			}
		}

		[TableNull("")]
		public string Password
		{
			get
			{
				return m_Password;
			}
			set
			{
				m_Password = value;
			}
		}

		public string UserName
		{
			get
			{
				return m_UserName;
			}
			set
			{
				m_UserName = value;
			}
		}

		public bool Published
		{
			get
			{
				return m_Published;
			}
			set
			{
				m_Published = value;
			}
		}

		public int fkAccountStateType
		{
			get
			{
				return m_fkAccountStateType;
			}
			set
			{
				m_fkAccountStateType = value;
			}
		}

		public string CompanyName
		{
			get
			{
				return m_CompanyName;
			}
			set
			{
				m_CompanyName = value;
			}
		}

		[TableNull("")]
		public string EMail
		{
			get
			{
				return m_EMail;
			}
			set
			{
				m_EMail = value;
			}
		}

		public int fkGeoLocation
		{
			get
			{
				return m_fkGeoLocation;
			}
			set
			{
				m_fkGeoLocation = value;
			}
		}

        /// <summary>
        /// ObjectName always returns the literal "Account", which differs from the view name given
        /// in TableName.
        /// </summary>
        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "Account";
            }
        }

		#endregion
	}
}
