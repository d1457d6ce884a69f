/*
 * QuotaType is a DatabaseRecord over QuotaTypes_View with an Id and two strings whose column names
 * differ from the property names. Unlike Quota, it derives from DatabaseRecord rather than
 * ImpersonatedDatabaseRecord and overrides no ObjectName.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Metadata;
using DataAccessLayer.Connections;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// QuotaType type info.
	/// </summary>
	[TableName("QuotaTypes_View")]
	public class QuotaType : DatabaseRecord
	{
		public QuotaType() : base()
		{			
		}

		public QuotaType(int id, IConnection conn) : base(id, conn)
		{			
		}

		#region Schema
		private string m_ShortName;
		private string m_LocalizedName;

		[TableColumn("pkQuotaType"), PrimaryKey]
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

		/// <summary>
		/// ShortName is read from and written to the Name column, and LocalizedName below uses the
		/// String column.
		/// </summary>
		[TableColumn("Name")]
		public string ShortName
		{
			get
			{
				return m_ShortName;
			}
			set
			{
				m_ShortName = value;
			}
		}

		[TableColumn("String")]
		public string LocalizedName
		{
			get
			{
				return m_LocalizedName;
			}
			set
			{
				m_LocalizedName = value;
			}
		}

		#endregion
	}
}
