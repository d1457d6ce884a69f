/*
 * Turns INI text into an XmlDocument. Each parameter reported by IniParser becomes the path
 * "Section/Param" under one root element, and AddToXml finds or creates the elements along that
 * path and stores the value as the leaf's text. The static Convert wraps the text in a
 * StringReader, builds a private instance, subscribes its handler to the parser and runs the
 * parse. Elements therefore build up in one shared document across all the callbacks.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;

namespace Interfaces.ProtectionSchema
{
    internal class IniToXmlConvertor
    {
        TextReader m_Reader;
        XmlDocument m_Xml;
        static string RootName = "Root";

        public static XmlDocument Convert(string ini)
        {
            using (StringReader sr = new StringReader(ini))
            {
                IniToXmlConvertor convertor = new IniToXmlConvertor(sr);
                convertor.Convert();
                return convertor.m_Xml;
            }
        }

        private IniToXmlConvertor(TextReader tr)
        {
            m_Reader = tr;
            m_Xml = new XmlDocument();

            // The root element is added here so that AddToXml can start every path from
            // DocumentElement.
            m_Xml.AppendChild(m_Xml.CreateElement(RootName));
        }

        private void Convert()
        {
            IniParser parser = new IniParser();

            parser.NextParamHandler += new IniParser.NextParamEventHandler(NextIniParamHandler);
            parser.Parse(m_Reader);
        }

        void NextIniParamHandler(object sender, IniParser.NextParamEventArgs args)
        {
            AddToXml(args.SectionName + "/" + args.ParamName, args.ParamValue);
        }

        void AddToXml(string paramPath, string paramValue)
        {
            XmlNode node = m_Xml.DocumentElement;

            if (node == null)
                throw new ArgumentNullException();

            // Backslashes are treated as separators, so "A\B" and "A/B" reach the same element.
            paramPath = paramPath.Replace('\\', '/');
            string[] parts = paramPath.Split('/');

            for (int i = 0; i < parts.Length; i++)
            {
                string name = parts[i];// simple name

                XmlNode nextNode = null;
                int pos = name.IndexOf('[');
                try
                {
                    // A plain name is looked up as an XPath relative to the current node, and the
                    // first match is reused. A parameter met twice therefore overwrites the same
                    // element's text instead of adding a sibling.
                    if (pos == -1)
                        nextNode = node.SelectSingleNode(name);
                }
                catch (Exception ex)
                {
                    throw new ConvertorException(string.Format("Invalid name <{0}> from <{1}>", name, paramPath), ex);
                }

                // Indexed parts always arrive here with nextNode still null, because the lookup
                // above is skipped when a '[' is present.
                if (nextNode == null)
                {
                    if (pos != -1)
                    {
                        string indexStr = name.Substring(pos + 1);
                        string nameStr = name.Substring(0, pos);

                        pos = indexStr.IndexOf(']');
                        if (pos == -1)
                            throw new ArgumentException("Invalid character in name {0}", name);

                        indexStr = indexStr.Substring(0, pos);

                        // A non-numeric index makes this throw a FormatException.
                        int index = System.Convert.ToInt32(indexStr);

                        // The index is zero-based, while XPath positions start at 1. For "Item[1]"
                        // with no Item children, the loop creates Item[1] and Item[2] and
                        // continues with the second one. Existing siblings are reused instead of
                        // being duplicated.
                        for (int j = 0; j <= index; j++)
                        {
                            string nodeName = nameStr + "[" + (j + 1) + "]";
                            nextNode = node.SelectSingleNode(nodeName);
                            if (nextNode == null)
                            {
                                nextNode = m_Xml.CreateElement(nameStr);
                                if (nextNode == null)
                                    throw new ConvertorException(string.Format("Unable to add element <{0}> from <{1}>", name, paramPath));

                                node.AppendChild(nextNode);
                            }
                        }
                    }
                    else
                    {
                        nextNode = m_Xml.CreateElement(name);
                        if (nextNode == null)
                            throw new ConvertorException(string.Format("Unable to add element <{0}> from <{1}>", name, paramPath));

                        node.AppendChild(nextNode);
                    }
                }
                node = nextNode;

                if (node == null)
                    throw new ArgumentNullException();
            }

            if (node == null)
                throw new ConvertorException("Unable to convert <" + paramPath + ">");

            // Setting InnerText replaces any child elements this leaf already had with the value
            // text.
            node.InnerText = paramValue;
        }

        #region Convertor Exception

        public class ConvertorException : Exception
        {
            public ConvertorException(string message)
                : base(message)
            {

            }

            public ConvertorException(string message, Exception inner)
                : base(message, inner)
            {

            }
        }

        #endregion
    }
}
