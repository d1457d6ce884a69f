using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Interfaces.Common;
using Interfaces.ProtectionStudio.Client;
using Npgsql;
using TeltaTix.SharedData;
using Xunit;

namespace ProtectionStudio.Tests.Client
{
	/// <summary>
	/// Loads the seed data into the test database (PS_TEST_DB) and starts the remote-server
	/// stand-in as a child process on a free loopback port, serving a temporary files folder.
	/// </summary>
	public class ServerFixture : IDisposable
	{
		/// <summary>
		/// A GUID name keeps the folder apart from that of any other fixture instance, and Dispose
		/// deletes the folder with everything the tests wrote into it.
		/// </summary>
		public readonly string Files = Path.Combine(Path.GetTempPath(), "ps-client-" + Guid.NewGuid().ToString("N"));
		public readonly int Port;
		private readonly Process m_Server;

		/// <summary>
		/// A loopback port nothing listens on.
		/// </summary>
		internal static int FreePort()
		{
			// Port 0 lets the system choose an unused loopback port; stopping the listener frees
			// it again for the server process to bind.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public ServerFixture()
		{
			// The same connection string goes to the server as PS_DB further down, so the fixture
			// seeds the very database the server reads.
			string cs = Environment.GetEnvironmentVariable("PS_TEST_DB") ?? "Host=127.0.0.1;Username=ps;Password=ps;Database=ps_test";
			string bin = Path.GetDirectoryName(typeof(ServerFixture).Assembly.Location);
			// The root is taken as three folders above the test assembly's folder; the SQL scripts
			// and the server executable are found relative to it.
			string root = Path.GetFullPath(Path.Combine(bin, "..", "..", ".."));
			using (NpgsqlConnection c = new NpgsqlConnection(cs))
			{
				c.Open();
				foreach (string sql in new[] { "stubs/RemoteServer/RemoteServer.sql", "tests/Client/seed.sql" })
					new NpgsqlCommand(File.ReadAllText(Path.Combine(root, sql)), c).ExecuteNonQuery();
			}
			Write("Schemas/ClientTest.xml", "<Schema>client test</Schema>");
			Write("Strings.xml", "<Strings><String Id=\"1\">Hello</String></Strings>");
			Write("Update/ClientUpdate.txt", "update 2");
			Write("Workdir/9002/build.log", "built");
			Write("ClientRepository/lib.txt", "library");
			Port = FreePort();
			ProcessStartInfo psi = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(root, "stubs/RemoteServer/bin/Debug/RemoteServer.exe"), Port, Files));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.EnvironmentVariables["PS_DB"] = cs;
			m_Server = Process.Start(psi);
			Assert.StartsWith("Listening", m_Server.StandardOutput.ReadLine());
		}

