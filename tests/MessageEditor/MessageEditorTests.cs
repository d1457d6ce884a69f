using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ProtectionStudio.MessageEditor;
using Xunit;

namespace ProtectionStudio.Tests.MessageEditor
{
    /// <summary>
    /// The editor's jobs, run on a shown MainForm (under Xvfb) through its own handlers.
    /// </summary>
    public class MessageEditorTests : IDisposable
    {
        const string Sample =
            "<Messages><Languages>" +
            "<L_EN_US><Id>0x0409</Id><EnglishName>English (United States)</EnglishName><Name>English (United States)</Name><CharSet>1</CharSet><Valid>True</Valid></L_EN_US>" +
            "<L_RU_RU><Id>0x0419</Id><EnglishName>Russian (Russia)</EnglishName><Name>русский (Россия)</Name><CharSet>204</CharSet><Valid>True</Valid></L_RU_RU>" +
            "</Languages><Messages>" +
            "<msgHello><!--greeting--><Id>0x00000001</Id><L_EN_US todo=\"0\">Hello\\r\\nworld</L_EN_US><L_RU_RU todo=\"1\"></L_RU_RU></msgHello>" +
            "<Errors><Condition>debug</Condition>" +
            "<msgNotFound><!--file missing--><Id>0x00000002</Id><L_EN_US todo=\"0\">Not found</L_EN_US><L_RU_RU todo=\"0\">Не найдено</L_RU_RU></msgNotFound>" +
            "</Errors></Messages></Messages>";

        /// <summary>
        /// Every reflective lookup below uses these flags, so only non-public instance members are
        /// found.
        /// </summary>
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly string m_Dir = Path.Combine(Path.GetTempPath(), "msged-" + Guid.NewGuid().ToString("N"));
        MainForm m_Form;

        public MessageEditorTests()
        {
            Directory.CreateDirectory(m_Dir);
        }

        public void Dispose()
        {
            if (m_Form != null)
            {
                m_Form.Changed = false;
                m_Form.Dispose();
            }
            Directory.Delete(m_Dir, true);
        }

        string WriteSample()
        {
            string path = Path.Combine(m_Dir, "in.xml");
            File.WriteAllText(path, Sample);
            return path;
        }

        /// <summary>Shows a full-mode editor with the sample opened.</summary>
        void OpenSample()
        {
            // Without input and output paths the form runs in full mode; the simple mode with both
            // paths is tested last.
            m_Form = new MainForm(null, null, null);
            m_Form.Show();
            Open(WriteSample());
        }

        /// <summary>Opens the file as File > Open does.</summary>
        void Open(string path)
        {
            // The parameter types pick the overload of Open that takes a single path.
            typeof(MainForm).GetMethod("Open", Private, null, new[] { typeof(string) }, null).Invoke(m_Form, new object[] { path });
        }

        void Click(string handler)
        {
            // Handlers are called as events would call them, with a null sender and empty
            // arguments.
            typeof(MainForm).GetMethod(handler, Private).Invoke(m_Form, new object[] { null, EventArgs.Empty });
        }

