namespace ProtectionStudio
{
	/// <summary>
	/// One problem found by IService.CheckForErrors: the resource text of Key, formatted with the
	/// parameters, its severity and the page that shows it.
	/// </summary>
	public class ErrorInformation
	{
		private string m_Key;
		private Severity m_Severity;
		private PageType m_Page;
		private string[] m_Parameters;

		public ErrorInformation(string key, Severity severity, PageType page)
			: this(key, severity, page, new string[0])
		{ }

		public ErrorInformation(string key, Severity severity, PageType page, string[] parameters)
		{
			m_Key = key;
			m_Severity = severity;
			m_Page = page;
			m_Parameters = parameters;
		}

		public Severity Severity { get { return m_Severity; } }
		public PageType Page { get { return m_Page; } }

		public string Text
		{
			get { return string.Format(ResManager.GetTextByDescription(m_Key), m_Parameters); }
		}
	}
}
