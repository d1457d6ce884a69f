using System;
using System.Globalization;
using System.Xml;

namespace Interfaces.ProtectionSchema
{
	// simple static localization class
	public static class Localizer
	{
		public static ILocalizerImpl DefaultLocalizer
		{
			private get
			{
				// Reading the localizer throws until it is assigned, which happens in
				// DefaultLocalizerImpl's static constructor.
				if (m_DefaultLocalizer == null)
					throw new ApplicationException ("Localizer component not initialized");
				return m_DefaultLocalizer;
			}
			set
			{
				m_DefaultLocalizer = value;
			}
		}

		private static ILocalizerImpl m_DefaultLocalizer;

		internal static string LoadText (XmlNode node, string name)
		{
			return DefaultLocalizer.LoadText (node, name);
		}

		internal static string LoadText (XmlNode node)
		{
			return DefaultLocalizer.LoadText (node);
		}

		internal static string GetString (string tag)
		{
			return DefaultLocalizer.GetString (tag);
		}
	}

	// a base Localizer implementation
	public static class DefaultLocalizerImpl
	{
		// value for missing texts
		private const string TODO = "<TODO>";

		private static CultureInfo m_DefaultLanguage;
		private static CultureInfo m_CurrentLanguage;

		public static CultureInfo CurrentLanguage
		{
			get
			{
				return m_CurrentLanguage;
			}
			set
			{
				// Rebuilt from the LCID, so a null value throws NullReferenceException here.
				m_CurrentLanguage = new CultureInfo (value.LCID);
			}
		}

		class LocalizerImpl : ILocalizerImpl
		{
			public string LoadText (XmlNode node, string name)
			{
				return DefaultLocalizerImpl.LoadText (node, name);
			}

			public string LoadText (XmlNode node)
			{
				return DefaultLocalizerImpl.LoadText (node);
			}

			public string GetString (string tag)
			{
				return DefaultLocalizerImpl.GetString (tag);
			}
		}

		// the constructor sets the default languages to
		// the American Code
		static DefaultLocalizerImpl()
		{
			m_DefaultLanguage = new CultureInfo (1033);
			// CurrentLanguage starts as the default language until a caller assigns one.
			m_CurrentLanguage = m_DefaultLanguage;

			// install a localizer instance
			Localizer.DefaultLocalizer = new LocalizerImpl ();
		}

		// look up the child caption
		private static string LoadText(XmlNode parent, string name)
		{
			// search this node
			XmlNode node = parent.SelectSingleNode(name);

			// return "not specified"
			if (node == null)
				return TODO;

			return LoadText(node);
		}

		private static string LoadText(XmlNode text)
		{
			// look for the appropriate one
			XmlNode ret = text.SelectSingleNode("l" + m_CurrentLanguage.LCID);

			// use the default language if the specific node does
			// not exist
			if (ret == null && m_DefaultLanguage != m_CurrentLanguage)
				ret = text.SelectSingleNode("l" + m_DefaultLanguage.LCID);

			if (ret == null)
				return TODO;

			return ret.InnerText;
		}

		private static string GetString(string s)
		{
			// Every tag yields the same placeholder text.
			return "'Not specified'";
		}
	}
}
