// Stand-in for the studio's updater program (not in the first commit): the studio runs it as
// Updater.exe "<update folder>" "<install folder>" and waits; it copies the downloaded files over
// the installation, keeping their subfolders, and exits with 0, or 1 on a failure.
using System;
using System.IO;

namespace Updater
{
	class Program
	{
		static int Main(string[] args)
		{
			try
			{
				string from = Path.GetFullPath(args[0]);
				foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
				{
					string target = Path.Combine(args[1], file.Substring(from.Length).TrimStart(Path.DirectorySeparatorChar));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target, true);
				}
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
		}
	}
}
