/*
 * Moves the message catalogue between a database and the editor: Import reads the language and
 * string tables into a new XmlDocument, and Export writes the editor's language and message tree
 * nodes back. Both entry points first set the shared static default connection string, which later
 * database calls in the process also use. Import reads each table in its own short transaction and
 * fails with an ApplicationException when either table is empty. Export does all its reads and
 * writes in one transaction, merging tree edits into the retrieved collections before updating
 * languages, strings and translated strings and then committing.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using DataAccessLayer.Connections;
using ProtectionStudio.MessageEditor.DbStrings;

namespace ProtectionStudio.MessageEditor
{
	public class DbStringManager
	{
		public static XmlDocument Import(string connectionString)
		{
			return ImportImpl(connectionString);
		}
		public static void Export(TreeNode languagesNode, TreeNode messagesNode, string connectionString)
		{
			ExportImpl(languagesNode, messagesNode, connectionString);
		}

		static XmlDocument ImportImpl(string connectionString)
		{
			DataAccessLayer.Common.Database.DefaultConnectionString = connectionString;
			// Both properties query the database on every get, so these two lines do the reads,
			// and an empty table throws before any XML is built.
			DbLanguageCollection dbLanguageCollection = DbLanguageCollection;
			DbStringCollection dbStringCollection = DbStringCollection;

			XmlDocument doc = new XmlDocument();
			// The root element and one of its children share the name Messages, giving the layout
			// Messages/Languages and Messages/Messages.
			XmlNode rootNode = doc.CreateElement("Messages");
			doc.AppendChild(rootNode);
			XmlNode languagesNode = doc.CreateElement("Languages");
			rootNode.AppendChild(languagesNode);
			XmlNode messagesNode = doc.CreateElement("Messages");
			rootNode.AppendChild(messagesNode);

			AddLanguages(dbLanguageCollection, doc, languagesNode);
			AddMessages(dbStringCollection, doc, messagesNode);
			return doc;
		}

		static DbLanguageCollection DbLanguageCollection
		{
			get
			{
				DbLanguageCollection dlc = new DbLanguageCollection();
				using (Transaction tran = new Transaction())
				{
					dlc.Retrieve(tran);
					if (0 == dlc.Count) throw new ApplicationException(ResManager.GetString("languagesTableError"));
				}

				return dlc;
			}
		}

		static DbStringCollection DbStringCollection
		{
			get
			{
				DbStringCollection dc = new DbStringCollection();
				using (Transaction tran = new Transaction())
				{
					dc.Retrieve(tran);
					if (0 == dc.Count) throw new ApplicationException(ResManager.GetString("stringsTableError"));
				}

				return dc;
			}
		}

		/// <summary>
		/// Add Languages from db to xml
		/// </summary>
		/// <param name="dbLanguageCollection"></param>
		/// <param name="doc"></param>
		/// <param name="languagesNode"></param>
		static void AddLanguages(DbLanguageCollection dbLanguageCollection, XmlDocument doc, XmlNode languagesNode)
		{
			foreach (DbLanguage dbLanguage in dbLanguageCollection)
			{
				if (127 == dbLanguage.Id) continue; // Ignore neutral language
				// The database id is used as a culture identifier, so an id the runtime cannot map
				// makes the CultureInfo constructor throw and aborts the import.
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(dbLanguage.Id);
				XmlNode node = CreateAndAddXmlNode(doc, languagesNode, Language.GetCompactName(ci.Name), string.Empty);
				// Four hex digits after 0x; for example, id 1033 becomes 0x0409.
				CreateAndAddXmlNode(doc, node, "Id", string.Format("0x{0:X4}", dbLanguage.Id));
				CreateAndAddXmlNode(doc, node, "EnglishName", ci.EnglishName);
				CreateAndAddXmlNode(doc, node, "Name", dbLanguage.Description);
				// Every imported language gets CharSet 1 and Valid False, whatever the database
				// holds.
				CreateAndAddXmlNode(doc, node, "CharSet", 1.ToString());
				CreateAndAddXmlNode(doc, node, "Valid", "False");
			}
		}

		/// <summary>
		/// Add Messages from db to xml
		/// </summary>
		/// <param name="dbStringCollection"></param>
		/// <param name="doc"></param>
		/// <param name="messagesNode"></param>
		static void AddMessages(DbStringCollection dbStringCollection, XmlDocument doc, XmlNode messagesNode)
		{
			foreach (DbString str in dbStringCollection)
			{
				// The element name is msg plus the string name; the Message constructor strips
				// these first three characters off again.
				XmlNode node = CreateAndAddXmlNode(doc, messagesNode, "msg" + str.Name, "");
				// Eight hex digits after 0x; for example, id 42 gives 0x0000002A, which Message
				// parses back by dropping the 0x and reading base 16.
				CreateAndAddXmlNode(doc, node, "Id", string.Format("0x{0:X8}", str.Id));
				// The comment is stored as an XML comment node, which Message reads into
				// OldComment through comment().
				node.AppendChild(doc.CreateComment(str.Comment));
				foreach (TranslatedStringShort tstr in str.TRANSLATEDString)
				{
					XmlNode tNode = CreateAndAddXmlNode(doc, node, GetCompactName(tstr.fkLanguage), tstr.TranslatedString);
					XmlAttribute todo = doc.CreateAttribute("todo");
					todo.Value = (tstr.TranslatedString.Length == 0) ? "1" : "0";
					tNode.Attributes.Append(todo);
				}
			}
		}

		/// <summary>
		/// Maps a numeric language id to the compact element name through its culture name, the
		/// same naming AddLanguages uses.
		/// </summary>
		static string GetCompactName(int languageId)
		{
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(languageId);
			return Language.GetCompactName(ci.Name);
		}

		static XmlNode CreateAndAddXmlNode(XmlDocument doc, XmlNode parentNode, string name, string value)
		{
			XmlNode node = doc.CreateElement(name);
			node.InnerText = value;
			parentNode.AppendChild(node);
			return node;
		}

		////////////////////////////////////////////
		static void ExportImpl(TreeNode languagesNode, TreeNode messagesNode, string connectionString)
		{
			DataAccessLayer.Common.Database.DefaultConnectionString = connectionString;
			// All reads and writes below share this transaction, so nothing is committed unless
			// Commit is reached; any exception skips it.
			using (Transaction tran = new Transaction())
			{
				DbLanguageCollection dlc = new DbLanguageCollection();
				TranslatedStringShortCollection tsc = new TranslatedStringShortCollection();
				DbStringCollection dc = new DbStringCollection();
				dc.Retrieve(tran);
				dlc.Retrieve(tran);
				if (0 == dlc.Count) throw new ApplicationException(ResManager.GetString("languagesTableError"));
				tsc.Retrieve(tran);
				if (0 == tsc.Count) throw new ApplicationException(ResManager.GetString("translatedStringsTableError"));

				// Tree edits are merged into the retrieved collections in memory first, and the
				// Update calls that follow write them.
				UpdateLanguages(dlc, languagesNode);
				UpdateMessages(tsc, messagesNode);
				UpdateMessagesComments(dc, messagesNode);
				// Languages are written before translated strings, so rows that refer to a newly
				// added language id come after that language's row.
				dlc.Update(tran);
				dc.Update(tran);
				tsc.Update(tran);
				tran.Commit();
			}
		}

		/// <summary>
		/// Copies each tree message's Comment, which is its OldComment, onto every database string
		/// with the same Name. The nested scan costs messages times strings comparisons, and a tree
		/// node not tagged with a Message aborts the whole export.
		/// </summary>
		static void UpdateMessagesComments(DbStringCollection dbStringCollection, TreeNode messagesNode)
		{
			foreach (TreeNode n in messagesNode.Nodes)
			{
				Message msg = n.Tag as Message;
				if (msg == null) throw new ApplicationException(ResManager.GetString("treeStructureNAForExport"));

				foreach (DbString dbString in dbStringCollection)
				{
					if (dbString.Name == msg.Name && msg.Comment != dbString.Comment)
						dbString.Comment = msg.Comment;
				}
			}
		}

		/// <summary>
		/// Merges local translations into the database collection: a row matching both fkLanguage
		/// and fkString gets the new text, and otherwise the local row is appended as new. Empty
		/// local texts are skipped, so clearing a translation in the editor never clears it in the
		/// database.
		/// </summary>
		static void UpdateMessages(TranslatedStringShortCollection dbTSSC, TreeNode messagesNode)
		{
			TranslatedStringShortCollection lTSSC = CreateLocalTSSC(messagesNode);
			foreach (TranslatedStringShort tsstr in lTSSC)
			{
				if (0 == tsstr.TranslatedString.Length) continue; // if no text for lng - skip

				bool replace = false;
				foreach (TranslatedStringShort dbTsStr in dbTSSC)
				{
					if (dbTsStr.fkLanguage == tsstr.fkLanguage && dbTsStr.fkString == tsstr.fkString)
					{
						dbTsStr.TranslatedString = tsstr.TranslatedString;
						replace = true;
						// Only the first matching row is updated.
						break;
					}
				}
				if (!replace) dbTSSC.Add(tsstr);
			}
		}

		static TranslatedStringShortCollection CreateLocalTSSC(TreeNode messagesNode)
		{
			TranslatedStringShortCollection res = new TranslatedStringShortCollection();
			foreach (TreeNode n in messagesNode.Nodes)
			{
				Message msg = n.Tag as Message;
				if (msg == null) throw new ApplicationException(ResManager.GetString("treeStructureNAForExport"));

				foreach (string lng in msg.Messages.Keys)
				{
					if (msg.Todo.ContainsKey(lng)) continue; // Ignore not translated strings
					TranslatedStringShort tsstr = new TranslatedStringShort();
					tsstr.fkString = msg.Id;
					// Language.GetId turns the compact language key back into the numeric id
					// stored as fkLanguage.
					tsstr.fkLanguage = Language.GetId(lng);
					tsstr.TranslatedString = Message.PrepareForSave((string)msg.Messages[lng]);
					res.Add(tsstr);
				}
			}
			return res;
		}

		/// <summary>
		/// Adds a DbLanguage for each tree language whose id is missing from the database, with its
		/// EnglishName as Description; languages already present are left unchanged. Each tree
		/// node's Tag must be a Language, or the cast throws.
		/// </summary>
		static void UpdateLanguages(DbLanguageCollection dbLanguageCollection, TreeNode languagesNode)
		{
			// Find not exist in DB languages
			System.Collections.Hashtable htDbLng = new System.Collections.Hashtable();
			foreach (DbLanguage lng in dbLanguageCollection)
				htDbLng[lng.Id] = 0;

			foreach (TreeNode n in languagesNode.Nodes)
			{
				Language l = (Language)n.Tag;
				if (htDbLng.ContainsKey(l.Id)) continue;

				DbLanguage dbLanguage = new DbLanguage();
				dbLanguage.Id = l.Id;
				dbLanguage.Description = l.EnglishName;
				dbLanguageCollection.Add(dbLanguage);
			}
		}
	}
}
