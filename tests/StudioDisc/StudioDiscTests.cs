/*
 * Builds minimal ISO 9660 images in a temporary directory for each test instance and drives
 * ImageProtector through copy, key write, expansion and signing, then checks that it refuses
 * malformed images. It also checks the disc label rules. The last test checks that each status
 * page shows only the InformationManager messages and progress of its own id. The static Image
 * overload is shared with the server-backed test classes, which pass their fixture's file
 * directory instead.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CommonLibrary;
using ProtectionStudio.Services.DiscPreparationServices;
using ProtectionStudio.Services.ToolkitServices;
using Xunit;

namespace ProtectionStudio.Tests.StudioDisc
{
	/// <summary>
	/// The studio's disc services: image protection, the key read back through the drive stand-in,
	/// the disc label check and the status pages.
	/// </summary>
	public class StudioDiscTests : IDisposable
	{
		/// <summary>
		/// A new GUID for each test instance keeps runs apart, and Dispose deletes the whole
		/// directory.
		/// </summary>
		private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "StudioDisc" + Guid.NewGuid().ToString("N"));

		public StudioDiscTests()
		{
			Directory.CreateDirectory(m_Dir);
		}

		public void Dispose()
		{
			Directory.Delete(m_Dir, true);
		}

		/// <summary>
		/// A small ISO 9660 image: 16 system sectors, the primary descriptor and the terminator.
		/// </summary>
		private string Image(string name, int sectors, bool descriptors)
		{
			return Image(m_Dir, name, sectors, descriptors);
		}

		/// <summary>
		/// Sectors are 2048 bytes. With descriptors, the primary volume descriptor (type 1) goes at
		/// sector 16 and the terminator (type 255) at sector 17, each tagged CD001 with version 1.
		/// So 18 sectors fill the image exactly, and callers pass at least 18 when descriptors is
		/// true.
		/// </summary>
		internal static string Image(string dir, string name, int sectors, bool descriptors)
		{
			byte[] image = new byte[sectors * 2048];
			if (descriptors)
			{
				foreach (int type in new int[] { 1, 255 })
				{
					int at = (type == 1 ? 16 : 17) * 2048;
					image[at] = (byte)type;
					Encoding.ASCII.GetBytes("CD001").CopyTo(image, at + 1);
					image[at + 6] = 1;
				}
			}
			string path = Path.Combine(dir, name);
			File.WriteAllBytes(path, image);
			return path;
		}

		[Fact]
		public void ProtectsImageWithKeyAndSignature()
		{
			string src = Image("src.iso", 18, true), dst = Path.Combine(m_Dir, "dst.iso");
			byte[] projectKey = Encoding.ASCII.GetBytes("project");
			ImageProtector ip = ImageProtector.CreateProtector(2);
			ip.CopyImage(src, dst);
			ip.WriteDiscKeyToImage(dst, "DISC_KEY_1");
			// The image grows from 18 to 40 sectors, and the predicted size must equal the file
			// length checked after expansion and signing.
			Assert.Equal(40UL * 2048, ip.PredictFinalImageSize(dst, 40 * 2048, true));
			ip.ExpandImage(dst, 40 * 2048, true);
			ip.SignImage(dst, projectKey);

			Assert.Equal(40L * 2048, new FileInfo(dst).Length);
			Assert.Equal(2U, ImageProtector.RecognizeImageSignVersion(dst));
			Assert.True(ip.VerifySignOfImage(dst, projectKey));
			Assert.False(ip.VerifySignOfImage(dst, Encoding.ASCII.GetBytes("other")));
			Assert.False(ImageProtector.IsImageSignedByAnyVersion(src));
			Assert.Throws<ImageProtector.ImageAlreadyProtectedException>(() => ip.ExpandImage(dst, 0, true));

			// A changed sector breaks the signature.
			using (FileStream fs = new FileStream(dst, FileMode.Open))
			{
				// Sector 20 lies in the region the expansion added, sectors 18 to 39, so this
				// shows the signature covers that region too.
				fs.Position = 20 * 2048;
				fs.WriteByte(0x55);
			}
			Assert.False(ip.VerifySignOfImage(dst, projectKey));
		}

		[Fact]
		public void RefusesBadImages()
		{
			ImageProtector ip = ImageProtector.CreateProtector(0);
			Assert.Throws<ImageProtector.ImageEmptyException>(() => ip.ExpandImage(Image("empty.iso", 0, false), 0, true));
			// 3000 bytes is one 2048-byte sector plus 952 bytes, which is not a whole number of
			// sectors.
			File.WriteAllBytes(Path.Combine(m_Dir, "odd.iso"), new byte[3000]);
			Assert.Throws<ImageProtector.ImageSizeNotMultipleOfSectorException>(() => ip.ExpandImage(Path.Combine(m_Dir, "odd.iso"), 0, true));
			Assert.Throws<ImageProtector.ImageVolumeDescriptorNotFoundException>(() => ip.ExpandImage(Image("plain.iso", 18, false), 0, true));
			// An image shorter than the 40 sectors its primary descriptor records.
			string cut = Image("cut.iso", 18, true);
			using (FileStream fs = new FileStream(cut, FileMode.Open))
			{
				// Byte 87 of the primary descriptor is the low byte of the big-endian copy of the
				// volume space size. Writing 40 there records 40 sectors while the file holds only
				// 18.
				fs.Position = 16 * 2048 + 87;
				fs.WriteByte(40);
			}
			Assert.Throws<ImageProtector.ImageSizeException>(() => ip.ExpandImage(cut, 0, true));
			Assert.Throws<ImageProtector.DiscKeyEmptyException>(() => ip.WriteDiscKeyToImage(Image("key.iso", 18, true), ""));
			Assert.Throws<ImageProtector.VersionNotSupportedException>(() => ImageProtector.CreateProtector(3));
		}

		[Fact]
		public void ValidatesDiscLabel()
		{
			Assert.True(DiscLabelValidator.CheckDiscLabel("GAME_DISC_01"));
			Assert.False(DiscLabelValidator.CheckDiscLabel("Game disc-1"));
			// The hyphen is dropped, and the remaining 17 characters are cut to the first 15.
			Assert.Equal("ab_cdefghijklmn", DiscLabelValidator.ValidateDiscLabel("a-b_cdefghijklmnop"));
		}

		/// <summary>
		/// The status pages show the messages and progress of their own id only.
		/// </summary>
		[Fact]
		public void StatusPagesShowTheirMessages()
		{
			KeyValidationServiceStatusPage validation = new KeyValidationServiceStatusPage("KeyValidation");
			GenerateTrialRemoverStatusPage remover = new GenerateTrialRemoverStatusPage("TrialRemover");
			InformationManager.AddMessage("Key is valid", "KeyValidation", Log.MessageCategory.Information);
			InformationManager.AddMessage("Remover generated", "TrialRemover", Log.MessageCategory.Information);
			InformationManager.SetPercent("TrialRemover", 40);
			// KeyValidation is set to 90 after TrialRemover is set to 40. The remover's bar still
			// reading 40 shows that percentages are kept per id.
			InformationManager.SetPercent("KeyValidation", 90);

			Assert.Equal("Key is valid\n", ((RichTextBox)validation.Controls[0]).Text);
			Assert.Equal("Remover generated\n", ((RichTextBox)remover.Controls["rtbInformation"]).Text);
			Assert.Equal(40, ((ProgressBar)remover.Controls["pbProcess"]).Value);
		}
	}
}
