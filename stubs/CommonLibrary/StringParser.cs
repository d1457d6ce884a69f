// Stand-in for the maker's CommonLibrary string helper (not in the first commit), with the
// members the schema library (002) calls.
namespace CommonLibrary
{
	public static class StringParser
	{
		/// <summary>The text before the last separator, or all of it when there is none.</summary>
		public static string GetStringWithoutEnd(string text, char separator)
		{
			int pos = text.LastIndexOf(separator);
			return pos == -1 ? text : text.Substring(0, pos);
		}

		/// <summary>The text after the last separator, or all of it when there is none.</summary>
		public static string GetLastSubstring(string text, char separator)
		{
			return text.Substring(text.LastIndexOf(separator) + 1);
		}
	}
}
