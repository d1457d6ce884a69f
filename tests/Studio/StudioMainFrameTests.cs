/*
 * Drives the main window after a sign-in through the connection dialog. OpenMainFrame signs in,
 * opens a workspace, sets the localizer culture, initializes the services and opens a project in a
 * new MainFrame, in that order. The tests check that Save follows project edits and persists them,
 * that closing asks when a templates page has unapplied changes, and that the command line reports
 * the server error when nothing listens on its port. PSSettings.Port is static, so the test that
 * changes it restores the fixture's port in finally.
 */
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using ProtectionStudio.Services.FilesProtectionServices;
using ProtectionStudio.Services.SerialNumberManagementServices;
using Xunit;
using F = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;
using Pages = ProtectionStudio.Tests.StudioPages.GenerationTemplatesEditorServicePageTests;

namespace ProtectionStudio.Tests.Studio
{
	/// <summary>
	/// The main window over the signed-in workspace: Save follows the project's changes, closing
	/// asks the services and the command line without a server.
	/// </summary>
	public partial class StudioTests
	{
		/// <summary>
		/// Path of a project string field. Editing it is the change that enables Save.
		/// </summary>
		private const string ServerField = "Settings/Binding/Hardware/AutoActivation/ActivationServer";

		/// <summary>
		/// string.Empty opens without a file; a path reopens a saved project.
		/// </summary>
		private MainFrame OpenMainFrame(string project)
		{
			RunDialog(delegate(ConnectionFormDialog dialog)
			{
				SignIn(dialog, "studio.test", "secret");
				Open(dialog, "Good project");
			});
			Interfaces.ProtectionSchema.DefaultLocalizerImpl.CurrentLanguage = new CultureInfo(PSSettings.CultureName);
			Controller.InitializeServices(false);
			MainFrame form = new MainFrame();
			Program.Open(form, project);
			return form;
		}

		private static T Service<T>()
		{
			return (T)Controller.Services.Find(s => s is T);
		}

		[Fact]
		public void ALoadedProjectStartsClean_AnEditEnablesSave_AndTheSavedFileReopensWithIt()
		{
			string file = Path.GetTempFileName();
			using (MainFrame form = OpenMainFrame(string.Empty))
			{
				// Save is taken as the first item of the first menu.
				ToolStripItem save = ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems[0];
				Assert.False(save.Enabled);
				Controller.Project.Project.GetStringField(ServerField).Value = "act.example";
				Assert.True(save.Enabled);
				// With a file name set, the click below saves to that temporary file.
				form.ProjectFileName = file;
				save.PerformClick();
				Assert.False(save.Enabled);
			}
			// The reopened project must carry the edited value read from the file.
			using (MainFrame form = OpenMainFrame(file))
				Assert.Equal("act.example", Controller.Project.Project.GetStringField(ServerField).Value);
			File.Delete(file);
		}

		[Fact]
		public void ClosingWithUnappliedTemplatesAsks_NoKeepsTheWindow_YesClosesTheProject()
		{
			MainFrame form = OpenMainFrame(string.Empty);
			form.Show();
			// Enabling Apply makes the templates page count as having unapplied changes.
			F.Get<Button>(Service<GenerationTemplatesEditorServicePage>(), "btnApply").Enabled = true;
			// The answer is set before Close, which asks the question.
			Pages.AnswerMessageBox("No");
			form.Close();
			Assert.True(form.Visible);
			Pages.AnswerMessageBox("Yes");
			form.Close();
			Assert.False(form.Visible);
			Assert.Null(F.Get<CheckBox>(Service<HardwareBindingOptionsPage>(), "ckbEnabled").Tag);
		}

		[Fact]
		public void CommandLine_WithNoServerListening_EndsWithTheServerError()
		{
			// A free port, so nothing listens where the command line connects.
			PSSettings.Port = Client.ServerFixture.FreePort();
			try
			{
				Assert.Equal((int)ExitCodes.ServerError, RunStudio("/action:Protect /login:studio.test /password:secret /host:localhost /workspace:9102"));
			}
			finally
			{
				// Restores the fixture's port even when the assertion fails.
				PSSettings.Port = m_Fixture.Port;
			}
		}
	}
}
