using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ProtectionStudio.MessageEditor.Legacy;
using System.Globalization;
using System.IO;

namespace ProtectionStudio.MessageEditor
{
    public partial class MainForm : Form, IEditor
    {
        //-------------------------------------------------------------------------
        #region Public Definitions
        //-------------------------------------------------------------------------

        public enum NodeImage { EmptyNode, Language, TodoLanguage, Languages, TodoLanguages, Message, TodoMessage, Messages, TodoMessages };

        /// <summary>
        /// Callback type that FindForm receives so this form learns when the find window closes;
        /// mniFind_Click passes FindFormClosed.
        /// </summary>
        public delegate void OnCloseFind();

        /// <summary>
        /// Builds a new map on every read, from each language node's CompactName to its
        /// EnglishName. Open stores one such snapshot in m_LanguageCompactNames before reading the
        /// messages.
        /// </summary>
        public Hashtable LanguageEnglishNames
        {
            get
            {
                Hashtable languageEnglishNames = new Hashtable();
                foreach (TreeNode node in m_LanguagesNode.Nodes)
                {
                    Language language = node.Tag as Language;
                    languageEnglishNames[language.CompactName] = language.EnglishName;
                }
                return languageEnglishNames;
            }
        }

        /// <summary>
        /// Used as a set of the LCIDs already in the document; the values are a placeholder 0. It
        /// is rebuilt on every read, including on each pass of the culture loop in
        /// miAddLanguage_Click.
        /// </summary>
        public Hashtable UsedLanguages
        {
            get
            {
                Hashtable usedLanguages = new Hashtable();
                foreach (TreeNode node in m_LanguagesNode.Nodes)
                    usedLanguages[((Language) node.Tag).Id] = 0;
                return usedLanguages;
            }
        }

