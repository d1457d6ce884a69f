using DataAccessLayer.Metadata;

namespace ProtectionStudio.MessageEditor.DbStrings
{
	/// <summary>
	/// A translated string with the name of its string and the description of its language, read
	/// from the TranslatedStringsFull view.
	/// </summary>
	[TableName("TranslatedStringsFull")]
	public class TranslatedStringFull : TranslatedStringShort
	{
		string m_Name = string.Empty;
		string m_Description = string.Empty;

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}
	}
}
