/*
 * The main window's constructor builds the menu, the page tree, the page panel and the log and
 * error tabs, and the services then fill the tree through the IMainWnd calls. Each page is tied to
 * its tree node through the page's Tag, and selection, Run and removal find pages or services by
 * comparing that Tag with a node. Running a process shows the check's result first and stops on
 * any Error. Closing asks each service to stop, offers to save a changed project, then closes the
 * project in every service.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonLibrary;

namespace ProtectionStudio
{
	/// <summary>
	/// The studio's main window: the tree of the services' pages, the page shown, the session
	/// log and the error list of the last check.
	/// </summary>
	class MainFrame : Form, IMainWnd
	{
		private TreeView tvPages = new TreeView();
		private Panel pnlPage = new Panel();
		private RichTextBox rtbLog = new RichTextBox();
		private ListView lvErrors = new ListView();
		private ToolStripMenuItem miSave;
		private ToolStripMenuItem miRun;
		private string m_ProjectFileName = string.Empty;

		/// <summary>
		/// The work each page's process does; Run is enabled on these pages.
		/// </summary>
		private static readonly Dictionary<PageType, ServiceType> ProcessTypes = new Dictionary<PageType, ServiceType>
		{
			{ PageType.SDK, ServiceType.GenerateSDK }, { PageType.GenerateSFRemover, ServiceType.GenerateRemover },
			{ PageType.ProtectFiles, ServiceType.ProtectFiles }, { PageType.PrepareIsoImage, ServiceType.PrepareISOImage },
			{ PageType.ExtractKey, ServiceType.ExtractKey_or_ValidateKey }, { PageType.ValidateKey, ServiceType.ExtractKey_or_ValidateKey }
		};

		public MainFrame()
		{
			Text = ResManager.MainFrameTitle;
			Size = new Size(900, 640);
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("&File");
			miSave = new ToolStripMenuItem("&Save", null, new EventHandler(OnSave));
			miSave.Enabled = false;
			file.DropDownItems.Add(miSave);
			menu.Items.Add(file);
			ToolStripMenuItem process = new ToolStripMenuItem("&Process");
			miRun = new ToolStripMenuItem("&Run", null, new EventHandler(OnRun));
			miRun.Enabled = false;
			process.DropDownItems.Add(miRun);
			menu.Items.Add(process);

			tvPages.Dock = DockStyle.Left;
			tvPages.Width = 240;
			tvPages.HideSelection = false;
			tvPages.AfterSelect += new TreeViewEventHandler(OnPageSelect);
			pnlPage.Dock = DockStyle.Fill;
			pnlPage.AutoScroll = true;

			rtbLog.ReadOnly = true;
			rtbLog.Dock = DockStyle.Fill;
			lvErrors.Dock = DockStyle.Fill;
			lvErrors.View = View.Details;
			lvErrors.Columns.Add(ResManager.ErrorLabel, 100);
			lvErrors.Columns.Add(string.Empty, 600);
			TabControl tabs = new TabControl();
			tabs.Dock = DockStyle.Bottom;
			tabs.Height = 150;
			tabs.TabPages.Add(ResManager.SessionLogCaption);
			tabs.TabPages.Add(ResManager.ErrorLogCaption);
			tabs.TabPages[0].Controls.Add(rtbLog);
			tabs.TabPages[1].Controls.Add(lvErrors);

			// The Fill panel is added first, so it is docked last and takes only the space that
			// the tree, the tabs and the menu leave.
			Controls.Add(pnlPage);
			Controls.Add(tvPages);
			Controls.Add(tabs);
			Controls.Add(menu);
			MainMenuStrip = menu;
			// Only messages logged after this call appear in the session log.
			InformationManager.ShowLog(this, rtbLog);
		}

		public bool SaveEnabled
		{
			set { miSave.Enabled = value; }
		}

		public string WindowCaption
		{
			set { Text = ResManager.MainFrameTitle + " - " + value; }
		}

		public string ProjectFileName
		{
			get { return m_ProjectFileName; }
			set { m_ProjectFileName = value; }
		}

		/// <summary>
		/// A missing parent becomes a root node with the parent's caption. Pages are ordered by
		/// pagePosition, kept in the node's Name.
		/// </summary>
		public void AddTreeNode(PageType parentGUID, PageType guid, int imageIndex, int pagePosition, int menuPosition, UserControl page)
		{
			TreeNodeCollection nodes = tvPages.Nodes;
			// PageType.No puts the page at the tree's root.
			if (parentGUID != PageType.No)
			{
				TreeNode parent = FindNode(tvPages.Nodes, parentGUID);
				if (parent == null)
				{
					parent = new TreeNode(ResManager.GetPageCaption(parentGUID));
					parent.Tag = parentGUID;
					tvPages.Nodes.Add(parent);
				}
				nodes = parent.Nodes;
			}
			TreeNode node = new TreeNode(ResManager.GetPageCaption(guid));
			node.Tag = guid;
			node.Name = pagePosition.ToString();
			int index = 0;
			// Finds the first sibling whose position is greater, or whose Name is empty (a folder
			// created above), so a page sorts before such a folder. For example, with positions 1
			// and 3, a new 2 goes to index 1, and a new 3 goes after the existing 3.
			while (index < nodes.Count && nodes[index].Name != string.Empty && int.Parse(nodes[index].Name) <= pagePosition)
				index++;
			nodes.Insert(index, node);
			// This Tag is how OnRun, OnPageSelect and RemoveTreeNode find the page's node.
			page.Tag = node;
			page.Dock = DockStyle.Fill;
			// The page stays hidden until its node is selected.
			page.Visible = false;
			pnlPage.Controls.Add(page);
			node.EnsureVisible();
		}

		public void RemoveTreeNode(PageType guid, UserControl page)
		{
			TreeNode node = page.Tag as TreeNode;
			// A page that was never added has no node, so there is nothing to remove.
			if (node == null)
				return;
			TreeNode parent = node.Parent;
			node.Remove();
			// A parent left with no children is removed too, so a folder created by AddTreeNode
			// does not stay empty.
			if (parent != null && parent.Nodes.Count == 0)
				parent.Remove();
			pnlPage.Controls.Remove(page);
			page.Tag = null;
		}

		public void SelectFirstNode()
		{
			if (tvPages.Nodes.Count != 0)
				tvPages.SelectedNode = tvPages.Nodes[0];
		}

		public void ClearErrorList()
		{
			lvErrors.Items.Clear();
		}

		public void FillErrorList(ErrorInformation[] errors)
		{
			ClearErrorList();
			foreach (ErrorInformation error in errors)
			{
				ListViewItem item = lvErrors.Items.Add(error.Severity == Severity.Error ? ResManager.ErrorLabel : ResManager.WarningLabel);
				item.SubItems.Add(error.Text);
				item.Tag = error.Page;
			}
		}

		/// <summary>
		/// The check's result, or the failure of the process, shows in the error list.
		/// </summary>
		public void RunProcess(IService service, ServiceType type)
		{
			// A null result counts as no errors.
			ErrorInformation[] errors = service.CheckForErrors(type) ?? new ErrorInformation[0];
			FillErrorList(errors);
			// Warnings alone do not stop the process.
			foreach (ErrorInformation error in errors)
				if (error.Severity == Severity.Error)
					return;
			try
			{
				service.ExecuteProcess();
			}
			catch (ServiceException ex)
			{
				// The failure replaces the check's list and points to the service's page.
				FillErrorList(new ErrorInformation[] { new ErrorInformation(ex.Message, Severity.Error, service.GUID) });
			}
		}

		private void OnRun(object sender, EventArgs e)
		{
			// Run is enabled only when the selected node's tag is a ProcessTypes key, and a page's
			// node carries its service's GUID, so this lookup finds the key.
			foreach (IService service in Controller.Services)
				if (service.Page.Tag == tvPages.SelectedNode)
					RunProcess(service, ProcessTypes[service.GUID]);
		}

		/// <summary>
		/// Shows the page of the selected node and activates its service; a folder shows none.
		/// </summary>
		private void OnPageSelect(object sender, TreeViewEventArgs e)
		{
			// Folder nodes also carry a PageType tag, so the cast holds for every node.
			miRun.Enabled = ProcessTypes.ContainsKey((PageType)e.Node.Tag);
			foreach (Control page in pnlPage.Controls)
			{
				// A folder has no page of its own, so selecting one hides all pages.
				page.Visible = page.Tag == e.Node;
				if (page.Visible)
				{
					foreach (IService service in Controller.Services)
						if (service.Page == page)
							service.Activate();
				}
			}
		}

		private TreeNode FindNode(TreeNodeCollection nodes, PageType guid)
		{
			foreach (TreeNode node in nodes)
			{
				// The search is depth first and returns the first node whose tag matches.
				if ((PageType)node.Tag == guid)
					return node;
				TreeNode found = FindNode(node.Nodes, guid);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// A service with work that closing would lose names the question (ServiceException), and
		/// No keeps the window; a changed project is offered for saving; then the services close it.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			foreach (IService service in Controller.Services)
			{
				try { service.StopService(); }
				catch (ServiceException ex)
				{
					// The exception's message is used as a resource key. Yes moves on to the next
					// service, while No cancels at once, and the services after it are then not
					// asked to stop.
					e.Cancel = MessageBox.Show(this, ResManager.GetString(ex.Message), ResManager.MessageBoxDefault, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No;
					if (e.Cancel)
						return;
				}
			}
			// This relies on Open having loaded a project before the window can close.
			if (Controller.Project.Project.DirtyFlag)
			{
				DialogResult answer = MessageBox.Show(this, ResManager.ConfirmCloseProjectText, ResManager.ConfirmCloseProjectTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (answer == DialogResult.Yes)
					OnSave(this, e);
				// && binds tighter than ||, so closing is also cancelled when Yes was chosen but
				// the save did not clear the flag, for example when the save dialog was dismissed.
				e.Cancel = answer == DialogResult.Cancel || answer == DialogResult.Yes && Controller.Project.Project.DirtyFlag;
				if (e.Cancel)
					return;
			}
			foreach (IService service in Controller.Services)
				service.CloseProject();
		}

		private void OnSave(object sender, EventArgs e)
		{
			// An empty name means the project is untitled; the file chosen here is kept and used
			// by later saves.
			if (m_ProjectFileName == string.Empty)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = Filters.ProjectFilesFilter;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				m_ProjectFileName = dlg.FileName;
			}
			Controller.SaveProject(m_ProjectFileName);
			WindowCaption = m_ProjectFileName;
		}
	}
}
