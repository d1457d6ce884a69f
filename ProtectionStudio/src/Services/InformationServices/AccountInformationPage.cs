using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommonLibrary;
using TeltaTix.SharedData;

namespace ProtectionStudio.Services.InformationServices
{
	/// <summary>
	/// The signed-in account's details that its user may change: the name, the company and the
	/// e-mail. Apply (or the page's process) stores them through SetAccountInfoService.
	/// </summary>
	public class AccountInformationPage : UserControl, IService
	{
		private TextBox eUserName = new TextBox();
		private TextBox eCompanyName = new TextBox();
		private TextBox eEMail = new TextBox();
		private Button btnApply = new Button();
		private Account m_Account = null;
		private int m_Run = 0;

		public AccountInformationPage()
		{
			int y = 12;
			foreach (TextBox box in new TextBox[] { eUserName, eCompanyName, eEMail })
			{
				Label label = new Label();
				label.Text = box == eUserName ? "Name:" : box == eCompanyName ? "Company:" : "E-mail:";
				label.Location = new Point(10, y + 3);
				label.AutoSize = true;
				box.Tag = label.Text.TrimEnd(':');
				box.Location = new Point(100, y);
				box.Width = 300;
				box.TextChanged += delegate { btnApply.Enabled = true; };
				Controls.Add(label);
				Controls.Add(box);
				y += 28;
			}
			btnApply.Text = "Apply";
			btnApply.Location = new Point(325, y);
			btnApply.Enabled = false;
			btnApply.Click += delegate { OnApply(); };
			Controls.Add(btnApply);
		}

		#region IService Members

		public bool ServiceVisible { get { return m_Account != null; } }
		public int ImageIndex { get { return 0; } }
		public int PagePosition { get { return 0; } }
		public int MenuItemPosition { get { return -1; } }
		public PageType GUID { get { return PageType.AccountInformation; } }
		public PageType ParentGUID { get { return PageType.Information; } }
		public UserControl Page { get { return this; } }
		public ExitCodes ExitCode { get { return ExitCodes.None; } }

		public event OnBuildProject BuildProject;
		public event OnServiceVisibleChanged ServiceVisibleChanged;

		public void Initialize(IWorkspaceDescriptor info, bool commandLineSupport)
		{
			m_Account = info.Account;
			if (m_Account == null)
				return;
			eUserName.Text = m_Account.UserName;
			eCompanyName.Text = m_Account.CompanyName;
			eEMail.Text = m_Account.EMail;
			btnApply.Enabled = false;
		}

		public void LoadProject(IProjectDescriptor proj) { }
		public void CloseProject() { }

		public void Activate()
		{
			Controller.HelpFileName = "AccountInformation.htm";
		}

		/// <summary>
		/// The record stores an empty e-mail as null (TableNull); the name and the company have no
		/// null value, so they must not be empty.
		/// </summary>
		public ErrorInformation[] CheckForErrors(ServiceType type)
		{
			return EmptyFields();
		}

		private ErrorInformation[] EmptyFields()
		{
			List<ErrorInformation> errors = new List<ErrorInformation>();
			foreach (TextBox box in new TextBox[] { eUserName, eCompanyName })
				if (box.Text.Trim() == string.Empty)
					errors.Add(new ErrorInformation("ErrorAPOElement", Severity.Error, PageType.AccountInformation, new string[] { (string)box.Tag }));
			return errors.ToArray();
		}

		/// <summary>
		/// Stores the details; a failure is logged and leaves Apply enabled.
		/// </summary>
		public void ExecuteProcess()
		{
			string id = String.Format(ResManager.GetString("SetAccountProcessFormat"), ++m_Run);
			m_Account.UserName = eUserName.Text.Trim();
			m_Account.CompanyName = eCompanyName.Text.Trim();
			m_Account.EMail = eEMail.Text.Trim();
			try
			{
				new SetAccountInfoService(id).SetAccountInfo(m_Account);
				InformationManager.AddResourceMessage("AccountParametersSetLabel", id, Log.MessageCategory.Information);
				btnApply.Enabled = false;
			}
			catch (Exception ex)
			{
				InformationManager.AddMessage(ResManager.GetTextByException(ex), id, Log.MessageCategory.Error);
			}
		}

		public bool ExecuteProcessByCommandLine(CommandLineArgs args) { return false; }

		/// <summary>
		/// Unapplied changes let the host ask before closing.
		/// </summary>
		public void StopService()
		{
			if (btnApply.Enabled)
				throw new ServiceException("ConfirmCloseAppWithNotApplyedAccount");
		}
		#endregion

		/// <summary>
		/// An empty required field is refused with its message in the session log.
		/// </summary>
		private void OnApply()
		{
			ErrorInformation[] errors = EmptyFields();
			foreach (ErrorInformation error in errors)
				InformationManager.AddMessage(error.Text, ResManager.GetString("GetAccountInfoServiceId"), Log.MessageCategory.Error);
			if (errors.Length == 0)
				ExecuteProcess();
		}
	}
}
