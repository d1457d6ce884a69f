/*
 * Drives a shown MainForm end to end against the test database. The constructor swaps the editor's
 * settings.xml for one that holds only the test connection string, writes the two-language,
 * three-message document to a temp file and reseeds the three tables. The test opens that file,
 * exports, clears Changed, imports, and then regenerates the document for comparison. Dispose
 * writes the saved settings text back and deletes the temp file. The form's private Open, menu
 * handlers and GenerateXmlDocument are reached by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using ProtectionStudio.MessageEditor;
using ProtectionStudio.Tests.SharedData;
using Xunit;

namespace ProtectionStudio.Tests.MessageEditorDb
{
    /// <summary>
    /// Tools > Export to database and Import from database of a shown MainForm (under Xvfb),
    /// against the PostgreSQL test database named in the editor's settings.xml.
    /// </summary>
    public class MessageEditorDbTests : IDisposable
    {
        /// <summary>
        /// The test uses this text twice: as the file the form opens, and as the expected result.
        /// It compares only each language text's inner text, found by message and language element
        /// name.
        /// </summary>
        const string Document =
            "<Messages><Languages>" +
            "<L_EN_US><Id>0x0409</Id><EnglishName>English (United States)</EnglishName><Name>English</Name><CharSet>1</CharSet><Valid>True</Valid></L_EN_US>" +
            "<L_RU_RU><Id>0x0419</Id><EnglishName>Russian (Russia)</EnglishName><Name>Russian</Name><CharSet>204</CharSet><Valid>True</Valid></L_RU_RU>" +
            "</Languages><Messages>" +
            "<msgOne><Id>0x00000001</Id><L_EN_US todo=\"0\">One</L_EN_US><L_RU_RU todo=\"0\">Один</L_RU_RU></msgOne>" +
            "<msgTwo><Id>0x00000002</Id><L_EN_US todo=\"0\">Two</L_EN_US><L_RU_RU todo=\"0\">Два</L_RU_RU></msgTwo>" +
            "<msgThree><Id>0x00000003</Id><L_EN_US todo=\"0\">Three</L_EN_US><L_RU_RU todo=\"0\">Три</L_RU_RU></msgThree>" +
            "</Messages></Messages>";

        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly string m_Settings = Path.Combine(Application.StartupPath, "settings.xml");
        readonly string m_File = Path.GetTempFileName();
        /// <summary>
        /// Holds the settings file's text as read before the constructor overwrites it, so that
        /// Dispose can write it back unchanged.
        /// </summary>
        readonly string m_ShippedSettings;
        MainForm m_Form;

        public MessageEditorDbTests()
        {
            m_ShippedSettings = File.ReadAllText(m_Settings);
            // Escape turns characters such as & or < in the connection string into entities, so
            // the one-element settings document stays well-formed XML.
            File.WriteAllText(m_Settings, "<Settings><ConnectionString>" + SecurityElement.Escape(TestDb.ConnectionString) + "</ConnectionString></Settings>");
            File.WriteAllText(m_File, Document);
            // The strings and languages come from the database; the editor writes the translations.
            TestDb.Scalar("TRUNCATE Languages, Strings, TranslatedStrings RESTART IDENTITY");
            TestDb.Scalar("INSERT INTO Languages VALUES (127, 'Invariant Language'), (1033, 'English')");
            TestDb.Scalar("INSERT INTO Strings (Name, Comment) VALUES ('One', ''), ('Two', ''), ('Three', '')");
            // String 1 ('One') already has an English translation reading 'old'. The test's final
            // count of six rows, three strings in two languages, leaves no room for this row
            // beside the exported English text for 'One'.
            TestDb.Scalar("INSERT INTO TranslatedStrings (fkString, fkLanguage, TranslatedString) VALUES (1, 1033, 'old')");
        }

        public void Dispose()
        {
            // m_Form stays null when a test fails before creating it. Changed is cleared first so
            // that the form is disposed as if it held no unsaved edits.
            if (m_Form != null)
            {
                m_Form.Changed = false;
                m_Form.Dispose();
            }
            File.WriteAllText(m_Settings, m_ShippedSettings);
            File.Delete(m_File);
        }

        /// <summary>
        /// Invokes a private instance handler by name, passing a null sender and EventArgs.Empty. A
        /// misspelled name makes GetMethod return null, and the Invoke call then throws
        /// NullReferenceException.
        /// </summary>
        void Click(string handler)
        {
            typeof(MainForm).GetMethod(handler, Private).Invoke(m_Form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void ExportedDocumentImportsBackWithTheSameTexts()
        {
            m_Form = new MainForm(null, null, null);
            m_Form.Show();
            // The parameter list selects the Open overload that takes a single string, so that
            // GetMethod does not have to choose among overloads.
            typeof(MainForm).GetMethod("Open", Private, null, new[] { typeof(string) }, null).Invoke(m_Form, new object[] { m_File });

            Click("mniExportToDatabase_Click");
            // Changed is cleared between the export and the import, so the import runs on a form
            // with no pending edits.
            m_Form.Changed = false;
            Click("mniImportFromDatabase_Click");

            XmlDocument doc = (XmlDocument)typeof(MainForm).GetMethod("GenerateXmlDocument", Private, null, Type.EmptyTypes, null).Invoke(m_Form, null);
            XmlDocument expected = new XmlDocument();
            expected.LoadXml(Document);
            Assert.Equal(2, doc.SelectNodes("Messages/Languages/*").Count);
            // Selects the six language texts of the expected document, for example msgTwo/L_RU_RU.
            // Each one is looked up by the same element path in the regenerated document.
            foreach (XmlNode text in expected.SelectNodes("Messages/Messages/*/*[starts-with(name(),'L_')]"))
                Assert.Equal(text.InnerText, doc.SelectSingleNode("Messages/Messages/" + text.ParentNode.Name + "/" + text.Name).InnerText);
            // Scalar returns count(*) as a long, hence 6L: three strings times two translated
            // languages.
            Assert.Equal(6L, TestDb.Scalar("SELECT count(*) FROM TranslatedStrings"));
        }
    }
}
