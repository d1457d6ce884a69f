/*
 * Holds the filter strings for file open and save dialogs; each one is a display text and a
 * wildcard pattern separated by a vertical bar.
 */
namespace ProtectionStudio
{
    public static class Filters
    {
        /// <summary>
        /// Both extensions share one entry, separated by a semicolon.
        /// </summary>
        public static string ExecutableFilesFilter
        {
            get { return "Executable files (*.exe; *.dll)|*.exe; *.dll"; }
        }

        public static string ResourceFilesFilter 
        {
            get { return "All files (*.*)|*.*"; }
        }

        public static string ProjectFilesFilter 
        {
            get { return "Protection studio file (*.psf) |*.psf"; }
        }

        public static string ISOFileFilter
        {
            get { return "ISO file (*.iso)|*.iso"; }
        }

    }
}