        T Field<T>(object owner, string name)
        {
            // The lookup uses the owner's runtime type, and .NET does not return private fields
            // declared on a base class through it.
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        TreeView Tree { get { return Field<TreeView>(m_Form, "Tree"); } }

        TreeNode Node(string text)
        {
            return Find(Tree.Nodes, text);
        }

        /// <summary>
        /// The search is depth-first and in pre-order; the first node whose text matches exactly
        /// wins, and null means no match. Message nodes show the name without "msg" (Hello,
        /// NotFound).
        /// </summary>
        static TreeNode Find(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = node.Text == text ? node : Find(node.Nodes, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        XmlDocument Document()
        {
            // The parameterless overload is used here; the web export uses the overload that takes
            // a bool.
            return (XmlDocument)typeof(MainForm).GetMethod("GenerateXmlDocument", Private, null, Type.EmptyTypes, null).Invoke(m_Form, null);
        }

        [Fact]
        public void OpenedFileSavesBackWithTextsTodoCommentsAndGroups()
        {
            OpenSample();
            string output = Path.Combine(m_Dir, "out.xml");
            typeof(MainForm).GetMethod("Save", Private).Invoke(m_Form, new object[] { output });

            XmlDocument doc = new XmlDocument();
            doc.Load(output);
            Assert.Equal("0x00000001", doc.SelectSingleNode("Messages/Messages/msgHello/Id").InnerText);
            // comment() selects the first comment child, here "greeting", which shows that the
            // comment survived the save.
            Assert.Equal("greeting", doc.SelectSingleNode("Messages/Messages/msgHello/comment()").Value);
            // The escape is saved as it was read; only the compiler turns it into a real line
            // break.
            Assert.Equal("Hello\\r\\nworld", doc.SelectSingleNode("Messages/Messages/msgHello/L_EN_US").InnerText);
            Assert.Equal("1", doc.SelectSingleNode("Messages/Messages/msgHello/L_RU_RU/@todo").Value);
            Assert.Equal("debug", doc.SelectSingleNode("Messages/Messages/Errors/Condition").InnerText);
            Assert.Equal("Не найдено", doc.SelectSingleNode("Messages/Messages/Errors/msgNotFound/L_RU_RU").InnerText);
            Assert.Equal("204", doc.SelectSingleNode("Messages/Languages/L_RU_RU/CharSet").InnerText);
            Assert.Equal("0x0419", doc.SelectSingleNode("Messages/Languages/L_RU_RU/Id").InnerText);
            Assert.False(m_Form.Changed);
            Assert.Equal("Russian (Russia) (1)", Node("Russian (Russia) (1)").Text);

            // a comment between the entries is no group, and the file still saves
            string commented = Path.Combine(m_Dir, "commented.xml");
            File.WriteAllText(commented, Sample.Replace("<Errors>", "<!--faults--><Errors>"));
            Open(commented);
            // "#comment" is the name that XmlNode gives a comment, so no tree node was made from
            // it; the Save call below must still run without throwing.
            Assert.Null(Node("#comment"));
            typeof(MainForm).GetMethod("Save", Private).Invoke(m_Form, new object[] { output });
        }

        [Fact]
        public void ReopeningTheEditedFileAfterSavingItShowsTheSavedEdit()
        {
            OpenSample();
            Tree.SelectedNode = Node("Errors");
            Click("miRemoveMessageGroup_Click");
            // The Yes answer is set up before Open. The checks below show that the removal was
            // written to in.xml before the file was read again.
            StudioPages.GenerationTemplatesEditorServicePageTests.AnswerMessageBox("Yes");
            Open(Path.Combine(m_Dir, "in.xml"));

            Assert.Null(Node("Errors"));
            Assert.False(m_Form.Changed);
        }

        [Fact]
        public void AddedLanguageIsPendingInEveryMessage()
        {
            OpenSample();
            Click("miAddLanguage_Click");

            XmlDocument doc = Document();
            XmlNodeList languages = doc.SelectNodes("Messages/Languages/*");
            Assert.Equal(3, languages.Count);
            // The added language's element name is not fixed, so it is found as the one that is
            // neither of the sample's two.
            string added = languages.Cast<XmlNode>().Select(n => n.Name).Single(n => n != "L_EN_US" && n != "L_RU_RU");
            // The XPath takes every element at any depth whose name starts with msg, which covers
            // msgHello and msgNotFound inside Errors.
            foreach (XmlNode message in doc.SelectNodes("//*[starts-with(name(),'msg')]"))
                Assert.Equal("1", message.SelectSingleNode(added + "/@todo").Value);
            Assert.True(m_Form.Changed);
        }

        [Fact]
        public void RemovedLanguageLeavesEveryMessage()
        {
            OpenSample();
            Tree.SelectedNode = Node("Russian (Russia) (1)");
            Click("miRemoveLanguage_Click");

            XmlDocument doc = Document();
            Assert.Null(doc.SelectSingleNode("Messages/Languages/L_RU_RU"));
            Assert.Null(doc.SelectSingleNode("//L_RU_RU"));
            // Removing Russian must not touch the English texts, not even those inside the group.
            Assert.NotNull(doc.SelectSingleNode("Messages/Messages/Errors/msgNotFound/L_EN_US"));
        }

        [Fact]
        public void AddedAndRemovedMessageMoveTheTodoCounters()
        {
            OpenSample();
            Tree.SelectedNode = Node("Errors");
            Click("miAddMessage_Click");
            Assert.Equal("Errors", Tree.SelectedNode.Parent.Text);
            Assert.NotNull(Node("English (United States) (1)"));
            Assert.NotNull(Node("Russian (Russia) (2)"));
            Assert.NotNull(Document().SelectSingleNode("Messages/Messages/Errors/msgNewMessage"));

            // The new message is still selected, so its removal puts both counts back.
            Click("miRemoveMessage_Click");
            Assert.NotNull(Node("English (United States) (0)"));
            Assert.NotNull(Node("Russian (Russia) (1)"));
            Assert.Null(Document().SelectSingleNode("//msgNewMessage"));

            // a removed group takes the counts of each of its messages with it
            Tree.SelectedNode = Node("Errors");
            Click("miAddMessage_Click");
            Tree.SelectedNode = Node("Errors");
            Click("miRemoveMessageGroup_Click");
            Assert.NotNull(Node("English (United States) (0)"));
            Assert.NotNull(Node("Russian (Russia) (1)"));
        }

        [Fact]
        public void FindSelectsTheMatchingMessageAndStopsAtTheEnd()
        {
            OpenSample();
            // "notfound" matches the message name NotFound regardless of case, and does not match
            // the text "Not found". The call with true finds no later match and returns false, and
            // "absent" matches nothing.
            Assert.True(m_Form.FindNext("notfound", false));
            Assert.Equal("NotFound", Tree.SelectedNode.Text);
            Assert.False(m_Form.FindNext("notfound", true));
            Assert.False(m_Form.FindNext("absent", false));
        }

        [Fact]
        public void RightClickedGroupIsRemovedAndFindHighlightsPastALineBreak()
        {
            OpenSample();
            TreeNode errors = Node("Errors");
            // The node must be scrolled into view so that its Bounds give a point inside the
            // visible tree.
            errors.EnsureVisible();
            // A right mouse-down is raised on the tree directly; the check below shows that it
            // selects the clicked group, the node the group menu then acts on.
            typeof(Control).GetMethod("OnMouseDown", Private).Invoke(Tree, new object[] {
                new MouseEventArgs(MouseButtons.Right, 1, errors.Bounds.X + 2, errors.Bounds.Y + 2, 0) });
            Assert.Same(errors, Tree.SelectedNode);

            Click("miRemoveMessageGroup_Click");
            // After the group is removed, the selection falls back to the root node.
            Assert.Equal("Messages", Tree.SelectedNode.Text);
            Assert.True(m_Form.FindNext("world", false));
            MessagePanel panel = Field<MessagePanel>(m_Form, "m_MessagePanel");
            // The language blocks sit in Panel2 of the message panel's split container, one per
            // language. The English block is picked by its compact name.
            Control english = Field<SplitContainer>(panel, "splitContainer").Panel2.Controls.Cast<MessageBlock>()
                .Single(b => b.LanguageCompactName == "L_EN_US").Controls["tbMessage"];
            // A line break comes before "world" in the English text, yet the highlight must cover
            // exactly that word.
            Assert.Equal("world", ((TextBoxBase)english).SelectedText);
        }

        [Fact]
        public void GroupPanelRenamesTheGroupAndLocksOnAnInvalidCondition()
        {
            OpenSample();
            Tree.SelectedNode = Node("Errors");
            MessageGroupPanel panel = Field<MessageGroupPanel>(m_Form, "m_MessageGroupPanel");
            Assert.Equal("debug", panel.Controls["tbCondition"].Text);

            // Typing a new name renames both the tree node and the group element, keeps its
            // condition and marks the form changed.
            panel.Controls["tbName"].Text = "Faults";
            Assert.NotNull(Node("Faults"));
            Assert.Equal("debug", Document().SelectSingleNode("Messages/Messages/Faults/Condition").InnerText);
            Assert.True(m_Form.Changed);

            // An invalid condition disables the tree until a valid one is typed.
            panel.Controls["tbCondition"].Text = "not valid";
            Assert.False(Tree.Enabled);
            panel.Controls["tbCondition"].Text = "release";
            Assert.True(Tree.Enabled);
        }

        [Fact]
        public void InvalidMessageIdLocksTheEditorWithTheErrorText()
        {
            OpenSample();
            Tree.SelectedNode = Node("Hello");
            MessagePanel panel = Field<MessagePanel>(m_Form, "m_MessagePanel");
            Control id = Field<Control>(panel, "tbMessageId");

            // "x1" is refused: the tree stays locked and the error provider holds the text, even
            // after an edit of another field.
            id.Text = "x1";
            Assert.False(Tree.Enabled);
            Assert.Equal("Invalid value", Field<ErrorProvider>(panel, "errorProvider").GetError(id));
            Field<Control>(panel, "tbComment").Text = "note";
            Assert.False(Tree.Enabled);
            id.Text = "7";
            Assert.True(Tree.Enabled);
            // The accepted 7 is stored as eight hex digits, 0x00000007.
            Assert.Equal("0x00000007", Document().SelectSingleNode("Messages/Messages/msgHello/Id").InnerText);
        }

        [Fact]
        public void CompiledMessageFileHoldsAMessageTablePerBuiltLanguage()
        {
            OpenSample();
            string output = Path.Combine(m_Dir, "out.msg");
            new MsgCompiler().CompileMessages(Document(), output);

            using (BinaryReader reader = new BinaryReader(File.OpenRead(output)))
            {
                // The file starts with the language count, here 2. Then each language has a UInt16
                // language id, a UInt16 CharSet, an Int32 length and that many bytes of table.
                Assert.Equal(2, reader.ReadInt32());
                Assert.Equal(0x0409, reader.ReadUInt16());
                Assert.Equal(1, reader.ReadUInt16());
                byte[] english = reader.ReadBytes(reader.ReadInt32());
                Assert.Equal(0x0419, reader.ReadUInt16());
                Assert.Equal(204, reader.ReadUInt16());
                byte[] russian = reader.ReadBytes(reader.ReadInt32());

                // One block of Ids 1..2, its entries right after the block table.
                Assert.Equal(new[] { 1, 1, 2, 16 }, Enumerable.Range(0, 4).Select(i => BitConverter.ToInt32(english, i * 4)));
                Assert.Equal("Hello\r\nworld", Entry(english, 16));
                // The Russian entry for Id 2 follows the one for Id 1, whose UInt16 length at
                // offset 16 gives the step. Id 1's Russian entry exists even though its text is
                // empty.
                Assert.Equal("Не найдено", Entry(russian, 16 + BitConverter.ToUInt16(russian, 16)));
            }
        }

        static string Entry(byte[] table, int offset)
        {
            // Flags 1 marks UTF-16 text. The length counts the 4-byte header, so the text is that
            // length minus 4 bytes, with trailing zero padding trimmed.
            Assert.Equal(1, BitConverter.ToUInt16(table, offset + 2));
            return Encoding.Unicode.GetString(table, offset + 4, BitConverter.ToUInt16(table, offset) - 4).TrimEnd('\0');
        }

        [Fact]
        public void WebExportWritesASectionPerGroupForEachLanguage()
        {
            OpenSample();
            WebSiteResourcesConverter.Export((XmlDocument)typeof(MainForm).GetMethod("GenerateXmlDocument", Private, null, new[] { typeof(bool) }, null)
                .Invoke(m_Form, new object[] { true }), m_Dir);

            // The export writes one resources file per language (ru_, en_). Each group becomes a
            // bracketed section, with entries keyed by the message name without "msg".
            string russian = File.ReadAllText(Path.Combine(m_Dir, "resources.ru_"));
            Assert.Contains("[Errors]", russian);
            Assert.Contains("NotFound = \"Не найдено\"", russian);
            Assert.Contains("NotFound = \"Not found\"", File.ReadAllText(Path.Combine(m_Dir, "resources.en_")));
        }

        [Fact]
        public void SimpleModeRewritesTheInputAndSavesToTheOutput()
        {
            string input = WriteSample();
            string output = Path.Combine(m_Dir, "out.xml");
            // In simple mode the constructor rewrites the input file at once, so it no longer
            // equals the sample, while the output is written only on save. After the save the
            // output equals the rewritten input.
            m_Form = new MainForm(input, output, null);
            m_Form.Show();
            Assert.NotEqual(Sample, File.ReadAllText(input));
            Assert.False(File.Exists(output));

            m_Form.Changed = true;
            Click("mniSave_Click");
            Assert.Equal(File.ReadAllText(input), File.ReadAllText(output));
        }
    }
}