        /// <summary>
        /// Only checked language nodes are added, so every value stored is true. A checked node
        /// marks a language whose block is shown in the message panel (see Tree_AfterCheck).
        /// </summary>
        public Hashtable VisibleLanguageCompactNames
        {
            get
            {
                Hashtable visibleLanguageCompactNames = new Hashtable();
                foreach (TreeNode node in m_LanguagesNode.Nodes)
                {
                    Language language = node.Tag as Language;
                    if (node.Checked)
                        visibleLanguageCompactNames[language.CompactName] = node.Checked;
                }
                return visibleLanguageCompactNames;
            }
        }
        /// <summary>
        /// The setter ties the Save menu item and Save button to the flag, so both are greyed out
        /// when nothing has changed; Ctrl+S checks the same flag.
        /// </summary>
        public bool Changed
        {
            get
            {
                return m_Changed;
            }
            set
            {
                mniSave.Enabled = tbbSave.Enabled = m_Changed = value;
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Public Methods
        //-------------------------------------------------------------------------

        public void UnlockControls()
        {
            // Reverses LockControls, re-enabling the find window too if one is open.
            Tree.Enabled = mainMenu.Enabled = toolBar.Enabled = true;
            if (m_FindForm != null)
                m_FindForm.Enabled = true;
        }

        /// <summary>
        /// Disables the tree, menu and toolbar, and the find window if one is open.
        /// MainForm_FormClosing reads Tree.Enabled to detect this state and then asks only whether
        /// to exit without saving.
        /// </summary>
        public void LockControls()
        {
            Tree.Enabled = mainMenu.Enabled = toolBar.Enabled = false;
            if (m_FindForm != null)
                m_FindForm.Enabled = false;
        }

        /// <summary>
        /// Applies the TreeNodeSorter installed in Form_Load.
        /// </summary>
        public void Sort()
        {
            Tree.Sort();
            Tree.Sort();
        }

        public void SelectTreeNode(TreeNode treeNode)
        {
            Tree.SelectedNode = treeNode;
        }

        public void UpdateTodoMessageCounter(string languageCompactName, bool incrementTodoMessageCounter)
        {
            foreach (TreeNode node in m_LanguagesNode.Nodes)
            {
                Language language = (Language)node.Tag;
                if (language.CompactName == languageCompactName)
                {
                    if (incrementTodoMessageCounter)
                        language.TodoMessageCounter++;
                    else
                        language.TodoMessageCounter--;
                    if (language.TodoMessageCounter == 0)
                        node.SelectedImageIndex = node.ImageIndex = (int)NodeImage.Language;
                    else
                        node.SelectedImageIndex = node.ImageIndex = (int)NodeImage.TodoLanguage;
                    language.RefreshNodeText();
                }
            }
        }

        public void ReplaceLanguageCompactNameInMessages(string oldCompactName, string newCompactName)
        {
            ReplaceLanguageCompactName(m_MessagesNode, oldCompactName, newCompactName);
            m_MessagePanel.Clear();
        }

        public bool FindNext(string text, bool useNextNode)
        {
            // Проходим по всем вложенным сообщениям "рекурсивно" и фиксируем все в дек дерева. 
            // Если useNextNode true, тогда начинаем поиск со следующего сообщения от выбранного, 
            // если вдруг текущее отмечнно как найденное и продолжаем поиск.
            // Если useNextNode false, тогда начинаем поиск заново и прерываем его в случае если нашли искомый текст.
            m_FlattenedTree.Clear();
            // The flattened list is rebuilt on every call, so the search always sees the current
            // tree, in the pre-order produced by FlattenTree.
            FlattenTree(m_MessagesNode);
            int i = 0;
            // A selected node is required. When it is a language or a root node, i stays 0 and the
            // search starts from the top of the Messages branch.
            if ((Tree.SelectedNode.Tag is MessageGroup) || (Tree.SelectedNode.Tag is Message))
            {
                // Ищем выбраннный узел в дереве найденных узлов
                for (i = 0; i < m_FlattenedTree.Count; ++i)
                    if (m_FlattenedTree[i] == Tree.SelectedNode)
                        break;
                // Example: flattened [Messages, GroupA, msg1, msg2] with msg1 selected. With
                // useNextNode set, the search starts at msg2. With the last node selected it
                // returns false at once, and there is no wrap-around.
                if (useNextNode)
                {
                    if (i < m_FlattenedTree.Count - 1)
                        ++i;
                    else
                        return false;
                }
            }
            // Only Message nodes are tested; the group and root entries in the list are passed
            // over.
            for (; i < m_FlattenedTree.Count; ++i)
                if (m_FlattenedTree[i].Tag is Message)
                {
                    bool nodeIsChecked = false;
                    Message message = (Message)m_FlattenedTree[i].Tag;
                    // A message matches on its name, its comment or its decimal Id. Each field is
                    // lowercased before the substring test.
                    if ((message.Name.ToLower().IndexOf(text) != -1) ||
                        (message.Comment.ToLower().IndexOf(text) != -1) ||
                        (message.Id.ToString().ToLower().IndexOf(text) != -1))
                        nodeIsChecked = true;

                    // Every language fragment is tested, not just the first match. Each matching
                    // language whose block is hidden gets its node ticked, which adds that block
                    // to the panel through Tree_AfterCheck.
                    foreach (DictionaryEntry entry in message.Messages)
                        if (((string)entry.Value).ToLower().IndexOf(text) != -1)
                        {
                            if (!m_MessagePanel.ContainLanguage((string)entry.Key))
                                CheckLanguageNode((string)entry.Key);
                            nodeIsChecked = true;
                        }

                    // Если хотя бы один тектовый блок содержит искомый текст, то помечаем текущее сообщение, как найденное
                    if (nodeIsChecked)
                    {
                        // Selecting the node raises AfterSelect, which loads the message into the
                        // panel before SelectText highlights the text.
                        Tree.SelectedNode = message.TreeNode;
                        m_MessagePanel.SelectText(text);
                        return true;
                    }
                }
            return false;
        }
        #endregion

        //-------------------------------------------------------------------------
        #region Private Definitions
        //-------------------------------------------------------------------------
        private string m_InputFilename = string.Empty;
        /// <summary>
        /// Save target. When empty, Save falls through to SaveAs. In reduced mode it holds the
        /// output file name, and New and Open leave it untouched.
        /// </summary>
        private string m_Filename = string.Empty;
        private bool m_Changed = false;
        /// <summary>
        /// Filled lazily by ConnectionString from settings.xml.
        /// </summary>
        private string m_ConnectionString = string.Empty;
        private Hashtable m_TodoLanguages = new Hashtable();
        /// <summary>
        /// Compact-name-to-English-name map passed to every Message built while loading.
        /// </summary>
        private Hashtable m_LanguageCompactNames = new Hashtable();
        private LanguagePanel m_LanguagePanel;
        private MessagePanel m_MessagePanel;
        private MessageGroupPanel m_MessageGroupPanel;
        private FindForm m_FindForm;
        /// <summary>
        /// Scratch list for FindNext, filled by FlattenTree.
        /// </summary>
        private List<TreeNode> m_FlattenedTree = new List<TreeNode>();
        /// <summary>
        /// The two root nodes are recreated by CreateMainNodes on every New and Open, so any
        /// reference kept from before goes stale.
        /// </summary>
        private TreeNode m_LanguagesNode;
        private TreeNode m_MessagesNode;
        #endregion
        //-------------------------------------------------------------------------
        #region Constructors
        //-------------------------------------------------------------------------
        public MainForm(string inputFilename, string outputFilename, CultureInfo cultureInfo)
        {
            // Если среда разработки пытается инстанциировать форму, то устанавливаем язык по умолчанию 
            if (cultureInfo == null)
                ResManager.CultureInfo = new System.Globalization.CultureInfo("en");
            else
                ResManager.CultureInfo = cultureInfo;
            // Устанавливаем язык для уже существующих дочерних окон
            Thread.CurrentThread.CurrentUICulture = ResManager.CultureInfo;
            // Runs after the UI culture is set, because ComponentResourceManager.ApplyResources
            // reads CurrentUICulture when it loads the localized texts.
            InitializeComponent();
            // Unhandled exceptions on the UI thread are shown in a message box instead of ending
            // the process. Examples are the ApplicationException thrown by ParentNodeForNewMessage
            // or by ConnectionString.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            saveFileDialog.DefaultExt = "xml";
            // Both names must be non-empty. If only one is given, both fields stay empty and the
            // form starts in normal mode.
            if ((inputFilename != null) && (inputFilename.Length != 0) && (outputFilename != null) && (outputFilename.Length != 0))
            {
                m_InputFilename = inputFilename;
                m_Filename = outputFilename;
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Form Events
        //-------------------------------------------------------------------------
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, ResManager.GetString("productName"),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        
        /// <summary>
        /// The panels are created before mniNew_Click for two reasons. CreateMainNodes writes
        /// m_LanguagePanel.MessagesNode, and CloseDocument calls m_MessagePanel.Clear.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            Tree.TreeViewNodeSorter = new TreeNodeSorter();
            m_LanguagePanel = new LanguagePanel(this);
            // The second argument tells the panel whether the form is in reduced mode.
            m_MessagePanel = new MessagePanel(this, m_InputFilename.Length != 0);
            m_MessageGroupPanel = new MessageGroupPanel(this, m_InputFilename.Length != 0);
            // Builds the empty root nodes. Changed is still false here, so no save prompt appears.
            mniNew_Click(null, null);
            if (SimpleMode)
            {
                tbbNewDocument.Visible = false;
                tbbOpen.Visible = false;
                tbbSaveAs.Visible = false;
                mnuTools.Visible = false;
                mniNew.Visible = false;
                mniOpen.Visible = false;
                mniSaveAs.Visible = false;
                mniSeparator1.Visible = false;
                tbbAddMessage.Visible = false;
                tbbAddMessageGroup.Visible = false;
                miAddMessage.Visible = false;
                miAddMessageGroup.Visible = false;
                
                // In reduced mode the input file is loaded and at once written back to the same
                // path, in the layout produced by GenerateXmlDocument.
                Open(m_InputFilename);
                Save(m_InputFilename);
            }
        }

        /// <summary>
        /// While the tree is enabled, closing goes through the normal save prompt. While the
        /// controls are locked, the user is only asked whether to exit without saving, and Cancel
        /// keeps the form open.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Tree.Enabled)
                e.Cancel = !TryCloseDocument();
            else
                e.Cancel = MessageBox.Show(ResManager.GetString("exitWithoutSave"), "Message Editor",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel;
        }

        private bool SimpleMode
        {
            get
            {
                return m_InputFilename.Length != 0;
            }
        }

        /// <summary>
        /// KeyPreview is on, so these shortcuts reach the form before the focused control. They are
        /// ignored while the controls are locked.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (!Tree.Enabled)
                return;
            if (e.Control)
            {
                switch (e.KeyCode)
                { 
                    // New and Open are hidden in reduced mode, so their shortcuts are blocked
                    // there too.
                    case Keys.N:
                        if (!SimpleMode)
                            mniNew_Click(null, null);
                        break;
                    case Keys.O:
                        if (!SimpleMode)
                            mniOpen_Click(null, null);
                        break;
                    // Follows the Save button, which is enabled only while there are unsaved
                    // changes.
                    case Keys.S:
                        if (m_Changed)
                            mniSave_Click(null, null);
                        break;
                    case Keys.Z:
                        mniUndo_Click(null, null);
                        break;
                    case Keys.R:
                        mniRedo_Click(null, null);
                        break;
                    case Keys.F:
                        mniFind_Click(null, null);
                        break;
                    // Ctrl+P and Ctrl+Q are caught but do nothing.
                    case Keys.P:
                        break;
                    case Keys.Q:
                        break;
                }
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        #region File Menu Click Event Handlers
        //-------------------------------------------------------------------------
        private void mniNew_Click(object sender, EventArgs e)
        {
            // TryCloseDocument has already cleared the tree on success, and CreateMainNodes
            // rebuilds the roots. In reduced mode the file name is kept so Save still writes to
            // the output file.
            if (TryCloseDocument())
            {
                CreateMainNodes();
                if (!SimpleMode)
                    m_Filename = string.Empty;
            }
        } 

        private void mniOpen_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == openFileDialog.ShowDialog())
                Open(openFileDialog.FileName);
        }
        
        /// <summary>
        /// With no file name yet, the user is asked for one.
        /// </summary>
        private void mniSave_Click(object sender, EventArgs e)
        {
            if (m_Filename.Length != 0)
                Save(m_Filename);
            else
                SaveAs();
        }

        private void mniSaveAs_Click(object sender, EventArgs e)
        {
            SaveAs();
        }

        /// <summary>
        /// Returns false when the dialog is cancelled. TryCloseDocument relies on this to abort the
        /// close and keep the document.
        /// </summary>
        private bool SaveAs()
        {
            if (DialogResult.OK == saveFileDialog.ShowDialog())
            {
                m_Filename = saveFileDialog.FileName;
                Save(m_Filename);
                return true;
            }
            else
                return false;
        }

        private void mniExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Edit Menu Click Event Handlers
        //-------------------------------------------------------------------------
        private void mniUndo_Click(object sender, EventArgs e)
        {

        }

        private void mniRedo_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Centres the find window over this form. X is this form's left edge plus half its width
        /// minus half the find window's width. Example: Location.X 100, width 1000 and a find
        /// window 300 wide give 100 + 500 - 150 = 450. Both Find controls are disabled until
        /// FindFormClosed, so only one find window exists at a time.
        /// </summary>
        private void mniFind_Click(object sender, EventArgs e)
        {
            m_FindForm = new FindForm(this, new OnCloseFind(FindFormClosed));
            m_FindForm.Location = new System.Drawing.Point(Location.X + Size.Width/2 - m_FindForm.Size.Width/2,
                                                           Location.Y + Size.Height/2 - m_FindForm.Size.Height/2);
            m_FindForm.Show(this);
            mniFind.Enabled = tbbFind.Enabled = false;
        }

        /// <summary>
        /// Called by FindForm when it closes. Clearing m_FindForm stops LockControls,
        /// UnlockControls and MainForm_SizeChanged from touching the closed window.
        /// </summary>
        public void FindFormClosed()
        {
            mniFind.Enabled = tbbFind.Enabled = true;
            m_FindForm = null;
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Help Menu Click Event Handlers
        //-------------------------------------------------------------------------

        private void mniAbout_Click(object sender, EventArgs e)
        {
            new AboutForm().ShowDialog();
        }

        #endregion
        //-------------------------------------------------------------------------
        #region Tool Menu Click Event Handlers
        //-------------------------------------------------------------------------
        private void mniCompileToMSG_Click(object sender, EventArgs e)
        {
            // Shares saveFileDialog with Save As, so the "xml" default extension set in the
            // constructor also applies here.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                new MsgCompiler().CompileMessages(GenerateXmlDocument(), saveFileDialog.FileName);
            }
        }

        private void mniConvertToWebSiteResources_Click(object sender, EventArgs e)
        {
            // The forWeb flag makes each fragment go through Message.PrepareForWeb instead of
            // PrepareForSave.
            if (folderDialog.ShowDialog() == DialogResult.OK)
                WebSiteResourcesConverter.Export(GenerateXmlDocument(true), folderDialog.SelectedPath);
        }

        private void mniImportFromDatabase_Click(object sender, EventArgs e)
        {
            // Goes through the XmlDocument overload of Open. That overload clears m_Filename in
            // normal mode and does not reapply the saved visible-language list.
            Open(DbStringManager.Import(ConnectionString));
        }

        private void mniExportToDatabase_Click(object sender, EventArgs e)
        {
            DbStringManager.Export(m_LanguagesNode, m_MessagesNode, ConnectionString);
        }

        /// <summary>
        /// Read once from Settings/ConnectionString in settings.xml in the application folder, then
        /// cached. Any failure is rethrown as an ApplicationException with a localized prefix. On
        /// failure the cache stays empty, so the next read tries the file again.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                try
                {
                    if (m_ConnectionString.Length == 0)
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        // With no resolver, external references in the file such as a DTD are not
                        // fetched.
                        xmlDocument.XmlResolver = null;
                        xmlDocument.Load(Application.StartupPath + "\\settings.xml");
                        m_ConnectionString = xmlDocument.SelectSingleNode("Settings/ConnectionString").InnerText;
                    }
                }
                catch (Exception exception)
                {
                    throw new ApplicationException(ResManager.GetString("settingsReadingError") + exception.Message);
                }
                return m_ConnectionString;
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Tree Event Handlers
        //-------------------------------------------------------------------------
        private void Tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Ticking the Languages root sets every child to the same state. Each child change
            // raises this handler again, adding or removing that language's block. The messages
            // area is hidden during the cascade and shown afterwards. The visible-language file is
            // rewritten once per child and once more for the root.
            if (e.Node.Tag is Languages)
            {
                m_MessagePanel.MessagesPanelVisible = false;
                foreach (TreeNode node in e.Node.Nodes)
                    node.Checked = e.Node.Checked;
                m_MessagePanel.MessagesPanelVisible = true;
                SaveSelectedLanguages();
            }
            else if (e.Node.Tag is Language)
            {
                Language language = (Language)e.Node.Tag;
                if (e.Node.Checked)
                {
                    // Adds a block only when it is missing, so a repeated check, such as one from
                    // CheckLanguageNode, does not add a duplicate.
                    if (!m_MessagePanel.ContainLanguage(language.CompactName))
                        m_MessagePanel.AddMessageBlock(language);
                }
                else
                {
                    if (m_MessagePanel.ContainLanguage(language.CompactName))
                        m_MessagePanel.RemoveMessageBlock(language);
                }
                SaveSelectedLanguages();
            }
        }

