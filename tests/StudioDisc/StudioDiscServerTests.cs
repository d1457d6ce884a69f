/*
 * Writes a disc key into a generated ISO image with a version 1 protector, then has
 * KeyExtractionService read it through a DriveInformation built on the image path. An image with
 * no key written yields null.
 */
using System.IO;
using ProtectionStudio.Services.DiscManager;
using ProtectionStudio.Services.DiscPreparationServices;
using ProtectionStudio.Tests.Client;
using Xunit;

namespace ProtectionStudio.Tests.StudioDisc
{
	/// <summary>
	/// Key extraction against the remote-server stand-in: the server reads the disc through the
	/// studio's drive stand-in, an image file.
	/// </summary>
	public class StudioDiscServerTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture m_Fixture;

		public StudioDiscServerTests(ServerFixture fixture)
		{
			m_Fixture = fixture;
			// SignIn sets the static host, login, password and workspace id that the services
			// read. xUnit builds a new instance for each test, so this runs before every test's
			// services are created.
			StudioPages.StudioPagesFixture.SignIn(fixture.Port);
		}

		[Fact]
		public void ExtractsKeyFromDrive()
		{
			string path = StudioDiscTests.Image(m_Fixture.Files, "drive.iso", 18, true);
			ImageProtector.CreateProtector(1).WriteDiscKeyToImage(path, "DISC_KEY_2");
			KeyExtractionService service = new KeyExtractionService(new DriveInformation(path), "KeyExtraction");
			Assert.Equal("DISC_KEY_2", service.ExecuteExtract());
			service.Dispose();

			service = new KeyExtractionService(new DriveInformation(StudioDiscTests.Image(m_Fixture.Files, "blank.iso", 18, true)), "KeyExtraction");
			Assert.Null(service.ExecuteExtract());
			service.Dispose();
		}
	}
}
