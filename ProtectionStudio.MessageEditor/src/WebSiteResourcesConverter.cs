/*
 * Converts between INI-style language resource files and one XML message document. Import reads
 * resources.rus, .eng, .chi and .jap from a directory with StringBlock.ExtractStringBlocks, merges
 * their entries through Rearrange into one section, string and language table, and WriteXml writes
 * that table with a fixed list of four languages. Export walks such an XML document the other way,
 * opening one ResourceFile per language element and writing each section header and translation
 * back as INI lines. In XML, spaces in section names become underscores and string names gain a
 * "msg" prefix; Export turns underscores back into spaces and drops the first three characters of
 * each string name.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using System.Text;

namespace ProtectionStudio.MessageEditor
{
    /// <summary>
    /// Description of WebSiteResourcesConverter.
    /// </summary>
    public class WebSiteResourcesConverter
    {
        /// <summary>
        /// One key and value read from a resource file, with the section it appeared under.
        /// </summary>
        private class StringBlock
        {
            private string m_SectionName = string.Empty;
            private string m_StringName = string.Empty;
            private string m_StringValue = string.Empty;
            
            public StringBlock (string sectionName, string stringName, string stringValue)
            {
                m_SectionName = sectionName;
                m_StringName  = stringName;
                m_StringValue = stringValue;
            }
            
            /// <summary>
            /// Parses one INI-style file into StringBlock entries in file order: blank lines and
            /// lines starting with ';' are skipped, bracketed lines set the current section, and
            /// every other line must be name = "value".
            /// </summary>
            public static ArrayList ExtractStringBlocks (string filename)
            {
                const char COMMENT_SYMBOL = ';';
                
                ArrayList stringArray = new ArrayList ();
                
                string   curSection= string.Empty;
                string   strIn     = string.Empty;
                // Starts at -1 so the first line read is counted as 0; the error message reports
                // this zero-based index.
                int      lineIndex = -1;
                using (StreamReader reader = File.OpenText(filename))
                {
                  while (null != (strIn = reader.ReadLine()))
                  {
                    ++lineIndex;
                    // Only the listed whitespace characters are trimmed, so a line that is
                    // indented and then starts with ';' is still treated as a comment.
                    strIn = strIn.Trim(new char[]{' ', '\n', '\r', '\t'});
                    if (strIn.Length == 0 || strIn[0] == COMMENT_SYMBOL)
                      continue;
                      
                    //look for section
                    if (strIn[0] == '[')
                      curSection = strIn.Trim (new char[]{'[', ']'});
                    else
                    {
                      //Extract string definition
                      int len = strIn.IndexOf ('=');
                      // A key is accepted only when '=' is present, at least one character follows
                      // it, and a section header was seen earlier; a key before any section, a
                      // line without '=' or a line ending in '=' stops the whole import with an
                      // exception.
                      if (len != -1 && strIn.Length > len + 1 && curSection.Length != 0)
                      {
                        string strName = strIn.Substring (0, len);
                        strName = strName.Trim (new char[] {' ', '\n', '\r', '\t'});
                        
                        string strValue = strIn.Substring (len + 1, strIn.Length - (len+1));
                        // For Title = "Hello", the raw value is the text after '=' including the
                        // leading space, and TrimQuotes returns Hello.
                        strValue = TrimQuotes (strValue);

                        stringArray.Add (new StringBlock (curSection, strName, strValue));
                      }
                      else
                      {
                        string errorString = string.Format ("Unknown expression in file '{0}' at line №{1}: '{2}'", 
                                                            filename, lineIndex, strIn);
                        throw new ApplicationException (errorString);
                      }
                    }
                  }
                }
                
                return stringArray;
            }
            
            public string SectionName
            {
            	get {
            		return m_SectionName;
            	}
            }
            
            public string StringName
            {
            	get {
            		return m_StringName;
            	}
            }
            
            public string StringValue
            {
            	get {
            		return m_StringValue;
            	}
            }
            
            /// <summary>
            /// Returns the text between the first and the last double quote, so inner quotes are
            /// kept: "say "hi"" gives say "hi". The value must contain at least two quotes,
            /// otherwise the computed length is negative and Substring throws.
            /// </summary>
            private static string TrimQuotes (string value)
            {
               int pos1 = value.IndexOf ('"') + 1;
               int pos2 = value.LastIndexOf ('"');

               return value.Substring (pos1, pos2 - pos1);
            }
        }
        
        /// <summary>
        /// Language metadata that WriteXml writes as the Id, EnglishName, Name and CharSet children
        /// of each language element.
        /// </summary>
        private class LanguageDescriptor
        {
            private int m_Charset = 0;
            private string m_Name = string.Empty;
            private string m_EnglishName = string.Empty;
            private string m_Id = string.Empty;
            
            public LanguageDescriptor (string name, string englishName, string id, int charset)
            {
                m_Name        = name;
                m_EnglishName = englishName;
                m_Id          = id;
                m_Charset     = charset;
            }
            
            public string Name
            {
            	get {
            		return m_Name;
            	}
            }
            
            public string EnglishName
            {
            	get {
            		return m_EnglishName;
            	}
            }
            
            public string Id
            {
            	get {
            		return m_Id;
            	}
            }
            
            public int Charset
            {
            	get {
            		return m_Charset;
            	}
            }
        }
        
        /// <summary>
        /// Each key in languageHash becomes an XML element name, and Rearrange stores translations
        /// under the same keys, which is how WriteXml matches a translation to its language.
        /// </summary>
        public static void Import (string directoryName)
        {
            //We know it
            Hashtable languageHash = new Hashtable ();
            languageHash.Add ("L_English", new LanguageDescriptor ("English (United States)", "English (United States)", "0x409", 1));
            languageHash.Add ("L_Russian", new LanguageDescriptor ("Russian", "Russian", "0x419", 1));
            languageHash.Add ("L_Japan",   new LanguageDescriptor ("Japan", "Japan", "0x411", 1));
            languageHash.Add ("L_Chinese", new LanguageDescriptor ("Chinese", "Chinese", "0x004", 1));
            
            // All four files must exist in the directory; the path is built with a backslash
            // separator.
            ArrayList rusStringArray = StringBlock.ExtractStringBlocks (directoryName + "\\resources.rus");
            ArrayList engStringArray = StringBlock.ExtractStringBlocks (directoryName + "\\resources.eng");
            ArrayList chiStringArray = StringBlock.ExtractStringBlocks (directoryName + "\\resources.chi");
            ArrayList japStringArray = StringBlock.ExtractStringBlocks (directoryName + "\\resources.jap");

            //Rearrange blocks
            Hashtable sectionHash = new Hashtable ();
            
            // Files are merged one at a time into the shared table; a key repeated inside one file
            // throws, while the same key in different files becomes translations of one message.
            Rearrange (ref sectionHash, rusStringArray, "L_Russian");
            Rearrange (ref sectionHash, engStringArray, "L_English");
            Rearrange (ref sectionHash, chiStringArray, "L_Chinese");
            Rearrange (ref sectionHash, japStringArray, "L_Japan");

            // Writes resources.xml, not a file inside directoryName.
            WriteXml (sectionHash, languageHash);
        }
        
        /// <summary>
        /// Expects the layout produced by WriteXml: Messages/Languages holding one element per
        /// language and Messages/Messages holding section elements whose children are message
        /// elements with one child per language.
        /// </summary>
        public static void Export (XmlDocument doc, string outputDirectoryName)
        {
            Hashtable outputs = new Hashtable ();
            foreach (XmlNode child in doc.SelectSingleNode ("Messages/Languages").ChildNodes)
            {
                string fileName = "resources.";
                // The output extension comes from the language element name after its
                // two-character prefix: L_English gives eng and L_Japan gives jap, while a
                // four-character name such as L_Fr gives fr.
                if (child.Name.Length < 5)
                  fileName += child.Name.Substring (2, 2).ToLower ();
                else
                  fileName += child.Name.Substring (2, 3).ToLower ();
                  
                // Keyed by language element name so translations can find their file below; each
                // StreamWriter stays open until the final loop.
                outputs[child.Name] = new ResourceFile (outputDirectoryName + "\\" + fileName);
            }
            
            foreach (XmlNode resSection in doc.SelectSingleNode ("Messages/Messages").ChildNodes)
            {
                // Whitespace between elements shows up as #text nodes, which get no section
                // header; every real section header is written to every language file, even one
                // with no strings for that language.
                foreach (ResourceFile resFile in outputs.Values)
                  if (resSection.Name != "#text")
                    resFile.WriteSection (resSection.Name);
                    
                foreach (XmlNode id in resSection.ChildNodes)
                {
                    foreach (XmlNode translation in id.ChildNodes)
                    {
                        if (outputs.ContainsKey (translation.Name))
                        {
                            ResourceFile resFile = (ResourceFile)outputs[translation.Name];
                            resFile.WriteString (id.Name, translation.InnerText);
                        }
                    }
                }
            }
            
            // Closing flushes each writer; an exception earlier in Export leaves the files open.
            foreach (ResourceFile resFile in outputs.Values)
              resFile.Close ();
        }
        
        /// <summary>
        /// Builds a three-level table, section name to string name to language key to value,
        /// reusing inner tables that already exist; it changes and returns the same table it is
        /// given.
        /// </summary>
        private static Hashtable Rearrange (ref Hashtable sections, ArrayList blockArray, string languageIdName)
        {
            foreach (StringBlock block in blockArray)
            {
                Hashtable strings = null;
                if (sections.ContainsKey (block.SectionName))
                  strings = (Hashtable)sections[block.SectionName];
                else
                {
                  strings = new Hashtable ();
                  sections[block.SectionName] = strings;
                }
                
                Hashtable langs = null;
                if (strings.ContainsKey (block.StringName))
                  langs = (Hashtable)strings[block.StringName];
                else
                {
                  langs = new Hashtable ();
                  strings[block.StringName] = langs;
                }
                
                // A second value for the same section, string and language is rejected, so each
                // message holds at most one translation per language.
                if (langs.ContainsKey (languageIdName))
                {
                  string message = "Duplicated string found: (lang={3}) [{0}]{1}={2}";
                  throw new ApplicationException (string.Format (message, block.SectionName, block.StringName, block.StringValue, languageIdName));
                }
                
                langs[languageIdName] = block.StringValue;
            }
            
            return sections;
        }
        
        /// <summary>
        /// Writes one INI-style resource file line by line.
        /// </summary>
        private class ResourceFile
        {
            private StreamWriter m_StreamWriter = null;
            
            public ResourceFile (string filename)
            {
                m_StreamWriter = new StreamWriter (filename);
            }
            
            public void WriteSection (string sectionName)
            {
                // Each section starts with a blank line, and underscores turn back into spaces,
                // which also changes any underscore the original section name contained.
                m_StreamWriter.WriteLine (Environment.NewLine + string.Format ("[{0}]", sectionName.Replace ('_', ' ')));
            }
            
            public void WriteString (string stringName, string stringValue)
            {
                // Removes the three-character "msg" prefix that WriteXml added. Values are not
                // escaped, but TrimQuotes reads up to the last quote, so inner quotes survive a
                // round trip.
                m_StreamWriter.WriteLine (string.Format ("{0} = \"{1}\"", stringName.Remove (0, 3), stringValue));
            }
            
            public void Close ()
            {
                m_StreamWriter.Close ();
            }
        }
		
        /// <summary>
        /// Writes the Languages list first, then one element per section with one msg element per
        /// string, each carrying a generated Id and a child for every language in the languages
        /// table.
        /// </summary>
        private static void WriteXml (Hashtable sections, Hashtable languages)
        {
            XmlTextWriter xmlWriter = new XmlTextWriter ("resources.xml", Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartElement ("Messages");
            
            xmlWriter.WriteStartElement ("Languages");
              foreach (string langTopName in languages.Keys)
              {
                LanguageDescriptor ld = (LanguageDescriptor)languages[langTopName];
                xmlWriter.WriteStartElement (langTopName);

                xmlWriter.WriteStartElement ("Id");
                xmlWriter.WriteString (ld.Id);
                xmlWriter.WriteEndElement ();

                xmlWriter.WriteStartElement ("EnglishName");
                xmlWriter.WriteString (ld.EnglishName);
                xmlWriter.WriteEndElement ();

                xmlWriter.WriteStartElement ("Name");
                xmlWriter.WriteString (ld.Name);
                xmlWriter.WriteEndElement ();
                
                xmlWriter.WriteStartElement ("CharSet");
                xmlWriter.WriteString (ld.Charset.ToString ());
                xmlWriter.WriteEndElement ();
                
                xmlWriter.WriteEndElement ();
              }
            xmlWriter.WriteEndElement ();
            
            // The counter runs across all sections, so Ids are unique in the document and follow
            // Hashtable enumeration order: the first message written gets 0x0 and the eleventh
            // gets 0xA.
            int idCounter = 0x00;
            xmlWriter.WriteStartElement ("Messages");
            foreach (string secName in sections.Keys)
            {
              Hashtable idsHash = (Hashtable)sections[secName];

                // Element names cannot contain spaces, so a section such as Main Menu is written
                // as Main_Menu.
                xmlWriter.WriteStartElement (secName.Replace (' ', '_'));
                
                foreach (string idName in idsHash.Keys)
                {
                  // The prefix is added because the string name becomes an element name;
                  // ResourceFile.WriteString removes it again.
                  xmlWriter.WriteStartElement ("msg" + idName);
                  
                  xmlWriter.WriteStartElement ("Id");
                  xmlWriter.WriteString (string.Format ("0x{0:X}", idCounter++));
                  xmlWriter.WriteEndElement ();

                  Hashtable langsHash = (Hashtable)idsHash[idName];
                  foreach (string langName in languages.Keys)
                  {
                    if (!langsHash.ContainsKey (langName))
                    {
                      xmlWriter.WriteStartElement (langName);
                      xmlWriter.WriteAttributeString ("todo", "1");
                      xmlWriter.WriteEndElement ();
                    }
                    else
                    {
                      xmlWriter.WriteStartElement (langName);
                      xmlWriter.WriteString (langsHash[langName] as string);
                      xmlWriter.WriteEndElement ();
                    }
                  }
                  
                  xmlWriter.WriteEndElement ();
                }

                xmlWriter.WriteEndElement ();

            }
            
            xmlWriter.WriteEndElement ();
            
            xmlWriter.WriteEndElement ();
            
            xmlWriter.Close ();
        }
    }
}