        private void Tree_MouseDown(object sender, MouseEventArgs e)
        {
            // The right button selects the node under it when it goes down, before the context
            // menu opens, because the menu and the remove handlers all act on SelectedNode.
            if (e.Button == MouseButtons.Right && Tree.GetNodeAt(e.X, e.Y) != null)
                Tree.SelectedNode = Tree.GetNodeAt(e.X, e.Y);
        }

        /// <summary>
        /// The panel is chosen by the tag type. The Languages and Messages roots match none of the
        /// types and leave the current panel in place.
        /// </summary>
        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag is Language)
                ShowLanguagePanel((Language) e.Node.Tag);
            else
                if (e.Node.Tag is Message)
                    ShowMessagePanel((Message) e.Node.Tag);
                else
                    if (e.Node.Tag is MessageGroup)
                        ShowMessageGroupPanel((MessageGroup) e.Node.Tag);
            Tree.SelectedNode = e.Node;
        }

        private void ShowLanguagePanel(Language language)
        {
            SelectPanel(m_LanguagePanel);
            m_LanguagePanel.Language = language;
        }

        private void ShowMessagePanel(Message message)
        {
            m_MessagePanel.Message = message;
            SelectPanel(m_MessagePanel);
        }
        
        private void ShowMessageGroupPanel(MessageGroup messageGroup)
        {
            m_MessageGroupPanel.MessageGroup = messageGroup;
            SelectPanel(m_MessageGroupPanel);
        }

        /// <summary>
        /// The control is swapped only when a different panel is needed. Moving between two nodes
        /// of the same kind keeps the control and changes only its data.
        /// </summary>
        private void SelectPanel(UserControl panel)
        {
            if (!splitContainer.Panel2.Controls.Contains(panel))
            {
                splitContainer.Panel2.Controls.Clear();
                splitContainer.Panel2.Controls.Add(panel);
                panel.Dock = DockStyle.Fill;
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Menu and Toolbar Event Handlers
        //-------------------------------------------------------------------------
        
        private void miAddLanguage_Click(object sender, EventArgs e)
        {
            // Takes the first culture, in GetCultures order, whose LCID is not already in the
            // document. It fills the new Language with that culture's names and sets CharSet 1 and
            // Valid false. The same Language object is reused on each pass but is only stored on
            // the first match.
            Language language = new Language();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (!UsedLanguages.ContainsKey(culture.LCID))
                {
                    language.CompactName = Language.GetCompactName(culture.Name);
                    language.Id = culture.LCID;
                    language.EnglishName = culture.EnglishName;
                    language.Name = culture.NativeName;
                    language.CharSet = 1;
                    language.Valid = false;

                    TreeNode newTreeNode = Tree.AddNode(m_LanguagesNode, language.EnglishName, true, (int) NodeImage.Language);
                    newTreeNode.Tag = language;
                    AddLanguageToMessages(m_MessagesNode, language);

                    Tree.SelectedNode = language.TreeNode = newTreeNode;
                    language.RefreshNodeText();
                    language.RefreshIcon();
                    Changed = true;
                    return;
                }
            }
            // Reached only when every culture's LCID is already in use.
            MessageBox.Show(ResManager.GetString("allLanguageUsing"), ResManager.GetString("productName"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Walks the Messages branch recursively through groups and the root. Messages that already
        /// have this compact name are skipped, so their fragments and the counter stay as they are.
        /// </summary>
        private void AddLanguageToMessages(TreeNode parentNode, Language language)
        {
            if (parentNode.Tag is Message)
            {
                Message message = (Message)parentNode.Tag;
                if (!message.Messages.ContainsKey(language.CompactName))
                {
                    message.Messages[language.CompactName] = string.Empty;
                    message.Todo[language.CompactName] = true;
                    ++language.TodoMessageCounter;
                    message.RefreshIcon();
                }
            }
            else if ((parentNode.Tag is MessageGroup) || (parentNode.Tag is Messages))
                foreach (TreeNode node in parentNode.Nodes)
                    AddLanguageToMessages(node, language);
        }

        private void miRemoveLanguage_Click(object sender, EventArgs e)
        {
            // Acts on the selected node, which Tree_MouseDown has set for a right click. The
            // context menu offers this command only on Language nodes.
            Language language = Tree.SelectedNode.Tag as Language;
            // Name holds the culture's native name, so a language whose native name begins with
            // "English" is refused.
            if (language.Name.IndexOf("English") == 0)
            {
                MessageBox.Show(ResManager.GetString("CannotDelete"), ResManager.GetString("WarningCaption"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                RemoveLanguageFromMessages(m_MessagesNode, language.CompactName);

                if (m_MessagePanel.ContainLanguage(language.CompactName))
                    m_MessagePanel.RemoveMessageBlock(language);
                Tree.SelectedNode.Remove();
                // Mono selects no neighbour after a removal, so the parent is selected.
                Tree.SelectedNode = m_LanguagesNode;
                Changed = true;
            }
        }

        private void RemoveLanguageFromMessages(TreeNode parentNode, string languageCompactName)
        {
            if (parentNode.Tag is Message)
            {
                Message message = (Message)parentNode.Tag;
                if (message.Messages.ContainsKey(languageCompactName))
                    message.Messages.Remove(languageCompactName);
                if (message.Todo.ContainsKey(languageCompactName))
                    message.Todo.Remove(languageCompactName);
                message.RefreshIcon();
            }
            else if ((parentNode.Tag is MessageGroup) || (parentNode.Tag is Messages))
                foreach (TreeNode node in parentNode.Nodes)
                    RemoveLanguageFromMessages(node, languageCompactName);
        }

        private void miAddMessage_Click(object sender, EventArgs e)
        {
            Message message = new Message();
            message.Name = "NewMessage";
            TreeNode newTreeNode = Tree.AddNode(ParentNodeForNewMessage, message.Name, false, (int) NodeImage.Message);
            newTreeNode.Tag = message;
            message.TreeNode = newTreeNode;

            foreach (TreeNode node in m_LanguagesNode.Nodes)
            {
                Language language = (Language)node.Tag;
                message.Messages[language.CompactName] = string.Empty;
                message.Todo[language.CompactName] = true;
                ++language.TodoMessageCounter;
                node.SelectedImageIndex = node.ImageIndex = (int) NodeImage.TodoLanguage;
                language.RefreshNodeText();
            }
            message.RefreshIcon();
            Tree.SelectedNode = newTreeNode;
            Changed = true;
        }

        /// <summary>
        /// Selecting a Language, the Languages root or the Messages root puts the new item at the
        /// top of the Messages branch. Selecting a message makes the new item its sibling.
        /// Selecting a group makes the new item its child. Example: with msg1 inside GroupA
        /// selected, the new message goes into GroupA. Any other tag throws.
        /// </summary>
        private TreeNode ParentNodeForNewMessage
        {
            get
            {
                if (Tree.SelectedNode.Tag is Language || Tree.SelectedNode.Tag is Languages || Tree.SelectedNode.Tag is Messages)
                    return m_MessagesNode;
                else if (Tree.SelectedNode.Tag is Message)
                    return Tree.SelectedNode.Parent;
                else if (Tree.SelectedNode.Tag is MessageGroup)
                    return Tree.SelectedNode;
                else
                    throw new ApplicationException(ResManager.GetString("parentNodeNotSelected"));
            }
        }

        private void miRemoveMessage_Click(object sender, EventArgs e)
        {
            // The parent is read first, because the selected node is detached by RemoveMessage.
            TreeNode parent = Tree.SelectedNode.Parent;
            RemoveMessage((Message)Tree.SelectedNode.Tag);
            Tree.SelectedNode = parent;
            // RemoveMessage lowers the counters, and this call updates each language's icon and
            // text to match.
            RefreshLanguageNodes();
            Changed = true;
        }

        private void RemoveMessage(Message message)
        {
            foreach (TreeNode node in m_LanguagesNode.Nodes)
            {
                Language language = (Language)node.Tag;
                if (message.Todo.ContainsKey(language.CompactName))
                    language.TodoMessageCounter--;
            }
            message.TreeNode.Remove();
        }

        /// <summary>
        /// Groups hold no fragments, so no language counters change. The placeholder name and
        /// condition are what GenerateXmlDocument writes until they are edited.
        /// </summary>
        private void miAddMessageGroup_Click(object sender, EventArgs e)
        {
            MessageGroup messageGroup = new MessageGroup("NewMessageGroup", "NewMessageGroupCondition");
            TreeNode newTreeNode = Tree.AddNode(ParentNodeForNewMessage, messageGroup.Name, false, (int) NodeImage.EmptyNode);
            newTreeNode.Tag = messageGroup;
            Tree.SelectedNode = messageGroup.TreeNode = newTreeNode;
            Changed = true;
        }

        private void miRemoveMessageGroup_Click(object sender, EventArgs e)
        {
            // The parent is captured before RemoveMessageGroup detaches the selected node.
            TreeNode parent = Tree.SelectedNode.Parent;
            RemoveMessageGroup(Tree.SelectedNode);
            Tree.SelectedNode = parent;
            RefreshLanguageNodes();
            Changed = true;
        }

        private void RemoveMessageGroup(TreeNode parentNode)
        {
            // The child collection is copied first, because removing nodes while enumerating
            // TreeNodeCollection itself would change it underneath the loop. Messages at any depth
            // lower their languages' counters before the group node goes.
            foreach (TreeNode node in new ArrayList(parentNode.Nodes))
            {
                if (node.Tag is Message)
                    RemoveMessage((Message)node.Tag);
                else
                    if (node.Tag is MessageGroup)
                        RemoveMessageGroup(node);
            }
            parentNode.Remove();
        }

        private void RefreshLanguageNodes()
        {
            foreach (TreeNode node in m_LanguagesNode.Nodes)
            {
                Language language = (Language)node.Tag;
                if (language.TodoMessageCounter == 0)
                    node.SelectedImageIndex = node.ImageIndex = (int)NodeImage.Language;
                else
                    node.SelectedImageIndex = node.ImageIndex = (int)NodeImage.TodoLanguage;
                language.RefreshNodeText();
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Open and Save
        //-------------------------------------------------------------------------

        private void Open(string filename)
        {
            // A cancelled save prompt keeps the open document, and with it its file name; the file
            // is read after the prompt, so a saved edit of that same file is read too.
            if (!TryCloseDocument())
                return;
            // With no resolver, external references in the file are not fetched.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(filename);
            // The overload calls TryCloseDocument again. CloseDocument has already cleared
            // Changed, so that second call closes without asking.
            Open(xmlDocument);
            // Set after Open(XmlDocument), which clears m_Filename in normal mode.
            if (!SimpleMode)
                m_Filename = filename;
            // Runs after the tree is built. Each node it checks raises Tree_AfterCheck, which adds
            // that language's block to the message panel.
            LoadAndSetSelectedLanguages();
        }

        private void Open(XmlDocument doc)
        {
            if (!TryCloseDocument())
                return;
            CreateMainNodes();
            if (!SimpleMode)
                m_Filename = string.Empty;

            // The file must contain Messages/Languages and Messages/Messages. Every non-comment
            // child of Languages becomes one Language node.
            foreach (XmlNode xmlLanguageNode in doc.SelectSingleNode("Messages/Languages").ChildNodes)
            {
                if (xmlLanguageNode.NodeType == XmlNodeType.Comment)
                    continue;
                Language language = new Language(xmlLanguageNode);
                TreeNode treeLanguageNode = Tree.AddNode(m_LanguagesNode, language.EnglishName, true, (int) NodeImage.Language);
                treeLanguageNode.Tag = language;
                language.TreeNode = treeLanguageNode;
            }

            // The counts are reset for each load. The name map is taken only after the language
            // nodes exist, because each Message is built with it.
            m_TodoLanguages.Clear();
            m_LanguageCompactNames = LanguageEnglishNames;
            CreateMessageTree(m_MessagesNode, doc.SelectSingleNode("Messages/Messages").ChildNodes);
            
            foreach (TreeNode node in m_LanguagesNode.Nodes)
            {
                Language language = (Language)node.Tag;
                if (m_TodoLanguages.ContainsKey(language.CompactName))
                {
                    node.ImageIndex = node.SelectedImageIndex = (int) NodeImage.TodoLanguage;
                    language.TodoMessageCounter = (int)m_TodoLanguages[language.CompactName];
                }
                language.RefreshNodeText();
            }

            Tree.Sort();
            Tree.Sort();
            Tree.SelectedNode = m_LanguagesNode;
        }

        /// <summary>
        /// Element names beginning with "msg" become messages. Condition elements are group data,
        /// not nodes. Any other non-comment element becomes a group named after the element, and
        /// the walk recurses into it. Example:
        /// &lt;Errors&gt;&lt;Condition&gt;x&lt;/Condition&gt;&lt;msgFoo/&gt;&lt;/Errors&gt; gives
        /// group "Errors" with condition "x" and one message child.
        /// </summary>
        private void CreateMessageTree(TreeNode parentNode, XmlNodeList childNodes)
        {
            foreach (XmlNode xmlMessageNode in childNodes)
                if (xmlMessageNode.Name.StartsWith("msg"))
                {
                    if (xmlMessageNode.NodeType == XmlNodeType.Comment)
                        continue;
                    Message message = new Message(xmlMessageNode, m_LanguageCompactNames);
                    TreeNode treeMessageNode = Tree.AddNode(parentNode, message.Name, false, (int) NodeImage.Message);

                    treeMessageNode.Tag = message;
                    message.TreeNode = treeMessageNode;
                    message.RefreshIcon();
                    
                    // Подсчитываем кол-во сообщений не отмеченных на перевод
                    foreach(string languageCompactName in message.Todo.Keys)
                    {
                        int todoMessageCounter = 0;
                        if (m_TodoLanguages.ContainsKey(languageCompactName))
                            todoMessageCounter = (int) m_TodoLanguages[languageCompactName];
                        todoMessageCounter++;
                        m_TodoLanguages[languageCompactName] = todoMessageCounter;
                    }
                }
                else if (xmlMessageNode.Name != "Condition" && xmlMessageNode.NodeType != XmlNodeType.Comment)
                {
                    TreeNode treeMessageGroupNode = Tree.AddNode(parentNode, xmlMessageNode.Name, false, (int) NodeImage.EmptyNode);
                    string condition = string.Empty;
                    if (xmlMessageNode.SelectSingleNode("./Condition") != null)
                        condition = xmlMessageNode.SelectSingleNode("./Condition").InnerText;
                    MessageGroup messageGroup = new MessageGroup(xmlMessageNode.Name, condition);
                    treeMessageGroupNode.Tag = messageGroup;
                    messageGroup.TreeNode = treeMessageGroupNode;
                    CreateMessageTree(treeMessageGroupNode, xmlMessageNode.ChildNodes);
                }
        }

        /// <summary>
        /// Clearing Changed also greys out the Save controls.
        /// </summary>
        private void Save(string fileName)
        {
            GenerateXmlDocument().Save(fileName);
            Changed = false;
        }

        private XmlDocument GenerateXmlDocument()
        {
            return GenerateXmlDocument(false);
        }
        /// <summary>
        /// A Languages element holds one element per language, named by its CompactName. The
        /// messages tree follows it. The Id is written as four hex digits, so LCID 1049 becomes
        /// "0x0419".
        /// </summary>
        private XmlDocument GenerateXmlDocument(bool forWeb)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode rootNode = doc.CreateElement("Messages");
            doc.AppendChild(rootNode);

            XmlNode languagesNode = doc.CreateElement("Languages");
            rootNode.AppendChild(languagesNode);

            foreach (TreeNode node in m_LanguagesNode.Nodes)
            {
                Language language = (Language) node.Tag;
                XmlNode languageNode = CreateAndAddXmlNode(doc, languagesNode, language.CompactName, "");
                CreateAndAddXmlNode(doc, languageNode, "Id", string.Format("0x{0:X4}", language.Id));
                CreateAndAddXmlNode(doc, languageNode, "EnglishName", language.EnglishName);
                CreateAndAddXmlNode(doc, languageNode, "Name", language.Name);
                CreateAndAddXmlNode(doc, languageNode, "CharSet", language.CharSet.ToString());
                CreateAndAddXmlNode(doc, languageNode, "Valid", language.Valid.ToString());
            }

            AppendMessageNode(doc, rootNode, m_MessagesNode, forWeb);

            return doc;
        }

        /// <summary>
        /// Recursive writer that mirrors CreateMessageTree. A message element is named "msg" plus
        /// the message name, which is the prefix the loader looks for. A group writes its Condition
        /// element before its children. Nodes of any other tag, and their subtrees, produce
        /// nothing.
        /// </summary>
        private void AppendMessageNode(XmlDocument doc, XmlNode parentNode, TreeNode treeNode, bool forWeb)
        {
            XmlNode childParent = null;
            // Если это сообщение, то создаем узлы для каждого фрагмента сообщения
            if (treeNode.Tag is Message)
            {
                Message message = (Message) treeNode.Tag;
                childParent = CreateAndAddXmlNode(doc, parentNode, "msg" + message.Name, "");

                foreach (DictionaryEntry attribute in message.Attributes)
                {
                    XmlAttribute newAttribute = doc.CreateAttribute((string)attribute.Key);
                    newAttribute.Value = (string) attribute.Value;
                    childParent.Attributes.Append(newAttribute);
                }
                // The message comment is written as an XML comment, and NewComment becomes a
                // Comment element only when it is not empty.
                childParent.AppendChild(doc.CreateComment(message.Comment));
                if (message.NewComment.Length != 0)
                    CreateAndAddXmlNode(doc, childParent, "Comment", message.NewComment);
                // Eight hex digits are used here, so Id 42 becomes "0x0000002A".
                CreateAndAddXmlNode(doc, childParent, "Id", string.Format("0x{0:X8}", message.Id));
                List<string> keys = new List<string>();
                foreach (string key in message.Messages.Keys)
                    keys.Add(key);
                // The fragments are sorted by language key, so the output order does not depend on
                // Hashtable order.
                keys.Sort();
                foreach (string key in keys)
                {
                    string messageFragment = (string)message.Messages[key];
                    XmlNode node = CreateAndAddXmlNode(doc, childParent, key, (forWeb) ? Message.PrepareForWeb(messageFragment) : Message.PrepareForSave(messageFragment));

                    bool todo = message.Todo.ContainsKey(key);
                    XmlAttribute xmlAttr = doc.CreateAttribute("todo");
                    xmlAttr.Value = (todo) ? "1" : "0";
                    node.Attributes.Append(xmlAttr);
                }
            }
            else if (treeNode.Tag is MessageGroup)
            {
                MessageGroup messageGroup = (MessageGroup) treeNode.Tag;
                childParent = CreateAndAddXmlNode(doc, parentNode, messageGroup.Name, "");
                CreateAndAddXmlNode(doc, childParent, "Condition", messageGroup.Condition);
            }
            else if (treeNode.Tag is Messages)
            {
                childParent = CreateAndAddXmlNode(doc, parentNode, "Messages", "");
            }

            if (childParent != null)
                foreach (TreeNode node in treeNode.Nodes)
                    AppendMessageNode(doc, childParent, node, forWeb);
        }

        /// <summary>
        /// Value is set through InnerText, so XML special characters in it are escaped when the
        /// document is written.
        /// </summary>
        private XmlNode CreateAndAddXmlNode(XmlDocument doc, XmlNode parentNode, string name, string value)
        {
            XmlNode resultNode = doc.CreateElement(name);
            resultNode.InnerText = value;
            parentNode.AppendChild(resultNode);
            return resultNode;
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Tree Management Functions
        //-------------------------------------------------------------------------
        private void CreateMainNodes()
        {
            // Called only after the tree has been cleared, because these nodes are added at the
            // top level. The new Messages root is handed to the language panel, and it becomes the
            // selected node.
            m_LanguagesNode = Tree.AddNode("Languages", true, (int) NodeImage.EmptyNode);
            m_LanguagesNode.Tag = new Languages();
            m_MessagesNode = Tree.AddNode("Messages", false, (int) NodeImage.EmptyNode);
            m_MessagesNode.Tag = new Messages();
            m_LanguagePanel.MessagesNode = m_MessagesNode;
            Tree.SelectedNode = m_MessagesNode;
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Try Close
        //-------------------------------------------------------------------------
        private bool TryCloseDocument()
        {
            // Returns true once the document has been closed. Yes saves, going through Save As
            // when there is no file name, and a cancelled Save As keeps the document. No discards
            // the changes. Cancel keeps everything. An unchanged document closes without asking.
            bool res = true;
            if (Changed)
            {
                switch (MessageBox.Show(ResManager.GetString("saveChanges"), ResManager.GetString("productName"),
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        if (m_Filename.Length == 0)
                            res = SaveAs();
                        else
                            Save(m_Filename);
                        if (res)
                        {
                            CloseDocument();
                            return true;
                        }
                        else
                            return false;
                    case DialogResult.No:
                        CloseDocument();
                        return true;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            CloseDocument();
            return true;
        }

        /// <summary>
        /// Changed is cleared first, so a later TryCloseDocument in the same flow does not ask
        /// again; Open(string) followed by Open(XmlDocument) is one such flow.
        /// </summary>
        private void CloseDocument()
        {
            Changed = false;
            Tree.Nodes.Clear();
            splitContainer.Panel2.Controls.Clear();
            m_MessagePanel.Clear();
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Tree Context Menu Events
        //-------------------------------------------------------------------------
        private void cmTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every item is hidden first and then shown again by the kind of the selected node.
            // The selected node is the one Tree_MouseDown picked under the right click. The
            // separator appears only when a remove item sits below an add item.
            cmiAddLanguage.Visible = false;
            cmiAddMessage.Visible = false;
            cmiAddMessageGroup.Visible = false;
            cmiRemoveLanguage.Visible = false;
            cmiRemoveMessage.Visible = false;
            cmiRemoveMessageGroup.Visible = false;

            // Normal mode offers add commands on the message side and remove on the selected
            // message or group. Reduced mode cancels the menu on message-side nodes.
            if (!SimpleMode)
            {
                cmiSeparator.Visible = false;
                if ((Tree.SelectedNode.Tag is Messages) || (Tree.SelectedNode.Tag is MessageGroup) || (Tree.SelectedNode.Tag is Message))
                {
                    cmiAddMessage.Visible = true;
                    cmiAddMessageGroup.Visible = true;
                }
                if (Tree.SelectedNode.Tag is Message)
                {
                    cmiRemoveMessage.Visible = true;
                    cmiSeparator.Visible = true;
                }
                if (Tree.SelectedNode.Tag is MessageGroup)
                {
                    cmiRemoveMessageGroup.Visible = true;
                    cmiSeparator.Visible = true;
                }
            }
            else
            {
                if ((Tree.SelectedNode.Tag is Messages) || (Tree.SelectedNode.Tag is MessageGroup) || (Tree.SelectedNode.Tag is Message))
                    e.Cancel = true;
            }

            // Language-side nodes get Add Language in both modes, and a Language node also gets
            // Remove.
            if ((Tree.SelectedNode.Tag is Languages) || (Tree.SelectedNode.Tag is Language))
            {
                cmiSeparator.Visible = false;
                cmiAddLanguage.Visible = true;
            }
            if (Tree.SelectedNode.Tag is Language)
            {
                cmiRemoveLanguage.Visible = true;
                cmiSeparator.Visible = true;
            }
        }

        #endregion
        //-------------------------------------------------------------------------
        #region Selected Languages Management
        //-------------------------------------------------------------------------

        private void SaveSelectedLanguages()
        {
            // The dictionary keeps only checked languages and drops duplicate names. The file is
            // overwritten with one compact name per line.
            Dictionary<string, bool> visibleLanguageCompactNames = new Dictionary<string, bool>();
            foreach (TreeNode node in m_LanguagesNode.Nodes)
                if (node.Checked)
                {
                    Language language = (Language)node.Tag;
                    visibleLanguageCompactNames[language.CompactName] = true;
                }
            using (StreamWriter writer = new StreamWriter(ConfigFileName, false))
                foreach (string languageCompactName in visibleLanguageCompactNames.Keys)
                    writer.WriteLine(languageCompactName);
        }

        private void LoadAndSetSelectedLanguages()
        {
            // With no file saved yet, the check boxes are left as they are.
            if (!File.Exists(ConfigFileName))
                return;
            Dictionary<string, bool> visibleLanguageCompactNames = new Dictionary<string, bool>();
            foreach (string line in File.ReadAllLines(ConfigFileName))
                if (line.Length != 0)
                    visibleLanguageCompactNames[line] = true;
            // Languages that are not listed are unchecked. Each changed check raises
            // Tree_AfterCheck, which also rewrites the file.
            foreach (TreeNode node in m_LanguagesNode.Nodes)
            {
                Language language = (Language)node.Tag;
                node.Checked = visibleLanguageCompactNames.ContainsKey(language.CompactName);
            }
        }

        /// <summary>
        /// Holds plain text lines in the application folder, written by SaveSelectedLanguages.
        /// </summary>
        private string ConfigFileName
        {
            get
            {
                return Application.StartupPath + "\\config.bin";
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Search
        //-------------------------------------------------------------------------
        private void FlattenTree(TreeNode parentNode)
        {
            // Pre-order walk. Every container node is listed before its children, and messages are
            // leaves. Example: Messages > GroupA > msg1, then msg2 at the top level, gives
            // [Messages, GroupA, msg1, msg2].
            if (parentNode.Tag is Message)
                m_FlattenedTree.Add(parentNode);
            else
            {
                m_FlattenedTree.Add(parentNode);
                foreach (TreeNode node in parentNode.Nodes)
                    FlattenTree(node);
            }
        }
        #endregion
        //-------------------------------------------------------------------------
        #region Helper Functions
        //-------------------------------------------------------------------------
        private void CheckLanguageNode(string languageCompactName)
        {
            // Only unchecked nodes are ticked, so Tree_AfterCheck runs once for each language
            // newly made visible.
            foreach (TreeNode node in m_LanguagesNode.Nodes)
            {
                Language language = node.Tag as Language;
                if ((language.CompactName == languageCompactName) && (!node.Checked))
                    node.Checked = true;
            }
        }

        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // The find window is hidden when this form is minimized and shown again on any other
            // size change.
            if (m_FindForm != null)
            {
                if (WindowState == FormWindowState.Minimized)
                    m_FindForm.Hide();
                else
                    m_FindForm.Show();
            }
        }
        #endregion

        private void ReplaceLanguageCompactName(TreeNode parentNode, string oldCompactName, string newCompactName)
        {
            if (parentNode.Tag is Message)
            {
                Message message = (Message)parentNode.Tag;
                Hashtable messages = new Hashtable();
                Hashtable todo = new Hashtable();
                foreach (string languageCompactName in message.Messages.Keys)
                    if (languageCompactName == oldCompactName)
                    {
                        messages[newCompactName] = message.Messages[languageCompactName];
                        if (message.Todo.ContainsKey(languageCompactName))
                            todo[newCompactName] = true;
                    }
                    else
                    {
                        messages[languageCompactName] = message.Messages[languageCompactName];
                        if (message.Todo.ContainsKey(languageCompactName))
                            todo[languageCompactName] = true;
                    }
                message.Messages = messages;
                message.Todo = todo;
            }
            else if ((parentNode.Tag is MessageGroup) || (parentNode.Tag is Messages))
            {
                foreach (TreeNode node in parentNode.Nodes)
                    ReplaceLanguageCompactName(node, oldCompactName, newCompactName);
            }
        }
    }
}
