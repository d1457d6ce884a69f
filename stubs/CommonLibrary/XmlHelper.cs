// Stand-in for the maker's CommonLibrary XML helper (not in the first commit), with the members
// the schema library (002) calls.
using System.Xml;

namespace CommonLibrary
{
	public static class XmlHelper
	{
		/// <summary>Puts the XML declaration before a fragment that has none.</summary>
		public static string DecorateXml(string xml)
		{
			return xml.StartsWith("<?xml") ? xml : "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml;
		}

		/// <summary>
		/// Sets the text of the element at a '/'-separated path from the document element's parent
		/// ("Settings/A/B"), making the elements that are missing.
		/// </summary>
		public static void SetInnerText(XmlDocument doc, string path, string value)
		{
			XmlNode node = doc;
			foreach (string name in path.Split('/'))
			{
				XmlNode child = node.SelectSingleNode(name);
				if (child == null)
					child = node.AppendChild(doc.CreateElement(name));
				node = child;
			}
			node.InnerText = value;
		}
	}
}
