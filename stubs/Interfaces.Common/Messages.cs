// Stand-in for the maker's Interfaces.Common library: message ids, workspace types and the
// program mode that the client and the studio read.
namespace Interfaces.Common
{
	public enum Messages
	{
		UnknownDB = 1,
		UnknownService = 2,
		InvalidAccount = 3,
		InvalidUser = 4,
		WorkspaceNotAssigned = 5
	}

	/// <summary>
	/// The workspace kinds of the database (WorkspaceTypes_View); the system jobs run on the root
	/// and the file jobs on projects.
	/// </summary>
	public enum WorkspaceType
	{
		Root = 1,
		Container = 2,
		Project = 3,
		WS_SYSTEM = Root,
		WS_FILESYSTEM = Project
	}

	public static class ProtectionStudioMode
	{
		/// <summary>
		/// True while the studio runs a command-line action without its windows.
		/// </summary>
		public static bool IsCMDMode { get; set; }
	}
}
