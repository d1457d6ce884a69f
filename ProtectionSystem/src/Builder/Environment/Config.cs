/*
 * Gives process-wide read access to a flat map of config values keyed by full path strings,
 * installed through Initialize. The static Get and Valid forward to the current instance, so
 * Initialize must run before them, and after Uninitialize they have no instance to use until
 * Initialize is called again.
 */
using System;
using System.Collections.Generic;

namespace ProtectionSystem.Builder.Environment
{
    public class Config
    {
        private Dictionary<string, object> m_configValues;
        ///<summary>
        ///Singleton instance, must be set manually by user, using the Initialize function
        ///</summary>
        private static Config m_instance;
        private Config(Dictionary<string, object> configValues)
        {
            // The dictionary is kept by reference, so later changes the caller makes to it are
            // visible through Get.
            m_configValues = configValues;            
        }
        public static void Initialize(Dictionary<string, object> configValues)
        {
            m_instance = new Config(configValues);
        }
        public static void Uninitialize()
        {
            m_instance = null;
        }
        public object GetConfigValue(string fullPath)
        {
            // Null comes back both for an absent path and for a null dictionary, so a caller
            // cannot tell a stored null from a missing key.
            object result = null;

            if (m_configValues != null && m_configValues.ContainsKey(fullPath))
                result = m_configValues[fullPath];

            return result;
        }
        public bool ContainsValue(string fullPath)
        {
            return m_configValues.ContainsKey(fullPath);
        }
        public static object Get(string fullPath)
        {
            return m_instance.GetConfigValue(fullPath);
        }
        public static bool Valid(string fullPath)
        {
            return m_instance.ContainsValue(fullPath);
        }
    }
}
