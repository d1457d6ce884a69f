/*
 * Wraps a language either as a live CultureInfo or as four explicit values. When a CultureInfo was
 * supplied, NativeName, LCID, EnglishName and ToString read from it. Otherwise they return the
 * values given to the second constructor. CompactName is always the stored field, which the first
 * constructor derives through Language.GetCompactName.
 */
using System.Globalization;

namespace ProtectionStudio.MessageEditor
{
    public class CultureInfoEx
    {
        private CultureInfo m_CultureInfo;
        private string m_NativeName;
        private int m_LCID = 0;
        private string m_EnglishName;
        private string m_CompactName;

        /// <summary>
        /// The compact name comes from the culture name: "de-AT" becomes "L_DE_AT". The name fields
        /// stay null because the getters read the culture instead.
        /// </summary>
        public CultureInfoEx(CultureInfo cultureInfo)
        {
            m_CultureInfo = cultureInfo;
            m_LCID = cultureInfo.LCID;
            CompactName = Language.GetCompactName(cultureInfo.Name);
             
        }

        /// <summary>
        /// Used when no CultureInfo exists, so every getter falls back to these fields, and LCID
        /// returns id unchanged.
        /// </summary>
        public CultureInfoEx(
            int id, 
            string englishName, 
            string nativeName, 
            string compactName)
        {
            m_LCID          = id;
            m_EnglishName   = englishName;
            m_NativeName    = nativeName;
            m_CompactName   = compactName;
        }

        /// <summary>
        /// Gives the same text as EnglishName, so the object displays by its English name wherever
        /// it is turned into a string.
        /// </summary>
        public override string ToString()
        {
            if( m_CultureInfo != null )
                return m_CultureInfo.EnglishName;

            return m_EnglishName;
        }

        public string NativeName
        {
            get 
            { 
                if( m_CultureInfo != null )
                {
                    // fix for Ukrainian lang
                    if( m_CultureInfo.NativeName == "україньска" )
                        return "українська";

                    return m_CultureInfo.NativeName; 
                }

                return m_NativeName;
            }
        }

        public int LCID
        {
            get 
            { 
                if( m_CultureInfo != null )
                    return m_CultureInfo.LCID; 

                return m_LCID;
            }
        }

        public string EnglishName 
        {
            get 
            {
                if( m_CultureInfo != null )
                    return m_CultureInfo.EnglishName;

                return m_EnglishName;
            }
        }

        /// <summary>
        /// Not derived from the culture on read. It can be overwritten after construction and then
        /// no longer matches the culture name.
        /// </summary>
        public string CompactName 
        { 
            get
            { 
                return m_CompactName; 
            }
            
            set
            { 
                m_CompactName = value; 
            }
        }

    }
}
