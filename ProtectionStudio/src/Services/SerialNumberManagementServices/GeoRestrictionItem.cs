namespace ProtectionStudio.Services.SerialNumberManagementServices
{
	/// <summary>
	/// A location or region that a template may be restricted to, read from GeoRestrictions.xml.
	/// </summary>
	internal class GeoRestrictionItem
	{
		private int m_Id;
		private string m_FullName;
		private string m_ShortName;

		public GeoRestrictionItem(int id, string fullName, string shortName)
		{
			m_Id = id;
			m_FullName = fullName;
			m_ShortName = shortName;
		}

		public int Id
		{
			get { return m_Id; }
		}

		public string FullName
		{
			get { return m_FullName; }
		}

		public string ShortName
		{
			get { return m_ShortName; }
		}
	}
}
