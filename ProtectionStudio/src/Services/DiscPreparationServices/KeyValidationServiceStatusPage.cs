/*
 * Supplies the key-validation page of the disc-preparation group as an IService: the user types a
 * drive in a text box, and running the process hands that drive to KeyExtractionService for
 * validation. Log messages reach the page through the static Log.NewLogEvent and are shown only
 * when their process id equals the page's id, coloured by their category. CheckForErrors checks
 * the same drive text. The log handler is attached in the constructor and detached in Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CommonLibrary;
using CommonLibrary.Gui;
using ProtectionStudio.Services.DiscManager;

namespace ProtectionStudio.Services.DiscPreparationServices
{
	/// <summary>
	/// KeyValidationServiceStatusPage: the Validate key page, the drive (with the drive stand-in,
	/// a disc image file) and the messages of its validation
	/// </summary>
	public class KeyValidationServiceStatusPage : System.Windows.Forms.UserControl, IService
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Set once in the constructor and kept for the page's lifetime; every run reuses it.
		/// </summary>
		private string m_Id = string.Empty;
		public KeyValidationServiceStatusPage(string id)
		{
			// Set before the controls are built, so anything built from the thread's UI culture
			// uses the application culture.
			System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
			InitializeComponent();
			
			Log.NewLogEvent += new Log.OnLogDebugEvent(OnNewLogEvent);
			m_Id = id;
		}

		/// <summary>
		/// The default id formats the ValidateKey process format with 0.
		/// </summary>
		public KeyValidationServiceStatusPage()
			: this(String.Format(ResManager.GetProcessFormat(PageType.ValidateKey), 0))
		{
		}

		#region IService Members

		public PageType GUID
		{
			get { return PageType.ValidateKey; }
		}
		public PageType ParentGUID
		{
			get { return PageType.DiscPreparation; }
		}
		public int ImageIndex
		{
			get { return 21; }
		}
		public int PagePosition
		{
			get { return 2; }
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
			// Visible to the Developer or CopyCenter role.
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
			Controller.HelpFileName = "ValidateKey.htm";
		}

		/// <summary>
		/// Validates the key of the drive's disc; the page shows the server's messages and errors.
		/// </summary>
		public void ExecuteProcess()
		{
			rtbInformation.Clear();
			// The wait cursor is restored when the using block ends, even after an exception.
			using (WaitCursorControl cur = new WaitCursorControl(this))
			{
				try
				{
					// The service receives m_Id, the id OnNewLogEvent filters on, and is disposed
					// right after validating.
					using (KeyExtractionService service = new KeyExtractionService(new DriveInformation(eDrive.Text), m_Id))
						service.ExecuteValidate();
				}
				catch (Exception ex)
				{
					// Any failure, including building DriveInformation from the drive text, is
					// reported under the page's id instead of propagating.
					InformationManager.AddMessage(ResManager.GetTextByException(ex), m_Id, Log.MessageCategory.Error);
				}
			}
		}

		public bool ExecuteProcessByCommandLine(CommandLineArgs args)
		{
			return false;
		}

		public ErrorInformation[] CheckForErrors(ServiceType type)
		{
			return KeyExtractionService.CheckDrive(eDrive.Text, type, PageType.ValidateKey);
		}

		public void StopService()
		{
		}
		#endregion

		private void OnNewLogEvent(Log.LogEventArgs arg)
		{
			if (m_Id != arg.ProcessId) return;
			// The category's integer value is used directly as an ARGB colour.
			Color displayColor = Color.FromArgb((int)arg.MessageCategory);

            // The event can fire off the UI thread; Invoke runs the append on the UI thread and
            // waits for it.
            if (rtbInformation.InvokeRequired)
			{
				OnNewMessageAdd method = new OnNewMessageAdd(NewInfoReceiveFunc);
				this.Invoke(method, new object[] { arg.Message, displayColor });
			}
			else
			{
				NewInfoReceiveFunc(arg.Message, displayColor);
			}
			arg.Handled = true;
		}

        private void NewInfoReceiveFunc(string message, Color textColor)
        {
            // A zero-length selection at the end makes SelectedText append, and the colour applies
            // only to the appended text.
            rtbInformation.Select(rtbInformation.Text.Length, 0);
            rtbInformation.SelectionColor = textColor;
            rtbInformation.SelectedText = message + '\n';
        }

        private System.Windows.Forms.RichTextBox rtbInformation;
		private Label labDrive;
		private TextBox eDrive;
		private bool m_ServiceVisible = false;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate with the same target and method compares equal, so this removes
				// the handler added in the constructor.
				Log.NewLogEvent -= new Log.OnLogDebugEvent(OnNewLogEvent);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.rtbInformation = new System.Windows.Forms.RichTextBox();
            this.labDrive = new System.Windows.Forms.Label();
            this.eDrive = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // rtbInformation
            // 
            this.rtbInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbInformation.BackColor = System.Drawing.SystemColors.Window;
            this.rtbInformation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbInformation.HideSelection = false;
            this.rtbInformation.Location = new System.Drawing.Point(8, 36);
            this.rtbInformation.Name = "rtbInformation";
            this.rtbInformation.ReadOnly = true;
            this.rtbInformation.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.rtbInformation.Size = new System.Drawing.Size(520, 161);
            this.rtbInformation.TabIndex = 5;
            this.rtbInformation.Text = "";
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
            this.eDrive.Size = new System.Drawing.Size(408, 20);
            this.eDrive.TabIndex = 0;
            // 
            // KeyValidationServiceStatusPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtbInformation);
            this.Controls.Add(this.labDrive);
            this.Controls.Add(this.eDrive);
            this.Name = "KeyValidationServiceStatusPage";
            this.Size = new System.Drawing.Size(536, 200);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
