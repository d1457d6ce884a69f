using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ProtectionStudio.MessageEditor.Legacy;

namespace ProtectionStudio.MessageEditor
{
	/// <summary>
	/// LanuagePanel control for editing languages
	/// </summary>
	public class LanguagePanel : System.Windows.Forms.UserControl
	{
		IEditor				m_Editor;
		/// <summary>
		/// Set to false while the Language setter loads values. Handlers mark the editor changed,
		/// rename compact names and refresh node text only when it is true, so loading alone does
		/// not count as an edit.
		/// </summary>
		bool				m_NeedRefresh = false;
		TreeNode 			m_MessagesNode = null;
		Language			m_Language = null;
		/// <summary>
		/// Filled by the recursive RefreshTodoList walk so that the list view gets all its items in
		/// a single AddRange.
		/// </summary>
		ArrayList 			m_TempTodoItemList  = new ArrayList();

		private System.Windows.Forms.ComboBox cmbEnglishName;
		private System.Windows.Forms.ComboBox cmbCharSet;
		private System.Windows.Forms.CheckBox cbIncludeInBuild;
		private System.Windows.Forms.Label lblEnglishName;
		private System.Windows.Forms.Label lblCharSet;
		private System.Windows.Forms.Label lblId;
		private System.Windows.Forms.TextBox tbId;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox tbLanguageId;
		private System.Windows.Forms.Label lblLanguageId;
		private System.Windows.Forms.TextBox tbSublanguageId;
		private System.Windows.Forms.Label lblSubLanguage;
		private System.Windows.Forms.ListView lvTodoMessages;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chComment;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public LanguagePanel(IEditor editor)
		{
			InitializeComponent();

			this.m_Editor = editor;

			//  Sets the contents of the cmbEnglishName
			ArrayList list = new ArrayList();
			foreach(System.Globalization.CultureInfo ci
					in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures))
			{
				if (WinntMUI.Contain(ci.LCID))
				{
					CultureInfoEx cix = new CultureInfoEx(ci);
					list.Add(cix);
				}
			}
			// Added without the WinntMUI filter. 64521 is 0xFC09, the value shown in its display
			// text.
			list.Add(new ProtectionStudio.MessageEditor.CultureInfoEx(64521, "English (for log files, 0xFC09 (0x041C))", "English (for log files)", "L_EN_LOG"));

			this.cmbEnglishName.Items.AddRange(list.ToArray());

			//  Sets the contents of the cmbCharSet
			list.Clear();
			foreach(CharSet charSet in Enum.GetValues(typeof(CharSet)))
			{
				list.Add(charSet);
			}
			this.cmbCharSet.Items.AddRange(list.ToArray());
		}

		private void cmbEnglishName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, and the handler then has nothing to
			// apply.
			if (this.cmbEnglishName.SelectedIndex < 0)
			{
				return;
			}
			string oldCompactName = this.m_Language.CompactName;
			CultureInfoEx cix = this.cmbEnglishName.SelectedItem as CultureInfoEx;
			// Reselecting the language's own LCID passes this check. Only an LCID that belongs to
			// another language is refused.
			if (this.m_Language.Id != cix.LCID &&
				this.m_Editor.UsedLanguages.ContainsKey(cix.LCID))
			{
				MessageBox.Show(
					string.Format(ResManager.GetString("languageAlreadyUsing"), cix.EnglishName),
					ResManager.GetString("productName"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				// This restores the previous entry by prefix match on EnglishName. That fires this
				// handler again, which normally takes the else branch because the LCID now
				// matches.
				this.cmbEnglishName.SelectedIndex = this.cmbEnglishName.FindString(this.m_Language.EnglishName);
			}
			else
			{
				this.m_Language.Name = this.tbName.Text = cix.NativeName;
				// Four hex digits, so LCID 1033 is shown as "0x0409".
				this.tbId.Text = string.Format("0x{0:X4}", cix.LCID);
				this.m_Language.Id = cix.LCID;
				this.m_Language.EnglishName = this.cmbEnglishName.Text;
				if (this.m_Language.TreeNode != null && this.m_NeedRefresh)
				{
					this.m_Language.RefreshNodeText();
				}
				this.tbLanguageId.Text = WinntMUI.GetPrimary(cix.LCID).ToString();
				this.tbSublanguageId.Text = WinntMUI.GetSublanguage(cix.LCID).ToString();
				if (this.m_NeedRefresh)
				{
					this.m_Language.CompactName = cix.CompactName;
					// oldCompactName was read before the change, so message entries stored under
					// the old compact name are moved to the new one.
					this.m_Editor.ReplaceLanguageCompactNameInMessages(oldCompactName, this.m_Language.CompactName);
					this.m_Editor.Changed = true;
				}
				// Runs on every accepted selection, including while the Language setter is
				// loading.
				this.m_Editor.Sort();
			}
		}

		private void cmbCharSet_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.m_Language.CharSet = (int)(CharSet)this.cmbCharSet.SelectedItem;
			if (this.m_NeedRefresh)
			{
				this.m_Editor.Changed = true;
			}
		}

