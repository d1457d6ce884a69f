/*
 * Runs the trial remover and account pages against the ServerFixture server, signed in through
 * SignIn. The server's stored account is read back with GetWorkspaceInfoJob to check what the
 * pages sent. A separate class checks that the activation pages button on the binding options page
 * writes the dialog's edits into the loaded project.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Interfaces.ProtectionSchema;
using Interfaces.ProtectionStudio.Client;
using ProtectionStudio.Services.FilesProtectionServices;
using ProtectionStudio.Services.InformationServices;
using ProtectionStudio.Services.ToolkitServices;
using ProtectionStudio.Tests.Client;
using TeltaTix.SharedData;
using Xunit;
using F = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;

namespace ProtectionStudio.Tests.StudioPages
{
	/// <summary>
	/// The trial remover and account pages against the remote-server stand-in.
	/// </summary>
	public class JoinedPagesServerTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture m_Fixture;

		public JoinedPagesServerTests(ServerFixture fixture)
		{
			m_Fixture = fixture;
			F.SignIn(fixture.Port);
		}

		/// <summary>
		/// Reads the account as the server stores it for workspace 9002, the id SignIn selects.
		/// Each call runs a new job, so it sees the latest save.
		/// </summary>
		private Account ServerAccount()
		{
			GetWorkspaceInfoJob job = new GetWorkspaceInfoJob(9002);
			m_Fixture.Server("secret").Execute(job);
			return job.Account;
		}

		[Fact]
		public void TrialRemoverPage_SendsTheProjectAndShowsTheServersMessagesAndProgress()
		{
			// The page takes its project from Controller's private static m_Project, which the
			// test sets through reflection.
			typeof(Controller).GetField("m_Project", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new ProjectDescriptor(F.NewProject()));
			GenerateTrialRemoverStatusPage page = new GenerateTrialRemoverStatusPage();
			Form host = new Form();
			host.Controls.Add(page);
			host.Show();
			page.ExecuteProcess();
			string shown = F.Get<RichTextBox>(page, "rtbInformation").Text;
			Assert.Contains("Project received", shown);
			Assert.Contains("protection engine", shown);
			Assert.Equal(100, F.Get<ProgressBar>(page, "pbProcess").Value);
			// The server writes the received project to Workdir, then the workspace id, then
			// Project.xml, under the fixture's files directory.
			Assert.True(File.Exists(Path.Combine(m_Fixture.Files, "Workdir", "9002", "Project.xml")));
			host.Close();
		}

		[Fact]
		public void AccountPage_StoresTheEditedDetailsAndRefusesAnEmptyName()
		{
			IWorkspaceDescriptor wd = F.Workspace();
			wd.Account = ServerAccount();
			AccountInformationPage page = new AccountInformationPage();
			page.Initialize(wd, false);
			Assert.True(page.ServiceVisible);
			F.Get<TextBox>(page, "eCompanyName").Text = "Page Co";
			F.Get<TextBox>(page, "eEMail").Text = "client@localhost";
			F.Get<Button>(page, "btnApply").PerformClick();
			Assert.Equal("client@localhost", ServerAccount().EMail);
			// A successful apply disables the button until the next edit.
			Assert.False(F.Get<Button>(page, "btnApply").Enabled);

			// A blank user name makes the next apply fail: CheckForErrors reports exactly one
			// error, and the server keeps Page Co.
			F.Get<TextBox>(page, "eUserName").Text = " ";
			F.Get<TextBox>(page, "eCompanyName").Text = "Other Co";
			F.Get<Button>(page, "btnApply").PerformClick();
			Assert.Single(page.CheckForErrors(ServiceType.GenerateSDK));
			Assert.Equal("Page Co", ServerAccount().CompanyName);
		}
	}

	public class JoinedPagesTests
	{
		[Fact]
		public void ActivationPagesButton_WritesTheDialogsPagesIntoTheProject()
		{
			Project project = F.NewProject();
			HardwareBindingOptionsPage page = new HardwareBindingOptionsPage();
			page.Initialize(F.Workspace((int)RoleId.Developer), false);
			page.LoadProject(new F.ProjectDescriptor(project));
			// The dialog is modal, so its edits are scheduled before clicking the button that
			// opens it.
			GenerationTemplatesEditorServicePageTests.OnNextForm<ActivationPagePropertiesDialog>(delegate(ActivationPagePropertiesDialog d)
			{
				F.Get<TextBox>(d, "eActivationDisplayed").Text = "Activate here";
				F.Get<Button>(d, "btnOK").PerformClick();
			});
			F.Get<Button>(page, "btnActivationPages").PerformClick();
			Assert.Equal("Activate here", project.GetStringField("Settings/Binding/Hardware/AutoActivation/ActivationPageDisplayed").Value);
		}
	}
}
