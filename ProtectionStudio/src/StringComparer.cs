using System.Collections.Generic;

namespace ProtectionStudio
{
	/// <summary>
	/// Sorts texts shown to the user in the order of the current culture.
	/// </summary>
	class StringComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			return string.Compare(x, y, System.StringComparison.CurrentCulture);
		}
	}
}
