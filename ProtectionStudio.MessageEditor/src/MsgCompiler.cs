using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace ProtectionStudio.MessageEditor
{
    /// <summary>
    /// Compiles a message document into a message file. Only languages marked for build (Valid)
    /// are written, in document order. The file holds the language count, then for each language
    /// its Id (LCID, 16 bits), its CharSet (16 bits), the byte size of its table and the table
    /// itself: a Win32 message table (MESSAGE_RESOURCE_DATA) with Unicode entries. All numbers are
    /// little-endian. Every message of every group goes in, keyed by its Id.
    /// </summary>
    public class MsgCompiler
    {
        public void CompileMessages(XmlDocument doc, string fileName)
        {
            List<XmlNode> languages = new List<XmlNode>();
            foreach (XmlNode node in doc.SelectNodes("Messages/Languages/*"))
                if (node.SelectSingleNode("Valid") != null && System.Convert.ToBoolean(node.SelectSingleNode("Valid").InnerText))
                    languages.Add(node);
            XmlNodeList messages = doc.SelectNodes("Messages/Messages//*[starts-with(name(),'msg')]");

            using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
            {
                writer.Write(languages.Count);
                foreach (XmlNode language in languages)
                {
                    SortedList<uint, string> texts = new SortedList<uint, string>();
                    foreach (XmlNode message in messages)
                    {
                        XmlNode text = message.SelectSingleNode(language.Name);
                        texts.Add(System.Convert.ToUInt32(message.SelectSingleNode("Id").InnerText.Substring(2), 16),
                                  text == null ? string.Empty : Message.PrepareForLoad(text.InnerText).Replace("\n", "\r\n"));
                    }
                    byte[] table = CompileTable(texts);
                    writer.Write((ushort)System.Convert.ToInt32(language.SelectSingleNode("Id").InnerText.Substring(2), 16));
                    writer.Write((ushort)System.Convert.ToInt32(language.SelectSingleNode("CharSet").InnerText));
                    writer.Write(table.Length);
                    writer.Write(table);
                }
            }
        }

        /// <summary>
        /// Consecutive Ids share a block. Each entry is its length and flags (1 = Unicode), then
        /// the zero-terminated text, padded to four bytes.
        /// </summary>
        private static byte[] CompileTable(SortedList<uint, string> texts)
        {
            List<uint[]> blocks = new List<uint[]>();
            foreach (uint id in texts.Keys)
                if (blocks.Count != 0 && blocks[blocks.Count - 1][1] + 1 == id)
                    blocks[blocks.Count - 1][1] = id;
                else
                    blocks.Add(new uint[] { id, id });

            MemoryStream entries = new MemoryStream();
            BinaryWriter entryWriter = new BinaryWriter(entries);
            MemoryStream table = new MemoryStream();
            BinaryWriter tableWriter = new BinaryWriter(table);
            uint entriesStart = (uint)(4 + blocks.Count * 12);
            tableWriter.Write(blocks.Count);
            int index = 0;
            foreach (uint[] block in blocks)
            {
                tableWriter.Write(block[0]);
                tableWriter.Write(block[1]);
                tableWriter.Write(entriesStart + (uint)entries.Length);
                for (uint id = block[0]; id <= block[1]; id++)
                {
                    byte[] text = Encoding.Unicode.GetBytes(texts.Values[index++] + "\0");
                    int length = (4 + text.Length + 3) & ~3;
                    entryWriter.Write((ushort)length);
                    entryWriter.Write((ushort)1);
                    entryWriter.Write(text);
                    entryWriter.Write(new byte[length - 4 - text.Length]);
                }
            }
            entries.WriteTo(table);
            return table.ToArray();
        }
    }
}
