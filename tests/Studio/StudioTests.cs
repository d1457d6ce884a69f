/*
 * Starts the studio against a ServerFixture. The constructor reseeds the database from seed.sql,
 * copies the pages' schema into the fixture's Schemas folder, empties its Update folder and points
 * PSSettings at the fixture's port with updates turned off, so each test starts from the same
 * state. RunStudio launches ProtectionStudio.exe under mono as a separate process and returns its
 * exit code. RunDialog runs the connection dialog in-process on an STA thread, with SignIn and
 * Open driving it. The main-window tests in the other part of this partial class share these
 * helpers and the fixture.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CommonLibrary;
using Npgsql;
using ProtectionStudio.Tests.Client;
using Xunit;

namespace ProtectionStudio.Tests.Studio
{
	/// <summary>
	/// The studio's start against the remote-server stand-in: the command line, the sign-in
	/// dialog, the workspace choice and the update check, with the account of seed.sql.
	/// </summary>
	public partial class StudioTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture m_Fixture;
		private readonly string m_Bin = AppDomain.CurrentDomain.BaseDirectory;

		public StudioTests(ServerFixture fixture)
		{
			m_Fixture = fixture;
			// Same environment variable and default connection string as TestDb.
			string cs = Environment.GetEnvironmentVariable("PS_TEST_DB") ?? "Host=127.0.0.1;Username=ps;Password=ps;Database=ps_test";
			using (NpgsqlConnection c = new NpgsqlConnection(cs))
			{
				c.Open();
				// The seed script is found relative to the test binaries and runs as a single
				// command.
				new NpgsqlCommand(File.ReadAllText(Path.Combine(m_Bin, "../../Studio/seed.sql")), c).ExecuteNonQuery();
			}
			// The pages' schema, which holds the binding settings that the studio's pages show.
			File.Copy(Path.Combine(m_Bin, "StudioPages/Data/schema.xml"), Path.Combine(fixture.Files, "Schemas/SF Studio.xml"), true);
			// Emptying Update means the update check starts with no new files.
			foreach (string file in Directory.GetFiles(Path.Combine(fixture.Files, "Update")))
				File.Delete(file);
			PSSettings.Port = fixture.Port;
			PSSettings.UpdateNeed = false;
		}

		private int RunStudio(string args)
		{
			// The executable path is quoted so that a path with spaces stays one argument.
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(m_Bin, "ProtectionStudio.exe") + "\" " + args);
			psi.UseShellExecute = false;
			using (Process p = Process.Start(psi))
			{
				// Waits at most 120000 ms (two minutes), so a hung studio fails the test instead
				// of blocking it.
				Assert.True(p.WaitForExit(120000));
				return p.ExitCode;
			}
		}

		[Fact]
		public void CommandLine_GivesTheExitCodeOfEachCheck()
		{
			string account = "/login:studio.test /password:secret ";
			Assert.Equal((int)ExitCodes.InvalidCommandLineArgument, RunStudio("/bogus:1"));
			// Without /login the account check fails first.
			Assert.Equal((int)ExitCodes.AccountError, RunStudio("/action:Update /password:secret /host:localhost /workspace:9102"));
			// Without /host the server check fails.
			Assert.Equal((int)ExitCodes.ServerError, RunStudio("/action:Update " + account + "/workspace:9102"));
			// A workspace id that the account cannot open gives the workspace error.
			Assert.Equal((int)ExitCodes.WorkspaceIdError, RunStudio("/action:Protect " + account + "/host:localhost /workspace:424242"));
			// A complete, valid set of arguments ends with no error.
			Assert.Equal((int)ExitCodes.None, RunStudio("/action:Update " + account + "/host:localhost /workspace:9102"));
		}

		/// <summary>
		/// Runs the studio's connection dialog on an STA thread; drive gets the open dialog and
		/// must end it by opening a workspace.
		/// </summary>
		private List<string> RunDialog(Action<ConnectionFormDialog> drive)
		{
			List<string> messages = new List<string>();
			// Collects the debug log messages raised while the dialog runs; the tests assert on
			// them.
			Log.OnLogDebugEvent log = delegate(Log.LogEventArgs arg) { messages.Add(arg.Message); };
			// Set on the dialog thread and rethrown on the test thread after Join.
			Exception error = null;
			Thread thread = new Thread(delegate()
			{
				EventHandler idle = null;
				// Runs once the dialog's message loop first goes idle, when the dialog is shown.
				// It unsubscribes first so that it runs only once.
				idle = delegate
				{
					Application.Idle -= idle;
					// Takes the first open form, so the connection dialog has to be the only open
					// form.
					ConnectionFormDialog dialog = (ConnectionFormDialog)Application.OpenForms[0];
					try { drive(dialog); }
					catch (Exception ex) { error = ex; dialog.DialogResult = DialogResult.OK; dialog.Close(); }
				};
				Application.Idle += idle;
				ConnectionManager.WorkspaceDescriptor = Controller.WorkspaceDescriptor;
				// Blocks inside the dialog's message loop until the dialog closes.
				ConnectionManager.ExecuteConnectionService(new CommandLineArgs(new string[0]));
			});
			// WinForms dialogs need a single-threaded apartment.
			thread.SetApartmentState(ApartmentState.STA);
			// Subscribed before the thread starts and removed after Join, so every message from
			// the dialog run is captured.
			Log.NewLogEvent += log;
			thread.Start();
			thread.Join();
			Log.NewLogEvent -= log;
			if (error != null)
				throw error;
			return messages;
		}

		private void SignIn(ConnectionFormDialog dialog, string login, string password)
		{
			dialog.Server = "localhost";
			dialog.Login = login;
			dialog.Password = password;
			// Calls the click handler directly instead of clicking a control.
			dialog.OnConnectClick(null, EventArgs.Empty);
		}

		private void Open(ConnectionFormDialog dialog, string workspace)
		{
			// The first node under the root is the folder that holds the workspaces.
			TreeNode folder = dialog.WorkspaceTree.Nodes[0].Nodes[0];
			foreach (TreeNode node in folder.Nodes)
				if (((WorkspaceItem)node.Tag).Name == workspace)
					dialog.WorkspaceTree.SelectedNode = node;
			dialog.OnOpenClick(null, EventArgs.Empty);
		}

		[Fact]
		public void SignIn_RefusesAnEmptyLoginAndAWrongPassword_ThenShowsTheWorkspacesWithTheirStates()
		{
			List<WorkspaceItem> items = new List<WorkspaceItem>();
			List<string> messages = RunDialog(delegate(ConnectionFormDialog dialog)
			{
				// The empty login must produce the incorrect-parameter message as the first log
				// entry and leave the tree empty.
				SignIn(dialog, string.Empty, "secret");
				Assert.Empty(dialog.WorkspaceTree.Nodes);
				SignIn(dialog, "studio.test", "guess");
				Assert.Empty(dialog.WorkspaceTree.Nodes);
				// A wrong password keeps the dialog open for another attempt.
				Assert.True(dialog.Visible);
				SignIn(dialog, "studio.test", "secret");
				TreeNode folder = dialog.WorkspaceTree.Nodes[0].Nodes[0];
				Assert.Equal("Root", dialog.WorkspaceTree.Nodes[0].Text);
				Assert.Equal("Studio", folder.Text);
				foreach (TreeNode node in folder.Nodes)
					items.Add((WorkspaceItem)node.Tag);
				Open(dialog, "Good project");
			});
			Assert.Equal(ResManager.GetString("ErrorParameterIncorrect"), messages[0]);
			Assert.Contains(messages, m => m.Contains("studio.test"));
			// Three workspaces are expected in this order, each with its own state.
			Assert.Equal(new[] { WorkspaceState.Normal, WorkspaceState.WrongVesion, WorkspaceState.WrongSchema },
				items.ConvertAll(i => i.State).ToArray());
		}

		[Fact]
		public void ChoosingAWorkspace_ReceivesItsInformationAndOpensItInTheMainWindow()
		{
			RunDialog(delegate(ConnectionFormDialog dialog)
			{
				SignIn(dialog, "studio.test", "secret");
				Open(dialog, "Good project");
			});
			// Opening a workspace in the dialog is what fills the descriptor checked here.
			IWorkspaceDescriptor info = Controller.WorkspaceDescriptor;
			Assert.Equal(9102, info.WorkspaceId);
			Assert.Equal("studio.test", info.Account.Login);
			Assert.True(File.Exists(Controller.TempPath + "resource.xml"));
			// As Program.Main sets it at start.
			Interfaces.ProtectionSchema.DefaultLocalizerImpl.CurrentLanguage = new System.Globalization.CultureInfo(PSSettings.CultureName);
			Controller.InitializeServices(false);
			using (MainFrame form = new MainFrame())
			{
				Program.Open(form, string.Empty);
				Assert.NotNull(Controller.Project.Project);
				Assert.Equal(9102, PSSettings.WorkspaceId);
			}
		}

		[Fact]
		public void UpdateCheck_ReportsWhetherTheServerHasNewFiles()
		{
			UpdateService service = new UpdateService("Update");
			// Update was emptied in the constructor, so the first check finds nothing new.
			Assert.False(service.ExecuteUpdate("localhost", "studio.test", "secret", 9102));
			// Adding a file on the server side makes the next check report an update.
			File.WriteAllText(Path.Combine(m_Fixture.Files, "Update/StudioUpdate.txt"), "new");
			Assert.True(new UpdateService("Update").ExecuteUpdate("localhost", "studio.test", "secret", 9102));
		}
	}
}
