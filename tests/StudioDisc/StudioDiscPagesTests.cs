using System.Windows.Forms;
using ProtectionStudio.Services.DiscPreparationServices;
using ProtectionStudio.Tests.Client;
using Xunit;
using Fixture = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;

namespace ProtectionStudio.Tests.StudioDisc
{
	/// <summary>
	/// The Extract key and Validate key pages run their processes against the remote-server
	/// stand-in, which reads the disc through the page's drive, an image file.
	/// </summary>
	public class StudioDiscPagesTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture m_Fixture;

		public StudioDiscPagesTests(ServerFixture fixture)
		{
			m_Fixture = fixture;
			Fixture.SignIn(fixture.Port);
		}

		[Fact]
		public void PagesExtractAndValidateKey()
		{
			string path = StudioDiscTests.Image(m_Fixture.Files, "pages.iso", 18, true);
			ImageProtector.CreateProtector(2).WriteDiscKeyToImage(path, "DISC_KEY_3");

			KeyExtractionServicePage extract = new KeyExtractionServicePage();
			Fixture.Get<TextBox>(extract, "eDrive").Text = path;
			extract.ExecuteProcess();
			Assert.Equal("DISC_KEY_3", extract.ExtractedKey);

			KeyValidationServiceStatusPage validate = new KeyValidationServiceStatusPage();
			Fixture.Get<TextBox>(validate, "eDrive").Text = path;
			validate.ExecuteProcess();
			Assert.EndsWith("The disc key is valid.\n", Fixture.Get<RichTextBox>(validate, "rtbInformation").Text);
		}
	}
}
