/*
 * Supplies the toolkit page that generates a trial remover: ExecuteProcess gives each run a fresh
 * process id, runs GenerateTrialRemoverService under that id and reports completion or the
 * exception text. Two static events feed the page, log messages into the rich text box and
 * percentages into the progress bar. Both handlers ignore ids other than the current m_id, so
 * output tagged with an earlier run's id stops reaching the page once a new run starts. Calls
 * arriving off the UI thread are marshalled with Invoke, and both subscriptions are removed in
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CommonLibrary;

namespace ProtectionStudio.Services.ToolkitServices
{
	/// <summary>
	/// 生成Trial清除工具服务状态视图。
	/// </summary>
	public class GenerateTrialRemoverStatusPage : System.Windows.Forms.UserControl, IService
	{
		private System.Windows.Forms.Label labProcess;
		private System.Windows.Forms.ProgressBar pbProcess;
		private System.ComponentModel.IContainer components = null;
		private string m_id = String.Empty;
        private System.Windows.Forms.RichTextBox rtbInformation;
		private bool m_ServiceVisible = false;
		/// <summary>
		/// Counts runs; incremented before formatting, so the first run's id uses 1.
		/// </summary>
		private int m_Run = 0;

		/// <summary>
		/// The page of the Toolkit folder; each run gets its own process id.
		/// </summary>
		public GenerateTrialRemoverStatusPage()
			: this(ResManager.GetProcessFormat(PageType.GenerateSFRemover))
		{
		}

		public GenerateTrialRemoverStatusPage(string id)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture =  Application.CurrentCulture;
			InitializeComponent();

			Log.NewLogEvent += new Log.OnLogDebugEvent(OnNewLogEvent);
			InformationManager.PercentChange += new OnPercentChange(PercentChange);
			// From the default constructor this is the unformatted process format, replaced by the
			// first ExecuteProcess.
			m_id = id;
		}

		private void OnNewLogEvent(Log.LogEventArgs arg)
		{
			if (arg.ProcessId != m_id) return;
			Color displayColor = Color.FromArgb((int)arg.MessageCategory);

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
            rtbInformation.Select(rtbInformation.Text.Length, 0);
            rtbInformation.SelectionColor = textColor;
            rtbInformation.SelectedText = message + '\n';
        }

		private void PercentChange(string id, int val)
		{
			// Progress tagged with another id, such as an earlier run's, is ignored.
			if (id != m_id) return;
			if (pbProcess.InvokeRequired)
			{
				OnPercentChange method = new OnPercentChange(NewPercentReceiveFunc);
				this.Invoke(method, new object[]{id,val});
			}
			else
			{
				NewPercentReceiveFunc(id,val);
			}
		}

		private void NewPercentReceiveFunc(string id, int val)
		{
			// ProgressBar.Value rejects values outside its range, so for example -1 or 150 leaves
			// the bar unchanged.
			if (val >= 0 && val <= 100)
				pbProcess.Value = val;
		}
		#region IService Members

		public bool ServiceVisible { get { return m_ServiceVisible; } }
		public int ImageIndex { get { return 0; } }
		public int PagePosition { get { return 0; } }
		public int MenuItemPosition { get { return -1; } }
		public PageType GUID { get { return PageType.GenerateSFRemover; } }
		public PageType ParentGUID { get { return PageType.Toolkit; } }
		public UserControl Page { get { return this; } }
		public ExitCodes ExitCode { get { return ExitCodes.None; } }

		public event OnBuildProject BuildProject;
		public event OnServiceVisibleChanged ServiceVisibleChanged;

		/// <summary>
		/// Offered to developers only.
		/// </summary>
		public void Initialize(IWorkspaceDescriptor info, bool commandLineSupport)
		{
			m_ServiceVisible = info.RolesId.Contains((int)RoleId.Developer);
		}

		public void LoadProject(IProjectDescriptor proj) { }
		public void CloseProject() { }

		public void Activate()
		{
			Controller.HelpFileName = "GenerateSFRemover.htm";
		}

		/// <summary>
		/// Runs the generation on the server; its messages and progress show on this page.
		/// </summary>
		public void ExecuteProcess()
		{
			// Each run gets a new id: after two runs m_Run is 2 and the id is the format filled
			// with 2.
			m_id = String.Format(ResManager.GetProcessFormat(PageType.GenerateSFRemover), ++m_Run);
			// Clearing before the run keeps only this run's messages and progress.
			rtbInformation.Clear();
			pbProcess.Value = 0;
			try
			{
				// Execute runs on the calling thread; the completion message is added only if it
				// returns without throwing.
				new GenerateTrialRemoverService(m_id).Execute();
				InformationManager.AddResourceMessage("GenerateRemoverCompleteMsg", m_id, Log.MessageCategory.Information);
			}
			catch (Exception ex)
			{
				// The exception text is reported under the same run id instead of propagating.
				InformationManager.AddMessage(ResManager.GetTextByException(ex), m_id, Log.MessageCategory.Error);
			}
		}

		public bool ExecuteProcessByCommandLine(CommandLineArgs args) { return false; }
		/// <summary>
		/// An empty array means this page has no preconditions to check.
		/// </summary>
		public ErrorInformation[] CheckForErrors(ServiceType type) { return new ErrorInformation[0]; }
		public void StopService() { }
		#endregion

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				Log.NewLogEvent -= new Log.OnLogDebugEvent(OnNewLogEvent);
				// Both static subscriptions are removed; otherwise the events would keep calling
				// into a disposed page.
				InformationManager.PercentChange -= new OnPercentChange(PercentChange);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateTrialRemoverStatusPage));
            this.labProcess = new System.Windows.Forms.Label();
            this.pbProcess = new System.Windows.Forms.ProgressBar();
            this.rtbInformation = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // labProcess
            // 
            this.labProcess.AccessibleDescription = null;
            this.labProcess.AccessibleName = null;
            resources.ApplyResources(this.labProcess, "labProcess");
            this.labProcess.Font = null;
            this.labProcess.Name = "labProcess";
            // 
            // pbProcess
            // 
            this.pbProcess.AccessibleDescription = null;
            this.pbProcess.AccessibleName = null;
            resources.ApplyResources(this.pbProcess, "pbProcess");
            this.pbProcess.BackgroundImage = null;
            this.pbProcess.Font = null;
            this.pbProcess.Name = "pbProcess";
            // 
            // rtbInformation
            // 
            this.rtbInformation.AccessibleDescription = null;
            this.rtbInformation.AccessibleName = null;
            resources.ApplyResources(this.rtbInformation, "rtbInformation");
            this.rtbInformation.BackColor = System.Drawing.SystemColors.Window;
            this.rtbInformation.BackgroundImage = null;
            this.rtbInformation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbInformation.Font = null;
            this.rtbInformation.HideSelection = false;
            this.rtbInformation.Name = "rtbInformation";
            this.rtbInformation.ReadOnly = true;
            // 
            // GenerateTrialRemoverStatusPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.labProcess);
            this.Controls.Add(this.pbProcess);
            this.Controls.Add(this.rtbInformation);
            this.Font = null;
            this.Name = "GenerateTrialRemoverStatusPage";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
