/*
 * Tests PrepareIsoImagePage by signing in to the fixture's port and building a page with source,
 * target, size, label and disc key. The page is run through MainFrame.RunProcess, and the tests
 * read the form's lvErrors list for the result. Each test instance gets its own temporary
 * directory and form, and Dispose releases both. The tests cover a signed copy made with the
 * workspace key, the protector error for a non-ISO source with no target left behind, a
 * ServiceException when no server listens, and a stop when the disc key is empty.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ProtectionStudio.Services.DiscPreparationServices;
using ProtectionStudio.Tests.Client;
using ProtectionStudio.Tests.StudioPages;
using Xunit;

namespace ProtectionStudio.Tests.StudioDisc
{
	/// <summary>
	/// The Prepare ISO image page run by the main window against the remote-server stand-in.
	/// </summary>
	public class PrepareIsoImagePageTests : IClassFixture<ServerFixture>, IDisposable
	{
		private readonly ServerFixture m_Fixture;
		/// <summary>
		/// A GUID in the name gives every test instance its own directory.
		/// </summary>
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "PrepareIso" + Guid.NewGuid().ToString("N"));
		private readonly MainFrame m_Form = new MainFrame();

		public PrepareIsoImagePageTests(ServerFixture fixture)
		{
			m_Fixture = fixture;
			StudioPagesFixture.SignIn(fixture.Port);
			Directory.CreateDirectory(m_Dir);
		}

		public void Dispose()
		{
			m_Form.Dispose();
			Directory.Delete(m_Dir, true);
		}

		private PrepareIsoImagePage Page(string source, string key)
		{
			PrepareIsoImagePage page = new PrepareIsoImagePage();
			// The page is initialized for a Developer workspace.
			page.Initialize(StudioPagesFixture.Workspace((int)RoleId.Developer), false);
			page.Controls["eSource"].Text = source;
			page.Controls["eTarget"].Text = Path.Combine(m_Dir, "target.iso");
			// With size "1", a successful run is expected to produce a target of exactly 1024 *
			// 1024 bytes.
			page.Controls["eSize"].Text = "1";
			page.Controls["eLabel"].Text = "GAME_01";
			page.DiscKey = key;
			return page;
		}

		private ListView Errors
		{
			get { return StudioPagesFixture.Get<ListView>(m_Form, "lvErrors"); }
		}

		[Fact]
		public void Run_SignsACopyWithTheWorkspaceKey_AndLeavesTheSource()
		{
			string source = StudioDiscTests.Image(m_Dir, "source.iso", 18, true), target = Path.Combine(m_Dir, "target.iso");
			// The source bytes are kept so that the test can show the source file was not changed.
			byte[] before = File.ReadAllBytes(source);
			m_Form.RunProcess(Page(source, "DISC_KEY_3"), ServiceType.PrepareISOImage);

			Assert.Empty(Errors.Items);
			// The key the signature is verified with is the project key file under Workdir/9002 in
			// the fixture's files.
			byte[] key = File.ReadAllBytes(Path.Combine(m_Fixture.Files, "Workdir", "9002", "ProjectKey.bin"));
			Assert.True(ImageProtector.CreateProtector(2).VerifySignOfImage(target, key));
			Assert.Equal(1024 * 1024, new FileInfo(target).Length);
			// The disc key must appear as ASCII text somewhere in the target.
			Assert.Contains("DISC_KEY_3", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(target)));
			Assert.Equal(before, File.ReadAllBytes(source));
		}

		[Fact]
		public void Run_ListsTheProtectorErrorOfANonIsoSource_AndRemovesTheTarget()
		{
			m_Form.RunProcess(Page(StudioDiscTests.Image(m_Dir, "plain.bin", 18, false), "DISC_KEY_3"), ServiceType.PrepareISOImage);

			// The error text is in the second column of the first error row.
			Assert.Equal(new ImageProtector.ImageVolumeDescriptorNotFoundException().Message, Errors.Items[0].SubItems[1].Text);
			Assert.False(File.Exists(Path.Combine(m_Dir, "target.iso")));
		}

		[Fact]
		public void Run_WithNoServerListening_EndsInAServiceException()
		{
			// Signing in again to a free port leaves no server to answer. ExecuteProcess is called
			// directly so that the exception reaches the test.
			StudioPagesFixture.SignIn(ServerFixture.FreePort());
			Assert.Throws<ServiceException>(() => Page(StudioDiscTests.Image(m_Dir, "source.iso", 18, true), "DISC_KEY_3").ExecuteProcess());
		}

		[Fact]
		public void Run_StopsWhenTheCheckFindsAnError()
		{
			// An empty disc key must stop the run at the check, with no target written.
			m_Form.RunProcess(Page(StudioDiscTests.Image(m_Dir, "source.iso", 18, true), string.Empty), ServiceType.PrepareISOImage);

			Assert.Equal(ResManager.GetString("KeylessError"), Errors.Items[0].SubItems[1].Text);
			Assert.False(File.Exists(Path.Combine(m_Dir, "target.iso")));
		}
	}
}
