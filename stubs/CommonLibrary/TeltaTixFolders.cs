// Stand-in for the maker's CommonLibrary folder helper (not in the first commit): the studio's
// data folder under the user's local application data, and its update folder.
using System;
using System.IO;

namespace CommonLibrary
{
	public enum PSFolders
	{
		PSFolder,
		Update
	}

	public static class TeltaTixFolders
	{
		public static string GetPSFolder(PSFolders folder)
		{
			string ps = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TeltaTix\\ProtectionStudio");
			return folder == PSFolders.PSFolder ? ps : ps + "\\" + folder;
		}
	}
}
