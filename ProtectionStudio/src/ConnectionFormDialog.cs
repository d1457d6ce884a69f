/*
 * Builds a fixed-layout sign-in form in code, fills the server and login lists from saved
 * settings, and hands the real work to its four events, whose return values steer it. Connect
 * saves the parameters, connects and fills the tree from ConnectionManager's workspace items;
 * selecting a node enables Open only for a workspace that can be opened; Open receives that
 * workspace's information, may run the update and then sets the dialog result. Every event must
 * have a handler before Connect or Open is used, since each is called directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonLibrary;
using TeltaTix.SharedData;

namespace ProtectionStudio
{
	/// <summary>
	/// Sign-in dialog: server, login and password, then the tree of the account's workspaces
	/// with their states. Its events do the work; the dialog ends with OK once a workspace's
	/// information is received.
	/// </summary>
	class ConnectionFormDialog : Form
	{
		private ComboBox cbServer = new ComboBox();
		private ComboBox cbLogin = new ComboBox();
		private TextBox tbPassword = new TextBox();
		private Button btnConnect = new Button();
		private TreeView tvWorkspaces = new TreeView();
		private Button btnOpen = new Button();
		private RichTextBox rtbLog = new RichTextBox();
		/// <summary>
		/// Set by the last Connect and passed to the receive and update events by Open.
		/// </summary>
		private string m_Host = string.Empty;
		private string m_ProjectPath = string.Empty;

		public event OnSaveConnectionParams SaveConnectionParams;
		public event OnBeginConnect BeginConnect;
		public event OnBeginReceiveInfo BeginReceiveInfo;
		public event OnBeginUpdate BeginUpdate;

		public ConnectionFormDialog()
		{
			Text = ResManager.MainFrameTitle;
			ClientSize = new Size(460, 520);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			AddRow(ResManager.GetString("ServerLabel"), cbServer, 12);
			AddRow(ResManager.GetString("LoginLabel"), cbLogin, 42);
			AddRow(ResManager.GetString("PasswordLabel"), tbPassword, 72);
			tbPassword.UseSystemPasswordChar = true;
			btnConnect.Text = ResManager.GetString("ConnectBtn");
			btnConnect.Bounds = new Rectangle(360, 100, 88, 26);
			btnConnect.Click += new EventHandler(OnConnectClick);
			tvWorkspaces.Bounds = new Rectangle(12, 134, 436, 220);
			tvWorkspaces.HideSelection = false;
			tvWorkspaces.AfterSelect += new TreeViewEventHandler(OnWorkspaceSelect);
			tvWorkspaces.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(OnWorkspaceDoubleClick);
			btnOpen.Text = ResManager.GetString("OpenBtn");
			btnOpen.Enabled = false;
			btnOpen.Bounds = new Rectangle(360, 360, 88, 26);
			btnOpen.Click += new EventHandler(OnOpenClick);
			rtbLog.ReadOnly = true;
			rtbLog.Bounds = new Rectangle(12, 394, 436, 114);
			Controls.AddRange(new Control[] { btnConnect, tvWorkspaces, btnOpen, rtbLog });
			AcceptButton = btnConnect;

			foreach (string host in PSSettings.ServerList.Keys)
				cbServer.Items.Add(ServerText(host));
			// An empty current server leaves the box empty rather than formatting an empty host.
			cbServer.Text = PSSettings.CurrentServer == string.Empty ? string.Empty : ServerText(PSSettings.CurrentServer);
			foreach (string login in PSSettings.Accounts.Keys)
				cbLogin.Items.Add(login);
			// The handler is attached before the saved login is set, so setting it also fills in
			// the stored password of that account.
			cbLogin.TextChanged += new EventHandler(OnLoginChanged);
			cbLogin.Text = PSSettings.CurrentLogin;
			InformationManager.ShowLog(this, rtbLog);
		}

		/// <summary>
		/// The project file to open with the chosen workspace.
		/// </summary>
		public string ProjectPath
		{
			get { return m_ProjectPath; }
			set { m_ProjectPath = value; }
		}

		public string Server { get { return cbServer.Text; } set { cbServer.Text = value; } }
		public string Login { get { return cbLogin.Text; } set { cbLogin.Text = value; } }
		public string Password { get { return tbPassword.Text; } set { tbPassword.Text = value; } }
		public TreeView WorkspaceTree { get { return tvWorkspaces; } }

		private void AddRow(string caption, Control edit, int top)
		{
			Label label = new Label();
			label.Text = caption;
			label.Bounds = new Rectangle(12, top + 3, 90, 20);
			edit.Bounds = new Rectangle(104, top, 344, 24);
			Controls.Add(label);
			Controls.Add(edit);
		}

		/// <summary>
		/// "name (host)", the form ConnectionManager splits again; a server without a name is its
		/// host.
		/// </summary>
		private static string ServerText(string host)
		{
			string name;
			PSSettings.ServerList.TryGetValue(host, out name);
			return string.IsNullOrEmpty(name) ? host : name + " (" + host + ")";
		}

		private void OnLoginChanged(object sender, EventArgs e)
		{
			string password;
			// A login with no stored password leaves the password box as it is.
			if (PSSettings.Accounts.TryGetValue(cbLogin.Text, out password))
				tbPassword.Text = password;
		}

		/// <summary>
		/// Signs in and shows the workspace tree; a failure has been logged and the dialog stays.
		/// </summary>
		public void OnConnectClick(object sender, EventArgs e)
		{
			// Clearing first means a failed connect leaves an empty tree and Open disabled.
			tvWorkspaces.Nodes.Clear();
			btnOpen.Enabled = false;
			if (Login.Trim() == string.Empty || Server.Trim() == string.Empty)
			{
				InformationManager.AddResourceMessage("ErrorParameterIncorrect", string.Empty, Log.MessageCategory.Error);
				return;
			}
			// The returned host, not the box text, is what is connected to.
			string host = SaveConnectionParams(Server, Login, Password);
			UseWaitCursor = true;
			m_Host = BeginConnect(host, Login, Password, PSSettings.UseAnyServer);
			UseWaitCursor = false;
			// An empty host means the connection failed; the tree stays empty.
			if (m_Host == string.Empty)
				return;
			foreach (WorkspaceItem item in ConnectionManager.WorkspaceNodes)
				tvWorkspaces.Nodes.Add(CreateNode(item));
			tvWorkspaces.ExpandAll();
			// When ConnectionManager reports a single workspace it is preselected, which through
			// AfterSelect also enables Open if it can be opened.
			if (ConnectionManager.SingleWorkspace != null)
				tvWorkspaces.SelectedNode = FindNode(tvWorkspaces.Nodes, ConnectionManager.SingleWorkspace.Id);
		}

		/// <summary>
		/// A workspace that can't be opened is grey, with the reason after its name.
		/// </summary>
		private TreeNode CreateNode(WorkspaceItem item)
		{
			string text = item.Name;
			if (item.State == WorkspaceState.WrongSchema)
				text += " - " + ResManager.WrongSchemaCaption;
			else if (item.State == WorkspaceState.WrongVesion)
				text += " - " + ResManager.WrongBuilderVersionCaption;
			// For example, quotas "10 users, " show as "[10 users]".
			if (item.Quotas != string.Empty)
				text += " [" + item.Quotas.TrimEnd(',', ' ') + "]";
			TreeNode node = new TreeNode(text);
			node.Tag = item;
			// A node with Id -1 is never greyed, whatever its state.
			if (item.Id != -1 && item.State != WorkspaceState.Normal)
				node.ForeColor = SystemColors.GrayText;
			foreach (WorkspaceItem child in item.Children)
				node.Nodes.Add(CreateNode(child));
			return node;
		}

		private TreeNode FindNode(TreeNodeCollection nodes, int id)
		{
			foreach (TreeNode node in nodes)
			{
				// Every node's Tag must be a WorkspaceItem, as CreateNode sets it.
				if (((WorkspaceItem)node.Tag).Id == id)
					return node;
				TreeNode found = FindNode(node.Nodes, id);
				if (found != null)
					return found;
			}
			return null;
		}

		private WorkspaceItem SelectedWorkspace
		{
			get
			{
				if (tvWorkspaces.SelectedNode == null)
					return null;
				WorkspaceItem item = (WorkspaceItem)tvWorkspaces.SelectedNode.Tag;
				// A node with Id -1 or a state other than Normal counts as no selection, which
				// keeps Open disabled and makes double-click do nothing.
				return item.Id != -1 && item.State == WorkspaceState.Normal ? item : null;
			}
		}

		private void OnWorkspaceSelect(object sender, TreeViewEventArgs e)
		{
			btnOpen.Enabled = SelectedWorkspace != null;
		}

		private void OnWorkspaceDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (SelectedWorkspace != null)
				OnOpenClick(sender, e);
		}

		/// <summary>
		/// Receives the chosen workspace's information, runs the update check when the settings
		/// ask for it, and closes with OK; after an update the studio has to restart.
		/// </summary>
		public void OnOpenClick(object sender, EventArgs e)
		{
			WorkspaceItem item = SelectedWorkspace;
			if (item == null)
			{
				MessageBox.Show(this, ResManager.GetString("SelectWorkspaceMsgText"), ResManager.GetString("SelectWorkspaceMsgTitle"));
				return;
			}
			UseWaitCursor = true;
			// The item's own Tag must hold the AssignedWorkspace.
			bool received = BeginReceiveInfo(m_Host, Login, Password, (AssignedWorkspace)item.Tag);
			UpdateResult update = UpdateResult.UpdateNotNeed;
			// The update runs only after the information arrived and only when the settings ask
			// for it; otherwise it counts as not needed.
			if (received && PSSettings.UpdateNeed)
				update = BeginUpdate(m_Host, Login, Password, item.Id);
			// The wait cursor is reset before the failure return so it never stays on.
			UseWaitCursor = false;
			// A failed receive or update leaves the dialog open with no result.
			if (!received || update == UpdateResult.UpdateError)
				return;
			if (update == UpdateResult.UpdateNeedRestart)
			{
				MessageBox.Show(this, ResManager.GetString("RestartText"), ResManager.GetString("RestartTitle"));
				// A pending restart ends with Cancel, so OK is returned only when the workspace is
				// ready.
				DialogResult = DialogResult.Cancel;
			}
			else
				DialogResult = DialogResult.OK;
			// The dialog runs as the application's main form, so a result alone does not close it.
			Close();
		}
	}
}