		private void Write(string name, string text)
		{
			string path = Path.Combine(Files, name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		/// <summary>
		/// No workspace is set here; the jobs name the workspace they need.
		/// </summary>
		public RemoteServer Server(string password)
		{
			ServerInfo info = new ServerInfo();
			info.Host = "localhost";
			info.Port = Port;
			info.Login = "client.test";
			info.Password = password;
			info.ClientType = "Studio";
			info.ClientVersion = "1.0";
			return new RemoteServer(info);
		}

		public void Dispose()
		{
			m_Server.Kill();
			// Waiting for the exit means the server no longer uses the folder when it is deleted.
			m_Server.WaitForExit();
			Directory.Delete(Files, true);
		}
	}

	public class ClientJobsTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture m_Fixture;

		public ClientJobsTests(ServerFixture fixture)
		{
			m_Fixture = fixture;
		}

		private object Execute(RemotedServiceClient job)
		{
			return m_Fixture.Server("secret").Execute(job);
		}

		/// <summary>
		/// Runs a job that downloads one file and returns the text written where the client put it.
		/// </summary>
		private string Download(RemotedServiceClient job, string expectedToken)
		{
			// The target lies inside the fixture folder, so Dispose removes it.
			string target = Path.Combine(m_Fixture.Files, "client-" + Guid.NewGuid().ToString("N"));
			string written = null;
			ManualResetEvent done = new ManualResetEvent(false);
			// With a null token no resolver is hooked, and the test reads whatever filename
			// DownloadEnd reports.
			if (expectedToken != null)
				job.ResolveDownloadedFilename += token => token == expectedToken ? target : null;
			job.DownloadEnd += (token, filename) => { written = filename; done.Set(); };
			Execute(job);
			// Execute returning is not taken as proof that the file is complete; the test waits up
			// to 10 seconds for the end event.
			Assert.True(done.WaitOne(10000));
			return File.ReadAllText(written);
		}

		[Fact]
		public void ListAssignedWorkspaces_ReturnsTheAccountAndItsProjects()
		{
			FullWorkspaceInfo info = (FullWorkspaceInfo)Execute(new ListAssignedWorkspacesJob(true, new int[] { (int)Interfaces.Common.WorkspaceType.Project }));
			Assert.Equal("Client Test", info.AccountInfo.UserName);
			Assert.Contains(info.AssignedWorkspaces.Cast<AssignedWorkspace>(), w => w.Name == "Client Project");
			Assert.All(info.AssignedWorkspaces.Cast<AssignedWorkspace>(), w => Assert.Equal((int)Interfaces.Common.WorkspaceType.Project, w.fkWorkspaceType));
			Assert.NotNull(info.WorkspaceStaticTypes);
		}

		[Fact]
		public void SignIn_RefusesAWrongPasswordAndAnUnassignedWorkspace()
		{
			InternalException wrong = Assert.ThrowsAny<InternalException>(() => m_Fixture.Server("guess").Execute(new ListAssignedWorkspacesJob(false, null)));
			Assert.Equal(Messages.InvalidAccount, wrong.StringId);
			// Workspace 424242 is not assigned to the account, so Initialize refuses the
			// connection before the job runs.
			BusinessRuleException notAssigned = Assert.Throws<BusinessRuleException>(() => Execute(new GetWorkspaceInfoJob(424242)));
			Assert.Equal(Messages.WorkspaceNotAssigned, notAssigned.StringId);
		}

		[Fact]
		public void JobOfAServiceTheServerLacks_FailsWithUnknownService()
		{
			// The factory's table has no entry for this job's service interface.
			InternalException ex = Assert.ThrowsAny<InternalException>(() => Execute(new ReplicationServiceClient()));
			Assert.Equal(Messages.UnknownService, ex.StringId);
		}

		[Fact]
		public void GetWorkspaceSchema_DownloadsTheProjectSchema()
		{
			Assert.Equal("<Schema>client test</Schema>", Download(new GetWorkspaceSchemaJob(9002), "ClientTest"));
		}

		[Fact]
		public void GetWorkspaceInfo_ReadsAccountFeaturesRestrictionsAndTemplates()
		{
			GetWorkspaceInfoJob job = new GetWorkspaceInfoJob(9002);
			Execute(job);
			Assert.Equal("client.test", job.Account.Login);
			Assert.Equal("Export", job.Features[0].Name);
			Assert.Equal(7, job.LicensingRestrictions.MaxActivationsCount);
			Assert.Equal("Trial template", job.GenerationTemplates[0].Name);
		}

		[Fact]
		public void SetFeatures_StoresTheWorkspaceFeatures()
		{
			GetWorkspaceInfoJob read = new GetWorkspaceInfoJob(9002);
			Execute(read);
			read.Features[0].Name = "Export2";
			// The features read are written back, then read on a new connection, so the new name
			// must have reached the database.
			Execute(new SetFeaturesJob(9002, read.Features));
			GetWorkspaceInfoJob again = new GetWorkspaceInfoJob(9002);
			Execute(again);
			Assert.Equal("Export2", again.Features[0].Name);
		}

		[Fact]
		public void GetResourceFile_DownloadsTheStrings()
		{
			Assert.Contains("Hello", Download(new GetResourceFileJob(9002), "Strings"));
		}

		[Fact]
		public void Update_ReportsAndDownloadsTheChangedFiles()
		{
			UpdateJob job = new UpdateJob(9002);
			bool required = false;
			string written = null;
			job.UpdateStart += r => required = r;
			job.DownloadEnd += (token, filename) => written = filename;
			string text = Download(job, null);
			Assert.True(required);
			Assert.Equal("update 2", text);
			Assert.EndsWith("ClientUpdate.txt", written);
		}

		[Fact]
		public void GetWorkdirFileAndFolder_DownloadAndListTheWorkdir()
		{
			string local = Path.Combine(m_Fixture.Files, "build-copy.log");
			// The workdir path is relative to the Workdir folder of the files folder, and the
			// local path serves as the download token.
			Assert.Equal("built", Download(new GetWorkdirFileJob("9002\\build.log", local), null));
			WorkdirFolder folder = (WorkdirFolder)Execute(new GetWorkdirFolderJob(9002));
			// Only build.log lies in Workdir/9002 of this fixture's folder.
			Assert.Equal(1, folder.Files.Count);
			// A workspace without a folder gives an empty listing rather than an error.
			Assert.Empty(((WorkdirFolder)Execute(new GetWorkdirFolderJob(424242))).Files);
		}

		[Fact]
		public void UpdateServer_UploadsTheFilesTheServerLacks()
		{
			string repository = Path.Combine(m_Fixture.Files, "ClientRepository");
			UpdateServerJob job = new UpdateServerJob(ProgramUnit.ReadDirectory(repository, false));
			job.GetClientRepositoryFolder += () => repository;
			Execute(job);
			Assert.Equal("library", File.ReadAllText(Path.Combine(m_Fixture.Files, "Repository", "lib.txt")));
		}

		[Fact]
		public void GetServerState_ListsTheConnectedUser()
		{
			FullServerStateInfo info = (FullServerStateInfo)Execute(new GetServerStateJob());
			Assert.Contains(info.ConnectedUsers, u => u.AccountId == 9001);
			Assert.NotEmpty(info.ServerVersion);
		}
	}
}
