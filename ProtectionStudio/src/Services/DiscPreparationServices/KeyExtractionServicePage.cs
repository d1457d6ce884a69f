/*
 * Lets a developer or copy-center user read the key from a disc. The Extract button raises
 * BuildProject with ServiceType.ExtractKey_or_ValidateKey, CheckForErrors checks the drive text
 * through KeyExtractionService.CheckDrive, and ExecuteProcess runs the extraction. The key is
 * shown in the read-only key box and kept for ExtractedKey. It is also copied into the DiscKey of
 * every PrepareIsoImagePage in Controller.Services. Failures are logged under a numbered process
 * id and not thrown.
 */
using System;
using System.Windows.Forms;
using CommonLibrary;
using CommonLibrary.Gui;
using ProtectionStudio.Services.DiscManager;

namespace ProtectionStudio.Services.DiscPreparationServices
{
	/// <summary>
	/// The Extract key page: the drive (with the drive stand-in, a disc image file) and the key the
	/// server extracts from its disc through KeyExtractionService.
	/// </summary>
	public class KeyExtractionServicePage : UserControl, IService
	{
		private Label labDrive;
		private TextBox eDrive;
		private Button btnExtract;
		private Label labKey;
		private TextBox eKey;

		private PageType m_GUID = PageType.ExtractKey;
		private PageType m_ParentGUID = PageType.DiscPreparation;
		private bool m_ServiceVisible = false;
		private string m_Key = null;
		/// <summary>
		/// Numbers each run's process id. It is post-incremented, so the first run is formatted
		/// with 0, the next with 1.
		/// </summary>
		private int m_Id = 0;

		public KeyExtractionServicePage()
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
			InitializeComponent();
		}

		/// <summary>
		/// The key of the last extraction, null when the disc carries none.
		/// </summary>
		public string ExtractedKey
		{
			get { return m_Key; }
		}

		#region IService Members

		public PageType GUID
		{
			get { return m_GUID; }
		}
		public PageType ParentGUID
		{
			get { return m_ParentGUID; }
		}
		public int ImageIndex
		{
			get { return 20; }
		}
		public int PagePosition
		{
			get { return 1; }
		}
		public int MenuItemPosition
		{
			get { return -1; }
		}
		public UserControl Page
		{
			get { return this; }
		}
		public ExitCodes ExitCode
		{
			get { return ExitCodes.None; }
		}
		public bool ServiceVisible
		{
			get { return m_ServiceVisible; }
		}

		public event OnBuildProject BuildProject;
		public event OnServiceVisibleChanged ServiceVisibleChanged;

		public void Initialize(IWorkspaceDescriptor info, bool commandLineSupport)
		{
			// Visibility is decided once, from the workspace roles, and ServiceVisibleChanged is
			// not raised here.
			m_ServiceVisible = info.RolesId.Contains((int)RoleId.Developer) || info.RolesId.Contains((int)RoleId.CopyCenter);
		}

		public void LoadProject(IProjectDescriptor proj)
		{
		}

		public void CloseProject()
		{
		}

		public void Activate()
		{
			Controller.HelpFileName = "ExtractKey.htm";
		}

		/// <summary>
		/// Extracts the key of the drive's disc; the server's messages and errors go to the log
		/// under the process id.
		/// </summary>
		public void ExecuteProcess()
		{
			string id = String.Format(ResManager.GetProcessFormat(m_GUID), m_Id++);
			// Cleared before the run, so a failed extraction leaves ExtractedKey null rather than
			// the previous run's key.
			m_Key = null;
			eKey.Text = string.Empty;
			using (WaitCursorControl cur = new WaitCursorControl(this))
			{
				try
				{
					// The service is disposed as soon as ExecuteExtract returns, before the key
					// reaches the box or the other page.
					using (KeyExtractionService service = new KeyExtractionService(new DriveInformation(eDrive.Text), id))
						m_Key = service.ExecuteExtract();
					eKey.Text = m_Key;
					// The key becomes the disc key of the Prepare ISO image page.
					foreach (IService s in Controller.Services)
						if (s is PrepareIsoImagePage && m_Key != null)
							((PrepareIsoImagePage)s).DiscKey = m_Key;
				}
				catch (Exception ex)
				{
					// Any exception in the try block, including one from updating the Prepare
					// page, ends up only as an error message under this run's id.
					InformationManager.AddMessage(ResManager.GetTextByException(ex), id, Log.MessageCategory.Error);
				}
			}
		}

		public bool ExecuteProcessByCommandLine(CommandLineArgs args)
		{
			return false;
		}

		public ErrorInformation[] CheckForErrors(ServiceType type)
		{
			return KeyExtractionService.CheckDrive(eDrive.Text, type, m_GUID);
		}

		public void StopService()
		{
		}
		#endregion

		private void btnExtract_Click(object sender, EventArgs e)
		{
			// The button does not extract by itself. It raises BuildProject and does nothing when
			// no handler is attached.
			if (BuildProject != null)
				BuildProject(ServiceType.ExtractKey_or_ValidateKey);
		}

		private void InitializeComponent()
		{
			this.labDrive = new System.Windows.Forms.Label();
			this.eDrive = new System.Windows.Forms.TextBox();
			this.btnExtract = new System.Windows.Forms.Button();
			this.labKey = new System.Windows.Forms.Label();
			this.eKey = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labDrive
			// 
			this.labDrive.AutoSize = true;
			this.labDrive.Location = new System.Drawing.Point(8, 11);
			this.labDrive.Name = "labDrive";
			this.labDrive.Size = new System.Drawing.Size(110, 13);
			this.labDrive.Text = ResManager.GetString("SelectDiscDrive");
			// 
			// eDrive
			// 
			this.eDrive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.eDrive.Location = new System.Drawing.Point(120, 8);
			this.eDrive.Name = "eDrive";
			this.eDrive.Size = new System.Drawing.Size(320, 20);
			this.eDrive.TabIndex = 0;
			// 
			// btnExtract
			// 
			this.btnExtract.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExtract.Location = new System.Drawing.Point(448, 6);
			this.btnExtract.Name = "btnExtract";
			this.btnExtract.Size = new System.Drawing.Size(80, 23);
			this.btnExtract.TabIndex = 1;
			this.btnExtract.Text = ResManager.ExtractBtnText;
			this.btnExtract.Click += new System.EventHandler(this.btnExtract_Click);
			// 
			// labKey
			// 
			this.labKey.AutoSize = true;
			this.labKey.Location = new System.Drawing.Point(8, 39);
			this.labKey.Name = "labKey";
			this.labKey.Size = new System.Drawing.Size(110, 13);
			this.labKey.Text = ResManager.GetString("ExtractedKeyText");
			// 
			// eKey
			// 
			this.eKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.eKey.Location = new System.Drawing.Point(120, 36);
			this.eKey.Name = "eKey";
			this.eKey.ReadOnly = true;
			this.eKey.Size = new System.Drawing.Size(408, 20);
			this.eKey.TabIndex = 2;
			// 
			// KeyExtractionServicePage
			// 
			this.Controls.Add(this.labDrive);
			this.Controls.Add(this.eDrive);
			this.Controls.Add(this.btnExtract);
			this.Controls.Add(this.labKey);
			this.Controls.Add(this.eKey);
			this.Name = "KeyExtractionServicePage";
			this.Size = new System.Drawing.Size(536, 200);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
