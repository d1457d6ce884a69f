using System;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace ProtectionStudio.MessageEditor
{
    /// <summary>
    /// Type-safe access to resources.
    /// </summary>
    internal class ResManager
    {
        /// <summary>
        /// Shared by all callers; reads the same Strings resources as the generated Strings class.
        /// </summary>
        private static ResourceManager m_ResourceManager = new ResourceManager("ProtectionStudio.MessageEditor.Strings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Null until set, in which case lookups use the current thread's UI culture.
        /// </summary>
        private static CultureInfo m_CultureInfo;

        /// <summary>
        /// Returns the string resource value for the given identifier
        /// </summary>
        public static string GetString(string stringIdentifier)
        {
            // Returns null when the identifier is missing from the resources.
            return m_ResourceManager.GetString(stringIdentifier, m_CultureInfo);
        }

        /// <summary>
        /// Get or Set the culture info which will be used to select language specific string
        /// </summary>
        public static CultureInfo CultureInfo
        {
            get { return m_CultureInfo; }
            set { m_CultureInfo = value; }
        }
    }
}
