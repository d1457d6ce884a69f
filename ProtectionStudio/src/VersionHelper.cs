using System.Reflection;

namespace ProtectionStudio
{
	public static class VersionHelper
	{
		/// <summary>
		/// The studio's assembly version, sent to the server as the client version.
		/// </summary>
		public static string GetVersion()
		{
			return Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
	}
}