		private void cbIncludeInBuild_CheckedChanged(object sender, System.EventArgs e)
		{
			this.m_Language.Valid = this.cbIncludeInBuild.Checked;
			if (this.m_NeedRefresh)
			{
				this.m_Editor.Changed = true;
			}
		}

		private void lvTodoMessages_DoubleClick(object sender, System.EventArgs e)
		{
			if (this.lvTodoMessages.SelectedIndices.Count != 0)
			{
				// Checks the language's own tree node, then jumps to the message node stored in
				// the item's Tag.
				this.m_Language.TreeNode.Checked = true;
				this.m_Editor.SelectTreeNode((TreeNode)this.lvTodoMessages.SelectedItems[0].Tag);
			}
		}

		private void RefreshTodoList(TreeNode parentNode)
		{
			foreach(TreeNode node in parentNode.Nodes)
			{
				this.RefreshTodoList(node);
			}
			//  It's a directory node
			Message msg = parentNode.Tag as Message;
			if (msg == null)
			{
				return;
			}
			
			if (msg.Todo.ContainsKey(this.Language.CompactName))
			{
				if (msg.Todo.ContainsKey(this.Language.CompactName))
				{
					ListViewItem lvi = new ListViewItem(
						new string[]
						{
							msg.Name,
						(string) msg.Messages[this.Language.CompactName]
						});
						this.m_TempTodoItemList.Add(lvi);
						// Read back by lvTodoMessages_DoubleClick to select this message in the
						// tree.
						lvi.Tag = msg.TreeNode;
				}
			}
		}

		#region Propety Grid
		public TreeNode MessagesNode
		{
			get
			{
				return this.m_MessagesNode;
			}
			set
			{
				this.m_MessagesNode = value;
			}
		}

