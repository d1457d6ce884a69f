using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace ProtectionStudio.MessageEditor
{
    public class MessagePanel : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblId;
        private System.Windows.Forms.RichTextBox tbComment;
        private System.Windows.Forms.RichTextBox tbName;
        private System.Windows.Forms.RichTextBox tbMessageId;
        private System.Windows.Forms.ErrorProvider errorProvider;

        /// <summary>
        /// Starts as an empty Message so the text-change handlers always have an object to write
        /// into.
        /// </summary>
        private Message m_Message = new Message();

        private IEditor m_Editor;
        /// <summary>
        /// Stays false while the Message setter fills the boxes. During that time the text-change
        /// handlers still copy values, but they do not set Changed or rename the tree node.
        /// </summary>
        private bool m_RefreshTreeNodeText;

        public MessagePanel(IEditor editor, bool readOnly)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            m_Editor    = editor;

            // One chained assignment gives all three boxes the same read-only state.
            tbName.ReadOnly =
            tbComment.ReadOnly =
            tbMessageId.ReadOnly = readOnly;

        }

        public void AddMessageBlock(Language language)
        {
            if( !m_Message.Messages.ContainsKey(language.CompactName) )
                InsertMessageInLostLanguage(language);

            AddMessageBlock(
                language.EnglishName,
                language.CompactName, 
                (string)m_Message.Messages[language.CompactName],
                m_Message.Todo.ContainsKey(language.CompactName));
                
        }

        private void InsertMessageInLostLanguage(Language language)
        {
            m_Message.Messages[language.CompactName] = string.Empty;
            m_Message.Todo[language.CompactName] = true;
        }


        /// <summary>
        /// Every child of Panel2 is cast to MessageBlock, so any other control there would throw.
        /// Only the first block with a matching compact name is removed.
        /// </summary>
        public void RemoveMessageBlock(Language language)
        {
            MessageBlock messageBlock = null;
            foreach(MessageBlock mb in splitContainer.Panel2.Controls)
            {
                if( mb.LanguageCompactName == language.CompactName )
                {
                    messageBlock = mb;
                    break;
                }
            }

            // Removal happens after the loop because the control collection cannot change while it
            // is being enumerated.
            if( messageBlock != null )
                splitContainer.Panel2.Controls.Remove(messageBlock);
        }

        public void Clear()
        {
            splitContainer.Panel2.Controls.Clear();
        }

        /// <summary>
        /// Only the searched content is lowercased, so text must already be lowercase: "err"
        /// matches "Error", but "Err" matches nothing. A box with no match gets an empty selection.
        /// </summary>
        public void SelectText(string text)
        {
            int pos;

            // The id is searched as decimal text. Id 1204 searched for "20" gives position 1 and
            // selects "20".
            if( (pos=m_Message.Id.ToString().ToLower().IndexOf(text)) != -1 )
            {
                tbMessageId.SelectionStart = pos;
                tbMessageId.SelectionLength = text.Length;
            }
            else
                tbMessageId.SelectionLength = 0;


            if( (pos=m_Message.Name.ToLower().IndexOf(text)) != -1 )
            {
                tbName.SelectionStart = pos;
                tbName.SelectionLength = text.Length;
            }
            else
                tbName.SelectionLength = 0;


            if( (pos=m_Message.Comment.ToLower().IndexOf(text)) != -1 )
            {
                tbComment.SelectionStart = pos;
                tbComment.SelectionLength = text.Length;
            }
            else
                tbComment.SelectionLength = 0;

            
            foreach(MessageBlock mb in splitContainer.Panel2.Controls)
            {
                // The box's own text, where the selection counts, not Message with its \r\n escapes.
                if( (pos=mb.Controls["tbMessage"].Text.ToLower().IndexOf(text)) != -1 )
                    mb.SelectText(pos, text.Length);
                else
                    mb.SelectText(0, 0);
                
            }
            
        }



        


        #region Properties

        public string Comment
        {
            get { return tbComment.Text; }
            set { tbComment.Text = value; }
        }

        public string Name
        {
            get { return tbName.Text; }
            set { tbName.Text = value; }
        }

        /// <summary>
        /// Setting this loads the boxes first with change marking off, so loading never flags the
        /// document as changed.
        /// </summary>
        public Message Message
        {
            get { return m_Message; }
            set 
            { 
                m_RefreshTreeNodeText = false;

                m_Message = value; 
                
                tbName.Text = m_Message.Name;
                tbComment.Text = m_Message.Comment;
                tbMessageId.Text = m_Message.Id.ToString();

                m_RefreshTreeNodeText = true;
                

                // With no blocks yet, one is built for each language that is both in the message
                // and visible. Otherwise the existing blocks are reloaded in place, and the set of
                // languages shown stays the same.
                if( splitContainer.Panel2.Controls.Count == 0 )
                {
                    Hashtable englishNames      = m_Editor.LanguageEnglishNames;
                    Hashtable visibleLangNames  = m_Editor.VisibleLanguageCompactNames;

                    foreach(DictionaryEntry de in m_Message.Messages)
                    {
                        // Languages outside the visible set are skipped. Visible languages missing
                        // from the message get no block on this path.
                        if( visibleLangNames.ContainsKey(de.Key) )
                            AddMessageBlock(
                                (string)englishNames[de.Key], 
                                (string)de.Key, 
                                (string)de.Value,
                                m_Message.Todo.ContainsKey(de.Key));
                    }
                }
                else
                {
                    foreach(MessageBlock mb in splitContainer.Panel2.Controls)
                    {
                        if( m_Message.Messages.ContainsKey(mb.LanguageCompactName) )
                        {
                            // EnableEvents is switched off around these assignments and back on
                            // afterwards. This mirrors the first-load path, where handlers are
                            // attached only after the values are set.
                            mb.EventsEnabled = false;
                            mb.Message = (string)m_Message.Messages[mb.LanguageCompactName];
                            mb.Todo = m_Message.Todo.ContainsKey(mb.LanguageCompactName);
                            mb.EventsEnabled = true;
                        }
                    }
                }
            
            }
        }

        /// <summary>
        /// Hiding Panel2 hides every language block and leaves the name, comment and id boxes
        /// visible.
        /// </summary>
        public bool MessagesPanelVisible
        {
            get { return splitContainer.Panel2.Visible; }
            set { splitContainer.Panel2.Visible = value; }
        }


        #endregion


        /// <summary>
        /// The comment is copied on every change, including during loading, but Changed is only set
        /// outside the Message setter.
        /// </summary>
        private void tbComment_TextChanged(object sender, System.EventArgs e)
        {
            this.Message.Comment = tbComment.Text;

            if( m_RefreshTreeNodeText ) 
                m_Editor.Changed = true;

            // Passing null arguments runs validation at once, so invalid text locks the editor
            // while the user types instead of waiting for focus to leave.
            tbComment_Validating(null, null);
        }

        private void tbName_TextChanged(object sender, System.EventArgs e)
        {
            this.Message.Name = tbName.Text;

            // The tree node caption follows the name. Changed is set only when a node exists.
            if (this.Message.TreeNode != null && m_RefreshTreeNodeText )
            {
                this.Message.TreeNode.Text = this.Message.Name;
                m_Editor.Changed = true;
            }

            tbName_Validating(null, null);
        }

        /// <summary>
        /// Validation runs before parsing, so the error and lock state update even for text that
        /// does not parse.
        /// </summary>
        private void tbMessageId_TextChanged(object sender, System.EventArgs e)
        {
            tbMessageId_Validating(null, null);
            
            try
            {
                // The first conversion is a check. Non-numeric or out-of-range text, such as
                // "99999999999", throws into the empty catch and leaves Message.Id and Changed
                // untouched.
                Convert.ToInt32(tbMessageId.Text);
                this.Message.Id = Convert.ToInt32(tbMessageId.Text);
                
                if( m_RefreshTreeNodeText ) 
                    m_Editor.Changed = true;
            }
            catch
            {}

        }

        



        #region Private methods

        /// <summary>
        /// Moving the new block to index 0 makes it dock last, so with DockStyle.Top it lands below
        /// the blocks already added. Blocks therefore read top to bottom in the order they were
        /// added.
        /// </summary>
        private void AddMessageBlock(string languageEnglishName, string languageCompactName, string message, bool todo)
        {
            MessageBlock messageBlock = new MessageBlock(m_Editor);
            splitContainer.Panel2.Controls.Add(messageBlock);
            splitContainer.Panel2.Controls.SetChildIndex(messageBlock, 0);
            messageBlock.Dock = DockStyle.Top;

            messageBlock.Caption = languageEnglishName;
            messageBlock.Todo = todo;
            messageBlock.Message = message;
            messageBlock.LanguageCompactName = languageCompactName;

            // Handlers are attached only after the initial values are set, so those assignments
            // cannot reach MessageTextChanged or MessageTodoChanged.
            messageBlock.OnMessageTodoChanged += new MessageBlock.MessageTodoChanged(MessageTodoChanged);
            messageBlock.OnMessageTextChanged += new MessageBlock.MessageTextChanged(MessageTextChanged);
        }

        /// <summary>
        /// Linear scan over the blocks, comparing compact names exactly, including case.
        /// </summary>
        public bool ContainLanguage(string languageCompactName)
        {
            foreach(MessageBlock mb in splitContainer.Panel2.Controls)
            {
                if( mb.LanguageCompactName == languageCompactName )
                    return true;
            }

            return false;
        }

        private void MessageTextChanged(string languageCompactName, string messageText)
        {
            m_Message.Messages[languageCompactName] = messageText;
            m_Editor.Changed = true;
        }

        private void MessageTodoChanged(string languageCompactName, bool todoChecked)
        {
            if( todoChecked )
                m_Message.Todo[languageCompactName] = todoChecked;
            else if( m_Message.Todo.ContainsKey(languageCompactName) )
                m_Message.Todo.Remove(languageCompactName);

            m_Message.RefreshIcon();
            m_Editor.UpdateTodoMessageCounter(languageCompactName, todoChecked);
            m_Editor.Changed = true;
        }
       

        /// <summary>
        /// Called with a null e from the text-change handler and with real arguments from the
        /// Validating event, where Cancel keeps focus in the box. A valid name clears its error but
        /// unlocks only if the other two fields are also valid.
        /// </summary>
        private void tbName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if( !Validator.IsValidMessageName(tbName.Text) )
            {
                if( e != null )
                    e.Cancel = true;

                m_Editor.LockControls();
                errorProvider.SetError(tbName, ResManager.GetString("invalidValue"));
                
            }
            else
            {
                errorProvider.SetError(tbName, string.Empty);
                if( AreFieldsValid() )
                    m_Editor.UnlockControls();
            }
            
        }

        /// <summary>
        /// Same pattern as the name check. A bad id keeps the editor locked even when the name and
        /// comment are valid.
        /// </summary>
        private void tbMessageId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if( !Validator.IsValidMessageId(tbMessageId.Text) )
            {
                if( e != null )
                    e.Cancel = true;

                m_Editor.LockControls();
                errorProvider.SetError(tbMessageId, ResManager.GetString("invalidValue"));
                
            }
            else
            {
                errorProvider.SetError(tbMessageId, string.Empty);
                if( AreFieldsValid() )
                    m_Editor.UnlockControls();
            }
            
        }

        /// <summary>
        /// The editor is unlocked only while name, id and comment are all valid.
        /// </summary>
        private bool AreFieldsValid()
        {
            return Validator.IsValidMessageName(tbName.Text) && Validator.IsValidMessageId(tbMessageId.Text) &&
                Validator.IsValidMessageComment(tbComment.Text);
        }

        /// <summary>
        /// Same pattern again. The comment's validity also feeds AreFieldsValid, which the name and
        /// id checks consult before unlocking.
        /// </summary>
        private void tbComment_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if( !Validator.IsValidMessageComment(tbComment.Text) )
            {
                if( e != null )
                    e.Cancel = true;

                m_Editor.LockControls();
                errorProvider.SetError(tbComment, ResManager.GetString("invalidValue"));
                
            }
            else
            {
                errorProvider.SetError(tbComment, string.Empty);
                if( AreFieldsValid() )
                    m_Editor.UnlockControls();
            }
        }

        #endregion


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container holds the error provider, so disposing it releases that
			// provider as well.
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessagePanel));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tbMessageId = new System.Windows.Forms.RichTextBox();
			this.tbComment = new System.Windows.Forms.RichTextBox();
			this.tbName = new System.Windows.Forms.RichTextBox();
			this.lblId = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.errorProvider.SetError(this.splitContainer, resources.GetString("splitContainer.Error"));
			this.errorProvider.SetIconAlignment(this.splitContainer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.splitContainer, ((int)(resources.GetObject("splitContainer.IconPadding"))));
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			resources.ApplyResources(this.splitContainer.Panel1, "splitContainer.Panel1");
			this.splitContainer.Panel1.Controls.Add(this.panel1);
			this.errorProvider.SetError(this.splitContainer.Panel1, resources.GetString("splitContainer.Panel1.Error"));
			this.errorProvider.SetIconAlignment(this.splitContainer.Panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer.Panel1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.splitContainer.Panel1, ((int)(resources.GetObject("splitContainer.Panel1.IconPadding"))));
			// 
			// splitContainer.Panel2
			// 
			resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
			this.errorProvider.SetError(this.splitContainer.Panel2, resources.GetString("splitContainer.Panel2.Error"));
			this.errorProvider.SetIconAlignment(this.splitContainer.Panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer.Panel2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.splitContainer.Panel2, ((int)(resources.GetObject("splitContainer.Panel2.IconPadding"))));
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.tbMessageId);
			this.panel1.Controls.Add(this.tbComment);
			this.panel1.Controls.Add(this.tbName);
			this.panel1.Controls.Add(this.lblId);
			this.panel1.Controls.Add(this.lblComment);
			this.panel1.Controls.Add(this.lblName);
			this.errorProvider.SetError(this.panel1, resources.GetString("panel1.Error"));
			this.errorProvider.SetIconAlignment(this.panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.panel1, ((int)(resources.GetObject("panel1.IconPadding"))));
			this.panel1.Name = "panel1";
			// 
			// tbMessageId
			// 
			resources.ApplyResources(this.tbMessageId, "tbMessageId");
			this.errorProvider.SetError(this.tbMessageId, resources.GetString("tbMessageId.Error"));
			this.tbMessageId.HideSelection = false;
			this.errorProvider.SetIconAlignment(this.tbMessageId, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbMessageId.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.tbMessageId, ((int)(resources.GetObject("tbMessageId.IconPadding"))));
			this.tbMessageId.Name = "tbMessageId";
			this.tbMessageId.Validating += new System.ComponentModel.CancelEventHandler(this.tbMessageId_Validating);
			this.tbMessageId.TextChanged += new System.EventHandler(this.tbMessageId_TextChanged);
			// 
			// tbComment
			// 
			resources.ApplyResources(this.tbComment, "tbComment");
			this.errorProvider.SetError(this.tbComment, resources.GetString("tbComment.Error"));
			this.tbComment.HideSelection = false;
			this.errorProvider.SetIconAlignment(this.tbComment, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbComment.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.tbComment, ((int)(resources.GetObject("tbComment.IconPadding"))));
			this.tbComment.Name = "tbComment";
			this.tbComment.Validating += new System.ComponentModel.CancelEventHandler(this.tbComment_Validating);
			this.tbComment.TextChanged += new System.EventHandler(this.tbComment_TextChanged);
			// 
			// tbName
			// 
			resources.ApplyResources(this.tbName, "tbName");
			this.errorProvider.SetError(this.tbName, resources.GetString("tbName.Error"));
			this.tbName.HideSelection = false;
			this.errorProvider.SetIconAlignment(this.tbName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbName.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.tbName, ((int)(resources.GetObject("tbName.IconPadding"))));
			this.tbName.Name = "tbName";
			this.tbName.Validating += new System.ComponentModel.CancelEventHandler(this.tbName_Validating);
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			// 
			// lblId
			// 
			resources.ApplyResources(this.lblId, "lblId");
			this.errorProvider.SetError(this.lblId, resources.GetString("lblId.Error"));
			this.errorProvider.SetIconAlignment(this.lblId, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblId.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.lblId, ((int)(resources.GetObject("lblId.IconPadding"))));
			this.lblId.Name = "lblId";
			// 
			// lblComment
			// 
			resources.ApplyResources(this.lblComment, "lblComment");
			this.errorProvider.SetError(this.lblComment, resources.GetString("lblComment.Error"));
			this.errorProvider.SetIconAlignment(this.lblComment, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblComment.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.lblComment, ((int)(resources.GetObject("lblComment.IconPadding"))));
			this.lblComment.Name = "lblComment";
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.errorProvider.SetError(this.lblName, resources.GetString("lblName.Error"));
			this.errorProvider.SetIconAlignment(this.lblName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblName.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.lblName, ((int)(resources.GetObject("lblName.IconPadding"))));
			this.lblName.Name = "lblName";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.errorProvider, "errorProvider");
			// 
			// MessagePanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.splitContainer);
			this.errorProvider.SetError(this, resources.GetString("$this.Error"));
			this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
			this.errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

    }
}
