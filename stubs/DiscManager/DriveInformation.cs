// Stand-in for the studio's optical-drive manager (a device these machines lack): a drive is a
// disc image file (2048-byte sectors), named by its path.
namespace ProtectionStudio.Services.DiscManager
{
	public class DriveInformation
	{
		public readonly string ImagePath;

		public DriveInformation(string imagePath)
		{
			ImagePath = imagePath;
		}
	}
}