		public Language Language
		{
			get
			{
				return this.m_Language;
			}
			set
			{
				this.m_NeedRefresh = false;
				this.m_Language = value;
				foreach(CultureInfoEx item in this.cmbEnglishName.Items)
				{
					if (item.LCID == this.m_Language.Id)
					{
						this.cmbEnglishName.SelectedItem = item;
						// FindString matches the CharSet name as a prefix, starting at index 0.
						this.cmbCharSet.SelectedIndex = 
							this.cmbCharSet.FindString(((CharSet)this.m_Language.CharSet).ToString(), 0);
						this.lvTodoMessages.Items.Clear();
						this.m_TempTodoItemList.Clear();
						// Throws if MessagesNode is null, because RefreshTodoList reads
						// parentNode.Nodes.
						this.RefreshTodoList(this.MessagesNode);
						this.lvTodoMessages.Items.AddRange((ListViewItem[])this.m_TempTodoItemList.ToArray(typeof(ListViewItem)));
						break;
					}
				}
				this.cbIncludeInBuild.Checked = this.m_Language.Valid;
				this.m_NeedRefresh = true;
			}
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguagePanel));
			this.cmbEnglishName = new System.Windows.Forms.ComboBox();
			this.cmbCharSet = new System.Windows.Forms.ComboBox();
			this.cbIncludeInBuild = new System.Windows.Forms.CheckBox();
			this.lblEnglishName = new System.Windows.Forms.Label();
			this.lblCharSet = new System.Windows.Forms.Label();
			this.lblId = new System.Windows.Forms.Label();
			this.tbId = new System.Windows.Forms.TextBox();
			this.tbName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.tbLanguageId = new System.Windows.Forms.TextBox();
			this.lblLanguageId = new System.Windows.Forms.Label();
			this.tbSublanguageId = new System.Windows.Forms.TextBox();
			this.lblSubLanguage = new System.Windows.Forms.Label();
			this.lvTodoMessages = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chComment = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cmbEnglishName
			// 
			this.cmbEnglishName.AccessibleDescription = null;
			this.cmbEnglishName.AccessibleName = null;
			resources.ApplyResources(this.cmbEnglishName, "cmbEnglishName");
			this.cmbEnglishName.BackgroundImage = null;
			this.cmbEnglishName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbEnglishName.Font = null;
			this.cmbEnglishName.FormattingEnabled = true;
			this.cmbEnglishName.Name = "cmbEnglishName";
			this.cmbEnglishName.Sorted = true;
			this.cmbEnglishName.SelectedIndexChanged += new System.EventHandler(this.cmbEnglishName_SelectedIndexChanged);
			// 
			// cmbCharSet
			// 
			this.cmbCharSet.AccessibleDescription = null;
			this.cmbCharSet.AccessibleName = null;
			resources.ApplyResources(this.cmbCharSet, "cmbCharSet");
			this.cmbCharSet.BackgroundImage = null;
			this.cmbCharSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCharSet.Font = null;
			this.cmbCharSet.FormattingEnabled = true;
			this.cmbCharSet.Name = "cmbCharSet";
			this.cmbCharSet.SelectedIndexChanged += new System.EventHandler(this.cmbCharSet_SelectedIndexChanged);
			// 
			// cbIncludeInBuild
			// 
			this.cbIncludeInBuild.AccessibleDescription = null;
			this.cbIncludeInBuild.AccessibleName = null;
			resources.ApplyResources(this.cbIncludeInBuild, "cbIncludeInBuild");
			this.cbIncludeInBuild.BackgroundImage = null;
			this.cbIncludeInBuild.Font = null;
			this.cbIncludeInBuild.Name = "cbIncludeInBuild";
			this.cbIncludeInBuild.UseVisualStyleBackColor = true;
			this.cbIncludeInBuild.CheckedChanged += new System.EventHandler(this.cbIncludeInBuild_CheckedChanged);
			// 
			// lblEnglishName
			// 
			this.lblEnglishName.AccessibleDescription = null;
			this.lblEnglishName.AccessibleName = null;
			resources.ApplyResources(this.lblEnglishName, "lblEnglishName");
			this.lblEnglishName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblEnglishName.Font = null;
			this.lblEnglishName.Name = "lblEnglishName";
			// 
			// lblCharSet
			// 
			this.lblCharSet.AccessibleDescription = null;
			this.lblCharSet.AccessibleName = null;
			resources.ApplyResources(this.lblCharSet, "lblCharSet");
			this.lblCharSet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCharSet.Font = null;
			this.lblCharSet.Name = "lblCharSet";
			// 
			// lblId
			// 
			this.lblId.AccessibleDescription = null;
			this.lblId.AccessibleName = null;
			resources.ApplyResources(this.lblId, "lblId");
			this.lblId.Font = null;
			this.lblId.Name = "lblId";
			// 
			// tbId
			// 
			this.tbId.AccessibleDescription = null;
			this.tbId.AccessibleName = null;
			resources.ApplyResources(this.tbId, "tbId");
			this.tbId.BackgroundImage = null;
			this.tbId.Font = null;
			this.tbId.Name = "tbId";
			this.tbId.ReadOnly = true;
			// 
			// tbName
			// 
			this.tbName.AccessibleDescription = null;
			this.tbName.AccessibleName = null;
			resources.ApplyResources(this.tbName, "tbName");
			this.tbName.BackgroundImage = null;
			this.tbName.Font = null;
			this.tbName.Name = "tbName";
			this.tbName.ReadOnly = true;
			// 
			// lblName
			// 
			this.lblName.AccessibleDescription = null;
			this.lblName.AccessibleName = null;
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Font = null;
			this.lblName.Name = "lblName";
			// 
			// tbLanguageId
			// 
			this.tbLanguageId.AccessibleDescription = null;
			this.tbLanguageId.AccessibleName = null;
			resources.ApplyResources(this.tbLanguageId, "tbLanguageId");
			this.tbLanguageId.BackgroundImage = null;
			this.tbLanguageId.Font = null;
			this.tbLanguageId.Name = "tbLanguageId";
			this.tbLanguageId.ReadOnly = true;
			// 
			// lblLanguageId
			// 
			this.lblLanguageId.AccessibleDescription = null;
			this.lblLanguageId.AccessibleName = null;
			resources.ApplyResources(this.lblLanguageId, "lblLanguageId");
			this.lblLanguageId.Font = null;
			this.lblLanguageId.Name = "lblLanguageId";
			// 
			// tbSublanguageId
			// 
			this.tbSublanguageId.AccessibleDescription = null;
			this.tbSublanguageId.AccessibleName = null;
			resources.ApplyResources(this.tbSublanguageId, "tbSublanguageId");
			this.tbSublanguageId.BackgroundImage = null;
			this.tbSublanguageId.Font = null;
			this.tbSublanguageId.Name = "tbSublanguageId";
			this.tbSublanguageId.ReadOnly = true;
			// 
			// lblSubLanguage
			// 
			this.lblSubLanguage.AccessibleDescription = null;
			this.lblSubLanguage.AccessibleName = null;
			resources.ApplyResources(this.lblSubLanguage, "lblSubLanguage");
			this.lblSubLanguage.Font = null;
			this.lblSubLanguage.Name = "lblSubLanguage";
			// 
			// lvTodoMessages
			// 
			this.lvTodoMessages.AccessibleDescription = null;
			this.lvTodoMessages.AccessibleName = null;
			resources.ApplyResources(this.lvTodoMessages, "lvTodoMessages");
			this.lvTodoMessages.BackgroundImage = null;
			this.lvTodoMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chComment});
			this.lvTodoMessages.Font = null;
			this.lvTodoMessages.FullRowSelect = true;
			this.lvTodoMessages.GridLines = true;
			this.lvTodoMessages.MultiSelect = false;
			this.lvTodoMessages.Name = "lvTodoMessages";
			this.lvTodoMessages.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvTodoMessages.UseCompatibleStateImageBehavior = false;
			this.lvTodoMessages.View = System.Windows.Forms.View.Details;
			this.lvTodoMessages.DoubleClick += new System.EventHandler(this.lvTodoMessages_DoubleClick);
			// 
			// chName
			// 
			resources.ApplyResources(this.chName, "chName");
			// 
			// chComment
			// 
			resources.ApplyResources(this.chComment, "chComment");
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// LanguagePanel
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lvTodoMessages);
			this.Controls.Add(this.tbSublanguageId);
			this.Controls.Add(this.lblSubLanguage);
			this.Controls.Add(this.tbLanguageId);
			this.Controls.Add(this.lblLanguageId);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.tbId);
			this.Controls.Add(this.lblId);
			this.Controls.Add(this.lblCharSet);
			this.Controls.Add(this.lblEnglishName);
			this.Controls.Add(this.cbIncludeInBuild);
			this.Controls.Add(this.cmbCharSet);
			this.Controls.Add(this.cmbEnglishName);
			this.Font = null;
			this.Name = "LanguagePanel";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
