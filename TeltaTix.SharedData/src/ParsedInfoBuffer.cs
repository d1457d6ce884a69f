/*
 * Holds a parsed message's version, identifiers, text and code as plain strings the XML serializer
 * can carry, and the Xml property writes them by hand into a small XML fragment.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TeltaTix.SharedData
{
	[Serializable()]
	public class ParsedInfoBuffer
	{
		private FullVersion m_Version;

		private string m_VersionString, m_MessageId, m_MessageIdMacros, m_MessageString, m_Code;

		public string VersionString
		{
			get{return m_VersionString;}
			set {m_VersionString = value;}
		}
		
		/// <summary>
		/// Excluded from XML and SOAP serialization, so only VersionString crosses the wire. The
		/// two are separate fields, and setting one never updates the other.
		/// </summary>
		[XmlIgnore]
		[SoapIgnore()]
		public FullVersion Version
		{
			get {return m_Version;}
			set {m_Version = value;}
		}

		public string MessageId
		{
			get {return m_MessageId;}
			set {m_MessageId = value;}
		}

		public string MessageIdMacros
		{
			get {return m_MessageIdMacros;}
			set {m_MessageIdMacros = value;}
		}

		public string MessageString
		{
			get {return m_MessageString;}
			set {m_MessageString = value;}
		}

		public string Code
		{
			get {return m_Code;}
			set {m_Code = value;}
		}

    /// <summary>
    /// Builds a ParsedInfoBuffer element with one child per string field, writing VersionString
    /// under the name Version. The property itself is excluded from serialization, so it is not
    /// sent as a field.
    /// </summary>
    [XmlIgnore]
    [SoapIgnore]
    public string Xml 
    {
      get 
      {
        using (StringWriter sw = new StringWriter()) 
        {
          XmlTextWriter tw = new XmlTextWriter(sw);
          tw.WriteStartElement("ParsedInfoBuffer");
          tw.WriteElementString("Version", m_VersionString);
          tw.WriteElementString("MessageId", m_MessageId);
          tw.WriteElementString("MessageIdMacros", m_MessageIdMacros);
          tw.WriteElementString("MessageString", m_MessageString);
          tw.WriteElementString("Code", m_Code);
          tw.WriteEndElement();

          return sw.ToString();
        }
      }
    }

	}
}
