using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CommonLibrary;
using Interfaces.ProtectionStudio.Client;

namespace ProtectionStudio.Services.DiscPreparationServices
{
	/// <summary>
	/// Disc preparation page that makes a protected copy of an ISO image: its process runs the
	/// server's image protection, which asks for each step (Image/request: the protector Version
	/// and a Command) and is answered with the ImageProtector of that version on the target image.
	/// </summary>
	public class PrepareIsoImagePage : UserControl, IService
	{
		private Label labSource;
		private TextBox eSource;
		private Button btnSource;
		private Label labTarget;
		private TextBox eTarget;
		private Button btnTarget;
		private Label labSize;
		private TextBox eSize;
		private Label labLabel;
		private TextBox eLabel;
		private Label labKey;
		private TextBox eKey;
		private Button btnPrepare;

		private PageType m_GUID = PageType.PrepareIsoImage;
		private PageType m_ParentGUID = PageType.DiscPreparation;
		private bool m_ServiceVisible = false;

		private string m_ProcessId = string.Empty;
		private int m_Id = 0;

		/// <summary>
		/// The page's values when the process started (the requests come on other threads), the
		/// protector of the run, whether it made the target, and its error.
		/// </summary>
		private string m_Source, m_Target, m_Label, m_Key;
		private ulong m_Size;
		private bool m_Copied;
		private ImageProtector m_Protector;
		private Exception m_Error;

		public PrepareIsoImagePage()
		{
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
			InitializeComponent();
		}

		/// <summary>
		/// The key written to the target image.
		/// </summary>
		public string DiscKey
		{
			get { return eKey.Text; }
			set { eKey.Text = value; }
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
			get { return 0; }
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

		/// <summary>
		/// The developer and copy-center roles prepare discs.
		/// </summary>
		public void Initialize(IWorkspaceDescriptor info, bool commandLineSupport)
		{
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
			Controller.HelpFileName = "PrepareIsoImage.htm";
		}

		/// <summary>
		/// Runs the server's image protection; a protector error stops it, and a failed run
		/// removes the target it made, logs its message and throws it as a ServiceException.
		/// </summary>
		public void ExecuteProcess()
		{
			m_ProcessId = String.Format(ResManager.GetProcessFormat(m_GUID), m_Id++);
			m_Source = eSource.Text;
			m_Target = eTarget.Text;
			m_Size = ulong.Parse(eSize.Text) * 1024 * 1024;
			m_Label = eLabel.Text;
			m_Key = eKey.Text;
			m_Protector = null;
			m_Copied = false;
			m_Error = null;

			DiscImageProtectionJob job = new DiscImageProtectionJob(ServiceBase.m_WorkspaceId);
			job.BuilderMessage += new GenericBuilderServiceClient.OnBuilderMessage(BuilderMessageFunc);
			job.BuilderOneWayMessage += delegate(BuilderOneWayMessage msg) { InformationManager.AddBuilderMessage(msg, m_ProcessId); };
			try
			{
				new Connection().Server.Execute(job);
			}
			catch (Exception ex)
			{
				if (m_Error == null)
					m_Error = ex;
			}
			if (m_Error != null)
			{
				// Mono's File.Copy to a folder copies into it: the folder is not a target the run made.
				if (m_Copied && File.Exists(m_Target))
					m_Protector.DeleteImage(m_Target);
				string message = ResManager.GetTextByException(m_Error);
				InformationManager.AddMessage(message, m_ProcessId, Log.MessageCategory.Error);
				throw new ServiceException(message);
			}
			InformationManager.AddResourceMessage("PrepareImageCompleteMsg", m_ProcessId, Log.MessageCategory.Information);
		}

		public bool ExecuteProcessByCommandLine(CommandLineArgs args)
		{
			return false;
		}

		/// <summary>
		/// An existing source, a target other than it, a size in MB, a disc key and a clean disc
		/// label; other service types return null.
		/// </summary>
		public ErrorInformation[] CheckForErrors(ServiceType type)
		{
			if (type != ServiceType.PrepareISOImage)
				return null;
			List<ErrorInformation> lstErrors = new List<ErrorInformation>();
			if (!File.Exists(eSource.Text))
				lstErrors.Add(new ErrorInformation("SourceFileNotExistError", Severity.Error, m_GUID));
			if (eTarget.Text == string.Empty || File.Exists(eSource.Text) && Path.GetFullPath(eTarget.Text) == Path.GetFullPath(eSource.Text))
				lstErrors.Add(new ErrorInformation("TargetFileError", Severity.Error, m_GUID));
			ulong size;
			if (!ulong.TryParse(eSize.Text, out size))
				lstErrors.Add(new ErrorInformation("WrongFieldFormat", Severity.Error, m_GUID, new string[] { labSize.Text }));
			if (eKey.Text == string.Empty)
				lstErrors.Add(new ErrorInformation("KeylessError", Severity.Error, m_GUID));
			if (!DiscLabelValidator.CheckDiscLabel(eLabel.Text))
				lstErrors.Add(new ErrorInformation("WrongFieldFormat", Severity.Error, m_GUID, new string[] { labLabel.Text }));
			return lstErrors.ToArray();
		}

		public void StopService()
		{
		}
		#endregion

		/// <summary>
		/// Answers the step the request names with Status 0 and its Data (the disc label for
		/// Settings, the encoded hash for ComputeHash), or Status 1 after a protector error.
		/// </summary>
		private BuilderRequestMessage BuilderMessageFunc(BuilderRequestMessage msg)
		{
			XmlNode request = msg.SelectSingleNode("Image/request");
			string data = request["Data"].InnerText, status = "0";
			try
			{
				if (m_Protector == null)
					m_Protector = ImageProtector.CreateProtector(Convert.ToUInt32(request["Version"].InnerText));
				switch (request["Command"].InnerText)
				{
					case "Settings": data = m_Label; break;
					case "Copy": m_Protector.CopyImage(m_Source, m_Target); m_Copied = true; break;
					case "WriteDiscKey": m_Protector.WriteDiscKeyToImage(m_Target, m_Key); break;
					case "Expand": m_Protector.ExpandImage(m_Target, m_Size, true); break;
					case "ComputeHash": data = m_Protector.ComputeEncodedHashOfImage(m_Target, Convert.FromBase64String(data)); break;
					case "WriteSignedHash": m_Protector.WriteEncodedSignedHashToImage(data); break;
				}
			}
			catch (ImageProtector.ProtectorException e)
			{
				m_Error = e;
				status = "1";
			}
			msg.Xml = "<Packet><Type>Response</Type><Image><response><Status>" + status + "</Status><Data>" + data + "</Data></response></Image></Packet>";
			return msg;
		}

		private void btnSource_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = Filters.ISOFileFilter;
			if (dlg.ShowDialog(this) == DialogResult.OK)
				eSource.Text = dlg.FileName;
		}

