namespace ProtectionStudio.MessageEditor
{
    public partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.Tree = new ProtectionStudio.MessageEditor.MixedTreeView();
            this.cmTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmiAddLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiAddMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiAddMessageGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cmiRemoveLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiRemoveMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.cmiRemoveMessageGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.ilTreeNodes = new System.Windows.Forms.ImageList(this.components);
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.tbbNewDocument = new System.Windows.Forms.ToolStripButton();
            this.tbbOpen = new System.Windows.Forms.ToolStripButton();
            this.tbbSave = new System.Windows.Forms.ToolStripButton();
            this.tbbSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbUndo = new System.Windows.Forms.ToolStripButton();
            this.tbbRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbAddLanguage = new System.Windows.Forms.ToolStripButton();
            this.tbbAddMessage = new System.Windows.Forms.ToolStripButton();
            this.tbbAddMessageGroup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbFind = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ilToolbar = new System.Windows.Forms.ImageList(this.components);
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mniNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mniOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mniSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mniExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mniUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mniFind = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.miAddLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.miAddMessageGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCompileToMSG = new System.Windows.Forms.ToolStripMenuItem();
            this.mniConvertToWebSiteResources = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mniImportFromDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExportToDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mniAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.cmTree.SuspendLayout();
            this.toolBar.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
            this.splitContainer.Panel1.Controls.Add(this.Tree);
            this.splitContainer.Panel2.AccessibleDescription = null;
            this.splitContainer.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
            this.splitContainer.Panel2.BackgroundImage = null;
            this.splitContainer.Panel2.Font = null;
            // 
            // Tree
            // 
            resources.ApplyResources(this.Tree, "Tree");
            this.Tree.BackgroundImage = null;
            this.Tree.CheckBoxes = true;
            this.Tree.ContextMenuStrip = this.cmTree;
            this.Tree.Font = null;
            this.Tree.HideSelection = false;
            this.Tree.ImageList = this.ilTreeNodes;
            this.Tree.Name = "Tree";
            this.Tree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.Tree_AfterCheck);
            this.Tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.Tree_AfterSelect);
            this.Tree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Tree_MouseDown);
            // 
            // cmTree
            // 
            resources.ApplyResources(this.cmTree, "cmTree");
            this.cmTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmiAddLanguage,
            this.cmiAddMessage,
            this.cmiAddMessageGroup,
            this.cmiSeparator,
            this.cmiRemoveLanguage,
            this.cmiRemoveMessage,
            this.cmiRemoveMessageGroup});
            this.cmTree.Name = "cmTree";
            this.cmTree.Opening += new System.ComponentModel.CancelEventHandler(this.cmTree_Opening);
            // 
            // cmiAddLanguage
            // 
            resources.ApplyResources(this.cmiAddLanguage, "cmiAddLanguage");
            this.cmiAddLanguage.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.language;
            this.cmiAddLanguage.Name = "cmiAddLanguage";
            this.cmiAddLanguage.Click += new System.EventHandler(this.miAddLanguage_Click);
            // 
            // cmiAddMessage
            // 
            resources.ApplyResources(this.cmiAddMessage, "cmiAddMessage");
            this.cmiAddMessage.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.message;
            this.cmiAddMessage.Name = "cmiAddMessage";
            this.cmiAddMessage.Click += new System.EventHandler(this.miAddMessage_Click);
            // 
            // cmiAddMessageGroup
            // 
            resources.ApplyResources(this.cmiAddMessageGroup, "cmiAddMessageGroup");
            this.cmiAddMessageGroup.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.empty_node;
            this.cmiAddMessageGroup.Name = "cmiAddMessageGroup";
            this.cmiAddMessageGroup.Click += new System.EventHandler(this.miAddMessageGroup_Click);
            // 
            // cmiSeparator
            // 
            resources.ApplyResources(this.cmiSeparator, "cmiSeparator");
            this.cmiSeparator.Name = "cmiSeparator";
            // 
            // cmiRemoveLanguage
            // 
            resources.ApplyResources(this.cmiRemoveLanguage, "cmiRemoveLanguage");
            this.cmiRemoveLanguage.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.remove_language;
            this.cmiRemoveLanguage.Name = "cmiRemoveLanguage";
            this.cmiRemoveLanguage.Click += new System.EventHandler(this.miRemoveLanguage_Click);
            // 
            // cmiRemoveMessage
            // 
            resources.ApplyResources(this.cmiRemoveMessage, "cmiRemoveMessage");
            this.cmiRemoveMessage.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.remove_message;
            this.cmiRemoveMessage.Name = "cmiRemoveMessage";
            this.cmiRemoveMessage.Click += new System.EventHandler(this.miRemoveMessage_Click);
            // 
            // cmiRemoveMessageGroup
            // 
            resources.ApplyResources(this.cmiRemoveMessageGroup, "cmiRemoveMessageGroup");
            this.cmiRemoveMessageGroup.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.remove_empty_node;
            this.cmiRemoveMessageGroup.Name = "cmiRemoveMessageGroup";
            this.cmiRemoveMessageGroup.Click += new System.EventHandler(this.miRemoveMessageGroup_Click);
            // 
            // ilTreeNodes
            // 
            this.ilTreeNodes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeNodes.ImageStream")));
            this.ilTreeNodes.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTreeNodes.Images.SetKeyName(0, "empty_node.bmp");
            this.ilTreeNodes.Images.SetKeyName(1, "language.bmp");
            this.ilTreeNodes.Images.SetKeyName(2, "todo_language.bmp");
            this.ilTreeNodes.Images.SetKeyName(3, "languages.bmp");
            this.ilTreeNodes.Images.SetKeyName(4, "todo_languages.bmp");
            this.ilTreeNodes.Images.SetKeyName(5, "message.bmp");
            this.ilTreeNodes.Images.SetKeyName(6, "todo_message.bmp");
            this.ilTreeNodes.Images.SetKeyName(7, "messages.bmp");
            this.ilTreeNodes.Images.SetKeyName(8, "todo_messages.bmp");
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Font = null;
            this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbNewDocument,
            this.tbbOpen,
            this.tbbSave,
            this.tbbSaveAs,
            this.toolStripSeparator1,
            this.tbbUndo,
            this.tbbRedo,
            this.toolStripSeparator2,
            this.tbbAddLanguage,
            this.tbbAddMessage,
            this.tbbAddMessageGroup,
            this.toolStripSeparator4,
            this.tbbFind,
            this.toolStripSeparator3});
            this.toolBar.Name = "toolBar";
            // 
            // tbbNewDocument
            // 
            resources.ApplyResources(this.tbbNewDocument, "tbbNewDocument");
            this.tbbNewDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbNewDocument.Image = global::ProtectionStudio.MessageEditor.Properties.Resources._new;
            this.tbbNewDocument.Name = "tbbNewDocument";
            this.tbbNewDocument.Click += new System.EventHandler(this.mniNew_Click);
            // 
            // tbbOpen
            // 
            resources.ApplyResources(this.tbbOpen, "tbbOpen");
            this.tbbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbOpen.Name = "tbbOpen";
            this.tbbOpen.Click += new System.EventHandler(this.mniOpen_Click);
            // 
            // tbbSave
            // 
            resources.ApplyResources(this.tbbSave, "tbbSave");
            this.tbbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbSave.Name = "tbbSave";
            this.tbbSave.Click += new System.EventHandler(this.mniSave_Click);
            // 
            // tbbSaveAs
            // 
            resources.ApplyResources(this.tbbSaveAs, "tbbSaveAs");
            this.tbbSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbSaveAs.Name = "tbbSaveAs";
            this.tbbSaveAs.Click += new System.EventHandler(this.mniSaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // tbbUndo
            // 
            resources.ApplyResources(this.tbbUndo, "tbbUndo");
            this.tbbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbUndo.Name = "tbbUndo";
            this.tbbUndo.Click += new System.EventHandler(this.mniUndo_Click);
            // 
            // tbbRedo
            // 
            resources.ApplyResources(this.tbbRedo, "tbbRedo");
            this.tbbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbRedo.Name = "tbbRedo";
            this.tbbRedo.Click += new System.EventHandler(this.mniRedo_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tbbAddLanguage
            // 
            resources.ApplyResources(this.tbbAddLanguage, "tbbAddLanguage");
            this.tbbAddLanguage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbAddLanguage.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.language;
            this.tbbAddLanguage.Name = "tbbAddLanguage";
            this.tbbAddLanguage.Click += new System.EventHandler(this.miAddLanguage_Click);
            // 
            // tbbAddMessage
            // 
            resources.ApplyResources(this.tbbAddMessage, "tbbAddMessage");
            this.tbbAddMessage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbAddMessage.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.message;
            this.tbbAddMessage.Name = "tbbAddMessage";
            this.tbbAddMessage.Click += new System.EventHandler(this.miAddMessage_Click);
            // 
            // tbbAddMessageGroup
            // 
            resources.ApplyResources(this.tbbAddMessageGroup, "tbbAddMessageGroup");
            this.tbbAddMessageGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbAddMessageGroup.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.empty_node;
            this.tbbAddMessageGroup.Name = "tbbAddMessageGroup";
            this.tbbAddMessageGroup.Click += new System.EventHandler(this.miAddMessageGroup_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // tbbFind
            // 
            resources.ApplyResources(this.tbbFind, "tbbFind");
            this.tbbFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbFind.Name = "tbbFind";
            this.tbbFind.Click += new System.EventHandler(this.mniFind_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // ilToolbar
            // 
            this.ilToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilToolbar.ImageStream")));
            this.ilToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.ilToolbar.Images.SetKeyName(0, "open.ico");
            this.ilToolbar.Images.SetKeyName(1, "save.ico");
            this.ilToolbar.Images.SetKeyName(2, "save_as.ico");
            this.ilToolbar.Images.SetKeyName(3, "import.ico");
            this.ilToolbar.Images.SetKeyName(4, "undo.ico");
            this.ilToolbar.Images.SetKeyName(5, "redo.ico");
            this.ilToolbar.Images.SetKeyName(6, "search.ico");
            this.ilToolbar.Images.SetKeyName(7, "delete.ico");
            this.ilToolbar.Images.SetKeyName(8, "new.ico");
            this.ilToolbar.Images.SetKeyName(9, "remove_empty_node.bmp");
            this.ilToolbar.Images.SetKeyName(10, "remove_language.bmp");
            this.ilToolbar.Images.SetKeyName(11, "remove_message.bmp");
            this.ilToolbar.Images.SetKeyName(12, "empty_node.bmp");
            this.ilToolbar.Images.SetKeyName(13, "language.bmp");
            this.ilToolbar.Images.SetKeyName(14, "message.bmp");
            // 
            // mainMenu
            // 
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.Font = null;
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuTools,
            this.mnuHelp});
            this.mainMenu.Name = "mainMenu";
            // 
            // mnuFile
            // 
            resources.ApplyResources(this.mnuFile, "mnuFile");
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniNew,
            this.mniOpen,
            this.mniSeparator1,
            this.mniSave,
            this.mniSaveAs,
            this.mniSeparator2,
            this.mniExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.ShortcutKeyDisplayString = null;
            // 
            // mniNew
            // 
            resources.ApplyResources(this.mniNew, "mniNew");
            this.mniNew.Image = global::ProtectionStudio.MessageEditor.Properties.Resources._new;
            this.mniNew.Name = "mniNew";
            this.mniNew.Click += new System.EventHandler(this.mniNew_Click);
            // 
            // mniOpen
            // 
            resources.ApplyResources(this.mniOpen, "mniOpen");
            this.mniOpen.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.open;
            this.mniOpen.Name = "mniOpen";
            this.mniOpen.Click += new System.EventHandler(this.mniOpen_Click);
            // 
            // mniSeparator1
            // 
            resources.ApplyResources(this.mniSeparator1, "mniSeparator1");
            this.mniSeparator1.Name = "mniSeparator1";
            // 
            // mniSave
            // 
            resources.ApplyResources(this.mniSave, "mniSave");
            this.mniSave.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.save;
            this.mniSave.Name = "mniSave";
            this.mniSave.Click += new System.EventHandler(this.mniSave_Click);
            // 
            // mniSaveAs
            // 
            resources.ApplyResources(this.mniSaveAs, "mniSaveAs");
            this.mniSaveAs.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.save_as;
            this.mniSaveAs.Name = "mniSaveAs";
            this.mniSaveAs.Click += new System.EventHandler(this.mniSaveAs_Click);
            // 
            // mniSeparator2
            // 
            resources.ApplyResources(this.mniSeparator2, "mniSeparator2");
            this.mniSeparator2.Name = "mniSeparator2";
            // 
            // mniExit
            // 
            resources.ApplyResources(this.mniExit, "mniExit");
            this.mniExit.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.Exit;
            this.mniExit.Name = "mniExit";
            this.mniExit.ShortcutKeyDisplayString = null;
            this.mniExit.Click += new System.EventHandler(this.mniExit_Click);
            // 
            // mnuEdit
            // 
            resources.ApplyResources(this.mnuEdit, "mnuEdit");
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniUndo,
            this.mniRedo,
            this.toolStripMenuItem4,
            this.mniFind,
            this.toolStripMenuItem5,
            this.miAddLanguage,
            this.miAddMessage,
            this.miAddMessageGroup});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.ShortcutKeyDisplayString = null;
            // 
            // mniUndo
            // 
            resources.ApplyResources(this.mniUndo, "mniUndo");
            this.mniUndo.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.undo;
            this.mniUndo.Name = "mniUndo";
            this.mniUndo.Click += new System.EventHandler(this.mniUndo_Click);
            // 
            // mniRedo
            // 
            resources.ApplyResources(this.mniRedo, "mniRedo");
            this.mniRedo.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.redo;
            this.mniRedo.Name = "mniRedo";
            this.mniRedo.Click += new System.EventHandler(this.mniRedo_Click);
            // 
            // toolStripMenuItem4
            // 
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // mniFind
            // 
            resources.ApplyResources(this.mniFind, "mniFind");
            this.mniFind.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.search;
            this.mniFind.Name = "mniFind";
            this.mniFind.Click += new System.EventHandler(this.mniFind_Click);
            // 
            // toolStripMenuItem5
            // 
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // miAddLanguage
            // 
            resources.ApplyResources(this.miAddLanguage, "miAddLanguage");
            this.miAddLanguage.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.language;
            this.miAddLanguage.Name = "miAddLanguage";
            this.miAddLanguage.ShortcutKeyDisplayString = null;
            this.miAddLanguage.Click += new System.EventHandler(this.miAddLanguage_Click);
            // 
            // miAddMessage
            // 
            resources.ApplyResources(this.miAddMessage, "miAddMessage");
            this.miAddMessage.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.message;
            this.miAddMessage.Name = "miAddMessage";
            this.miAddMessage.ShortcutKeyDisplayString = null;
            this.miAddMessage.Click += new System.EventHandler(this.miAddMessage_Click);
            // 
            // miAddMessageGroup
            // 
            resources.ApplyResources(this.miAddMessageGroup, "miAddMessageGroup");
            this.miAddMessageGroup.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.empty_node;
            this.miAddMessageGroup.Name = "miAddMessageGroup";
            this.miAddMessageGroup.ShortcutKeyDisplayString = null;
            this.miAddMessageGroup.Click += new System.EventHandler(this.miAddMessageGroup_Click);
            // 
            // mnuTools
            // 
            resources.ApplyResources(this.mnuTools, "mnuTools");
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniCompileToMSG,
            this.mniConvertToWebSiteResources,
            this.toolStripMenuItem6,
            this.mniImportFromDatabase,
            this.mniExportToDatabase});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.ShortcutKeyDisplayString = null;
            // 
            // mniCompileToMSG
            // 
            resources.ApplyResources(this.mniCompileToMSG, "mniCompileToMSG");
            this.mniCompileToMSG.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.compilemsg;
            this.mniCompileToMSG.Name = "mniCompileToMSG";
            this.mniCompileToMSG.ShortcutKeyDisplayString = null;
            this.mniCompileToMSG.Click += new System.EventHandler(this.mniCompileToMSG_Click);
            // 
            // mniConvertToWebSiteResources
            // 
            resources.ApplyResources(this.mniConvertToWebSiteResources, "mniConvertToWebSiteResources");
            this.mniConvertToWebSiteResources.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.converter;
            this.mniConvertToWebSiteResources.Name = "mniConvertToWebSiteResources";
            this.mniConvertToWebSiteResources.ShortcutKeyDisplayString = null;
            this.mniConvertToWebSiteResources.Click += new System.EventHandler(this.mniConvertToWebSiteResources_Click);
            // 
            // toolStripMenuItem6
            // 
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // mniImportFromDatabase
            // 
            resources.ApplyResources(this.mniImportFromDatabase, "mniImportFromDatabase");
            this.mniImportFromDatabase.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.import;
            this.mniImportFromDatabase.Name = "mniImportFromDatabase";
            this.mniImportFromDatabase.ShortcutKeyDisplayString = null;
            this.mniImportFromDatabase.Click += new System.EventHandler(this.mniImportFromDatabase_Click);
            // 
            // mniExportToDatabase
            // 
            resources.ApplyResources(this.mniExportToDatabase, "mniExportToDatabase");
            this.mniExportToDatabase.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.export;
            this.mniExportToDatabase.Name = "mniExportToDatabase";
            this.mniExportToDatabase.ShortcutKeyDisplayString = null;
            this.mniExportToDatabase.Click += new System.EventHandler(this.mniExportToDatabase_Click);
            // 
            // mnuHelp
            // 
            resources.ApplyResources(this.mnuHelp, "mnuHelp");
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.ShortcutKeyDisplayString = null;
            // 
            // mniAbout
            // 
            resources.ApplyResources(this.mniAbout, "mniAbout");
            this.mniAbout.Image = global::ProtectionStudio.MessageEditor.Properties.Resources.about;
            this.mniAbout.Name = "mniAbout";
            this.mniAbout.ShortcutKeyDisplayString = null;
            this.mniAbout.Click += new System.EventHandler(this.mniAbout_Click);
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // folderDialog
            // 
            resources.ApplyResources(this.folderDialog, "folderDialog");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.mainMenu);
            this.Font = null;
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.cmTree.ResumeLayout(false);
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private ProtectionStudio.MessageEditor.MixedTreeView Tree;
        private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.ImageList ilToolbar;
        private System.Windows.Forms.ToolStripButton tbbOpen;
        private System.Windows.Forms.ToolStripButton tbbSave;
        private System.Windows.Forms.ToolStripButton tbbSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbbUndo;
        private System.Windows.Forms.ToolStripButton tbbRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tbbFind;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ImageList ilTreeNodes;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mniNew;
        private System.Windows.Forms.ToolStripMenuItem mniOpen;
        private System.Windows.Forms.ToolStripSeparator mniSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mniSave;
        private System.Windows.Forms.ToolStripMenuItem mniSaveAs;
        private System.Windows.Forms.ToolStripSeparator mniSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mniExit;
        private System.Windows.Forms.ToolStripMenuItem mniUndo;
        private System.Windows.Forms.ToolStripMenuItem mniRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem mniFind;
        private System.Windows.Forms.ToolStripMenuItem mniAbout;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem miAddLanguage;
        private System.Windows.Forms.ToolStripMenuItem miAddMessageGroup;
        private System.Windows.Forms.ToolStripMenuItem miAddMessage;
        private System.Windows.Forms.ToolStripButton tbbAddLanguage;
        private System.Windows.Forms.ToolStripButton tbbAddMessageGroup;
        private System.Windows.Forms.ToolStripButton tbbAddMessage;
        private System.Windows.Forms.ToolStripButton tbbNewDocument;
        private System.Windows.Forms.ContextMenuStrip cmTree;
        private System.Windows.Forms.ToolStripMenuItem cmiAddLanguage;
        private System.Windows.Forms.ToolStripMenuItem cmiAddMessage;
        private System.Windows.Forms.ToolStripMenuItem cmiAddMessageGroup;
        private System.Windows.Forms.ToolStripSeparator cmiSeparator;
        private System.Windows.Forms.ToolStripMenuItem cmiRemoveLanguage;
        private System.Windows.Forms.ToolStripMenuItem cmiRemoveMessage;
        private System.Windows.Forms.ToolStripMenuItem cmiRemoveMessageGroup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mniCompileToMSG;
        private System.Windows.Forms.ToolStripMenuItem mniConvertToWebSiteResources;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem mniImportFromDatabase;
        private System.Windows.Forms.ToolStripMenuItem mniExportToDatabase;
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
    }
}