		private void btnTarget_Click(object sender, EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = Filters.ISOFileFilter;
			if (dlg.ShowDialog(this) == DialogResult.OK)
				eTarget.Text = dlg.FileName;
		}

		private void eLabel_Leave(object sender, EventArgs e)
		{
			eLabel.Text = DiscLabelValidator.ValidateDiscLabel(eLabel.Text);
		}

		private void btnPrepare_Click(object sender, EventArgs e)
		{
			if (BuildProject != null)
				BuildProject(ServiceType.PrepareISOImage);
		}

		/// <summary>
		/// The open workspace's connection, as the services have it.
		/// </summary>
		private class Connection : ServiceBase
		{
			public Connection() : base(string.Empty) { }
			public RemoteServer Server { get { return GetRemoteServer(); } }
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.labSource = new Label();
			this.eSource = new TextBox();
			this.btnSource = new Button();
			this.labTarget = new Label();
			this.eTarget = new TextBox();
			this.btnTarget = new Button();
			this.labSize = new Label();
			this.eSize = new TextBox();
			this.labLabel = new Label();
			this.eLabel = new TextBox();
			this.labKey = new Label();
			this.eKey = new TextBox();
			this.btnPrepare = new Button();
			this.SuspendLayout();
			Row(this.labSource, "Source ISO image", this.eSource, 0);
			Row(this.labTarget, "Target image", this.eTarget, 1);
			Row(this.labSize, "Desired size (MB)", this.eSize, 2);
			Row(this.labLabel, "Disc label", this.eLabel, 3);
			Row(this.labKey, "Disc key", this.eKey, 4);
			this.eSource.Width = this.eTarget.Width = 290;
			this.eSource.Name = "eSource";
			this.eTarget.Name = "eTarget";
			this.eLabel.Name = "eLabel";
			this.eLabel.MaxLength = 16;
			this.eLabel.Leave += new EventHandler(this.eLabel_Leave);
			this.eKey.Name = "eKey";
			this.eSize.Name = "eSize";
			this.eSize.Text = "0";
			this.btnSource.Text = this.btnTarget.Text = "...";
			this.btnSource.SetBounds(448, 12, 32, 23);
			this.btnTarget.SetBounds(448, 42, 32, 23);
			this.btnSource.Click += new EventHandler(this.btnSource_Click);
			this.btnTarget.Click += new EventHandler(this.btnTarget_Click);
			this.btnPrepare.Name = "btnPrepare";
			this.btnPrepare.Text = "Prepare";
			this.btnPrepare.SetBounds(150, 165, 90, 25);
			this.btnPrepare.Click += new EventHandler(this.btnPrepare_Click);
			this.Controls.AddRange(new Control[] { this.btnSource, this.btnTarget, this.btnPrepare });
			this.Name = "PrepareIsoImagePage";
			this.Size = new System.Drawing.Size(536, 200);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// A caption and its box in row number row.
		/// </summary>
		private void Row(Label caption, string text, Control box, int row)
		{
			caption.Text = text;
			caption.SetBounds(8, 15 + row * 30, 140, 20);
			box.SetBounds(150, 12 + row * 30, 200, 20);
			this.Controls.Add(caption);
			this.Controls.Add(box);
		}
		#endregion
	}
}
