/*
 * Maps a Windows language identifier held in an int to Language and Sublanguage enum values
 * through a static two-level Hashtable. The low 10 bits of the id select a primary-language entry
 * and the bits above them select a sublanguage inside that entry, so 0x0409 splits into primary 9
 * and sublanguage 1. The table is filled once in the static constructor and only read afterwards.
 * Callers test an id with Contain before asking for its primary language or sublanguage, since
 * both lookups need the primary entry to be present.
 */
using System.Collections;
using System.Windows.Forms;

namespace ProtectionStudio.MessageEditor.Legacy
{
    public class WinntMUI
    {
        /// <summary>
        /// Keys are primary-language numbers (an id masked to its low 10 bits) stored as boxed
        /// ints; each LanguageHT value carries its own sublanguage table keyed by the id shifted
        /// right by 10. Only the static constructor writes it.
        /// </summary>
        private static Hashtable Langs;

        /// <summary>
        /// Ignores the sublanguage bits, so 0x0409 and 0x0C09 both test key 9 and return true.
        /// </summary>
        public static bool Contain(int id)
        {
            return Langs.ContainsKey(id & 0x3ff);
        }

        /// <summary>
        /// The id must pass Contain first: an unknown key makes the Hashtable return null, and
        /// reading primary from that throws.
        /// </summary>
        public static Language GetPrimary(int id)
        {
            return ((LanguageHT) Langs[id & 0x3ff]).primary;
        }

        /// <summary>
        /// Finds the primary entry the same way as GetPrimary, so Contain must hold first, then
        /// uses the bits above the low 10 as the sublanguage key. Example: 0x0809 gives entry 9
        /// (English) and key 0x809 &gt;&gt; 10 = 2, SUBLANG_ENGLISH_UK.
        /// </summary>
        public static Sublanguage GetSublanguage(int id)
        {
            LanguageHT ht = (LanguageHT) Langs[id & 0x3ff];
            if (ht.sublanguage.ContainsKey(id >> 10))
            {
                return (Sublanguage) ht.sublanguage[id >> 10];
            }
            // Unlisted keys fall back here, as does every id whose primary entry has no
            // sublanguage lines, such as Japanese 0x0411 with key 1.
            return Sublanguage.SUBLANG_NEUTRAL;
        }

        /// <summary>
        /// Runs once before the first use of any static member, so Contain and both getters see the
        /// full table. Keys must stay int literals: a boxed long or short with the same value would
        /// not match the int keys the lookups pass.
        /// </summary>
        static WinntMUI()
        {
            Langs = new Hashtable();
            Langs[0x36] = new LanguageHT(Language.LANG_AFRIKAANS);
            Langs[0x1c] = new LanguageHT(Language.LANG_ALBANIAN);
            // Entries with regional variants get a new LanguageHT and then fill its sublanguage
            // table. Example: 0x1401 is 5121; 5121 & 0x3ff = 1 (Arabic) and 5121 >> 10 = 5, so it
            // resolves to SUBLANG_ARABIC_ALGERIA. Arabic covers keys 1 through 16.
            Langs[1] = new LanguageHT(Language.LANG_ARABIC);
            ((LanguageHT) Langs[1]).sublanguage[5] = Sublanguage.SUBLANG_ARABIC_ALGERIA;
            ((LanguageHT) Langs[1]).sublanguage[15] = Sublanguage.SUBLANG_ARABIC_BAHRAIN;
            ((LanguageHT) Langs[1]).sublanguage[3] = Sublanguage.SUBLANG_ARABIC_EGYPT;
            ((LanguageHT) Langs[1]).sublanguage[2] = Sublanguage.SUBLANG_ARABIC_IRAQ;
            ((LanguageHT) Langs[1]).sublanguage[11] = Sublanguage.SUBLANG_ARABIC_JORDAN;
            ((LanguageHT) Langs[1]).sublanguage[13] = Sublanguage.SUBLANG_ARABIC_KUWAIT;
            ((LanguageHT) Langs[1]).sublanguage[12] = Sublanguage.SUBLANG_ARABIC_LEBANON;
            ((LanguageHT) Langs[1]).sublanguage[4] = Sublanguage.SUBLANG_ARABIC_LIBYA;
            ((LanguageHT) Langs[1]).sublanguage[6] = Sublanguage.SUBLANG_ARABIC_MOROCCO;
            ((LanguageHT) Langs[1]).sublanguage[8] = Sublanguage.SUBLANG_ARABIC_OMAN;
            ((LanguageHT) Langs[1]).sublanguage[0x10] = Sublanguage.SUBLANG_ARABIC_QATAR;
            ((LanguageHT) Langs[1]).sublanguage[1] = Sublanguage.SUBLANG_ARABIC_SAUDI_ARABIA;
            ((LanguageHT) Langs[1]).sublanguage[10] = Sublanguage.SUBLANG_ARABIC_SYRIA;
            ((LanguageHT) Langs[1]).sublanguage[7] = Sublanguage.SUBLANG_ARABIC_TUNISIA;
            ((LanguageHT) Langs[1]).sublanguage[14] = Sublanguage.SUBLANG_ARABIC_UAE;
            ((LanguageHT) Langs[1]).sublanguage[9] = Sublanguage.SUBLANG_ARABIC_YEMEN;
            Langs[0x2b] = new LanguageHT(Language.LANG_ARMENIAN);
            Langs[0x4d] = new LanguageHT(Language.LANG_ASSAMESE);
            // Key 1 is Latin and key 2 Cyrillic: 0x042C resolves to SUBLANG_AZERI_LATIN and 0x082C
            // to SUBLANG_AZERI_CYRILLIC.
            Langs[0x2c] = new LanguageHT(Language.LANG_AZERI);
            ((LanguageHT) Langs[0x2c]).sublanguage[2] = Sublanguage.SUBLANG_AZERI_CYRILLIC;
            ((LanguageHT) Langs[0x2c]).sublanguage[1] = Sublanguage.SUBLANG_AZERI_LATIN;
            Langs[0x2d] = new LanguageHT(Language.LANG_BASQUE);
            Langs[0x23] = new LanguageHT(Language.LANG_BELARUSIAN);
            Langs[0x45] = new LanguageHT(Language.LANG_BENGALI);
            Langs[2] = new LanguageHT(Language.LANG_BULGARIAN);
            Langs[3] = new LanguageHT(Language.LANG_CATALAN);
            // 0x0404 gives key 1, Traditional, and 0x0804 key 2, Simplified; the order of the
            // lines below does not follow the key order.
            Langs[4] = new LanguageHT(Language.LANG_CHINESE);
            ((LanguageHT) Langs[4]).sublanguage[3] = Sublanguage.SUBLANG_CHINESE_HONGKONG;
            ((LanguageHT) Langs[4]).sublanguage[5] = Sublanguage.SUBLANG_CHINESE_MACAU;
            ((LanguageHT) Langs[4]).sublanguage[2] = Sublanguage.SUBLANG_CHINESE_SIMPLIFIED;
            ((LanguageHT) Langs[4]).sublanguage[4] = Sublanguage.SUBLANG_CHINESE_SINGAPORE;
            ((LanguageHT) Langs[4]).sublanguage[1] = Sublanguage.SUBLANG_CHINESE_TRADITIONAL;
            Langs[0x1a] = new LanguageHT(Language.LANG_CROATIAN);
            Langs[5] = new LanguageHT(Language.LANG_CZECH);
            Langs[6] = new LanguageHT(Language.LANG_DANISH);
            Langs[0x65] = new LanguageHT(Language.LANG_DIVEHI);
            // 0x0413 gives key 1, SUBLANG_DUTCH, and 0x0813 key 2, SUBLANG_DUTCH_BELGIAN.
            Langs[0x13] = new LanguageHT(Language.LANG_DUTCH);
            ((LanguageHT) Langs[0x13]).sublanguage[1] = Sublanguage.SUBLANG_DUTCH;
            ((LanguageHT) Langs[0x13]).sublanguage[2] = Sublanguage.SUBLANG_DUTCH_BELGIAN;
            // English keys run 1 through 13; 0x0409 gives key 1, SUBLANG_ENGLISH_US, and 0x0C09
            // gives key 3, SUBLANG_ENGLISH_AUS.
            Langs[9] = new LanguageHT(Language.LANG_ENGLISH);
            ((LanguageHT) Langs[9]).sublanguage[3] = Sublanguage.SUBLANG_ENGLISH_AUS;
            ((LanguageHT) Langs[9]).sublanguage[10] = Sublanguage.SUBLANG_ENGLISH_BELIZE;
            ((LanguageHT) Langs[9]).sublanguage[4] = Sublanguage.SUBLANG_ENGLISH_CAN;
            ((LanguageHT) Langs[9]).sublanguage[9] = Sublanguage.SUBLANG_ENGLISH_CARIBBEAN;
            ((LanguageHT) Langs[9]).sublanguage[6] = Sublanguage.SUBLANG_ENGLISH_EIRE;
            ((LanguageHT) Langs[9]).sublanguage[8] = Sublanguage.SUBLANG_ENGLISH_JAMAICA;
            ((LanguageHT) Langs[9]).sublanguage[5] = Sublanguage.SUBLANG_ENGLISH_NZ;
            ((LanguageHT) Langs[9]).sublanguage[13] = Sublanguage.SUBLANG_ENGLISH_PHILIPPINES;
            ((LanguageHT) Langs[9]).sublanguage[7] = Sublanguage.SUBLANG_ENGLISH_SOUTH_AFRICA;
            ((LanguageHT) Langs[9]).sublanguage[11] = Sublanguage.SUBLANG_ENGLISH_TRINIDAD;
            ((LanguageHT) Langs[9]).sublanguage[2] = Sublanguage.SUBLANG_ENGLISH_UK;
            ((LanguageHT) Langs[9]).sublanguage[1] = Sublanguage.SUBLANG_ENGLISH_US;
            ((LanguageHT) Langs[9]).sublanguage[12] = Sublanguage.SUBLANG_ENGLISH_ZIMBABWE;
            Langs[0x25] = new LanguageHT(Language.LANG_ESTONIAN);
            Langs[0x38] = new LanguageHT(Language.LANG_FAEROESE);
            Langs[0x29] = new LanguageHT(Language.LANG_FARSI);
            Langs[11] = new LanguageHT(Language.LANG_FINNISH);
            Langs[12] = new LanguageHT(Language.LANG_FRENCH);
            ((LanguageHT) Langs[12]).sublanguage[1] = Sublanguage.SUBLANG_FRENCH;
            ((LanguageHT) Langs[12]).sublanguage[2] = Sublanguage.SUBLANG_FRENCH_BELGIAN;
            ((LanguageHT) Langs[12]).sublanguage[3] = Sublanguage.SUBLANG_FRENCH_CANADIAN;
            ((LanguageHT) Langs[12]).sublanguage[5] = Sublanguage.SUBLANG_FRENCH_LUXEMBOURG;
            ((LanguageHT) Langs[12]).sublanguage[6] = Sublanguage.SUBLANG_FRENCH_MONACO;
            ((LanguageHT) Langs[12]).sublanguage[4] = Sublanguage.SUBLANG_FRENCH_SWISS;
            Langs[0x56] = new LanguageHT(Language.LANG_GALICIAN);
            Langs[0x37] = new LanguageHT(Language.LANG_GEORGIAN);
            Langs[7] = new LanguageHT(Language.LANG_GERMAN);
            ((LanguageHT) Langs[7]).sublanguage[1] = Sublanguage.SUBLANG_GERMAN;
            ((LanguageHT) Langs[7]).sublanguage[3] = Sublanguage.SUBLANG_GERMAN_AUSTRIAN;
            ((LanguageHT) Langs[7]).sublanguage[5] = Sublanguage.SUBLANG_GERMAN_LIECHTENSTEIN;
            ((LanguageHT) Langs[7]).sublanguage[4] = Sublanguage.SUBLANG_GERMAN_LUXEMBOURG;
            ((LanguageHT) Langs[7]).sublanguage[2] = Sublanguage.SUBLANG_GERMAN_SWISS;
            Langs[8] = new LanguageHT(Language.LANG_GREEK);
            Langs[0x47] = new LanguageHT(Language.LANG_GUJARATI);
            Langs[13] = new LanguageHT(Language.LANG_HEBREW);
            Langs[0x39] = new LanguageHT(Language.LANG_HINDI);
            Langs[14] = new LanguageHT(Language.LANG_HUNGARIAN);
            Langs[15] = new LanguageHT(Language.LANG_ICELANDIC);
            Langs[0x21] = new LanguageHT(Language.LANG_INDONESIAN);
            // 0x7f is the highest primary key in the table; id 0x007F has no sublanguage lines and
            // yields SUBLANG_NEUTRAL.
            Langs[0x7f] = new LanguageHT(Language.LANG_INVARIANT);
            Langs[0x10] = new LanguageHT(Language.LANG_ITALIAN);
            ((LanguageHT) Langs[0x10]).sublanguage[1] = Sublanguage.SUBLANG_ITALIAN;
            ((LanguageHT) Langs[0x10]).sublanguage[2] = Sublanguage.SUBLANG_ITALIAN_SWISS;
            Langs[0x11] = new LanguageHT(Language.LANG_JAPANESE);
            Langs[0x4b] = new LanguageHT(Language.LANG_KANNADA);
            Langs[0x60] = new LanguageHT(Language.LANG_KASHMIRI);
            Langs[0x3f] = new LanguageHT(Language.LANG_KAZAK);
            Langs[0x57] = new LanguageHT(Language.LANG_KONKANI);
            // Only key 1 is listed, so 0x0412 gives SUBLANG_KOREAN and any other sublanguage bits
            // give SUBLANG_NEUTRAL.
            Langs[0x12] = new LanguageHT(Language.LANG_KOREAN);
            ((LanguageHT) Langs[0x12]).sublanguage[1] = Sublanguage.SUBLANG_KOREAN;
            Langs[0x40] = new LanguageHT(Language.LANG_KYRGYZ);
            Langs[0x26] = new LanguageHT(Language.LANG_LATVIAN);
            Langs[0x27] = new LanguageHT(Language.LANG_LITHUANIAN);
            ((LanguageHT) Langs[0x27]).sublanguage[1] = Sublanguage.SUBLANG_LITHUANIAN;
            Langs[0x2f] = new LanguageHT(Language.LANG_MACEDONIAN);
            Langs[0x3e] = new LanguageHT(Language.LANG_MALAY);
            ((LanguageHT) Langs[0x3e]).sublanguage[2] = Sublanguage.SUBLANG_MALAY_BRUNEI_DARUSSALAM;
            ((LanguageHT) Langs[0x3e]).sublanguage[1] = Sublanguage.SUBLANG_MALAY_MALAYSIA;
            Langs[0x4c] = new LanguageHT(Language.LANG_MALAYALAM);
            Langs[0x58] = new LanguageHT(Language.LANG_MANIPURI);
            Langs[0x4e] = new LanguageHT(Language.LANG_MARATHI);
            Langs[0x50] = new LanguageHT(Language.LANG_MONGOLIAN);
            Langs[0x61] = new LanguageHT(Language.LANG_NEPALI);
            // Key 0 makes id 0 valid: Contain(0) is true, GetPrimary(0) returns LANG_NEUTRAL and
            // GetSublanguage(0) returns SUBLANG_NEUTRAL because no sublanguage line follows.
            Langs[0] = new LanguageHT(Language.LANG_NEUTRAL);
            // Decimal 20 is 0x14: 0x0414 gives key 1, Bokmal, and 0x0814 key 2, Nynorsk.
            Langs[20] = new LanguageHT(Language.LANG_NORWEGIAN);
            ((LanguageHT) Langs[20]).sublanguage[1] = Sublanguage.SUBLANG_NORWEGIAN_BOKMAL;
            ((LanguageHT) Langs[20]).sublanguage[2] = Sublanguage.SUBLANG_NORWEGIAN_NYNORSK;
            Langs[0x48] = new LanguageHT(Language.LANG_ORIYA);
            Langs[0x15] = new LanguageHT(Language.LANG_POLISH);
            // Key 1 is Brazilian and key 2 plain Portuguese, so 0x0416 resolves to
            // SUBLANG_PORTUGUESE_BRAZILIAN and 0x0816 to SUBLANG_PORTUGUESE.
            Langs[0x16] = new LanguageHT(Language.LANG_PORTUGUESE);
            ((LanguageHT) Langs[0x16]).sublanguage[2] = Sublanguage.SUBLANG_PORTUGUESE;
            ((LanguageHT) Langs[0x16]).sublanguage[1] = Sublanguage.SUBLANG_PORTUGUESE_BRAZILIAN;
            // Decimal 70 equals 0x46, so id 0x0446 finds Punjabi; keys 90 (0x5A) and 30 (0x1E)
            // below are written the same way.
            Langs[70] = new LanguageHT(Language.LANG_PUNJABI);
            Langs[0x18] = new LanguageHT(Language.LANG_ROMANIAN);
            Langs[0x19] = new LanguageHT(Language.LANG_RUSSIAN);
            Langs[0x4f] = new LanguageHT(Language.LANG_SANSKRIT);
            Langs[0x1a] = new LanguageHT(Language.LANG_SERBIAN);
            ((LanguageHT) Langs[0x1a]).sublanguage[3] = Sublanguage.SUBLANG_SERBIAN_CYRILLIC;
            ((LanguageHT) Langs[0x1a]).sublanguage[2] = Sublanguage.SUBLANG_SERBIAN_LATIN;
            Langs[0x59] = new LanguageHT(Language.LANG_SINDHI);
            Langs[0x1b] = new LanguageHT(Language.LANG_SLOVAK);
            Langs[0x24] = new LanguageHT(Language.LANG_SLOVENIAN);
            // Spanish has the widest range, keys 1 through 20. Example: 0x500A is 20490; 20490 &
            // 0x3ff = 10 (Spanish) and 20490 >> 10 = 20, SUBLANG_SPANISH_PUERTO_RICO. 0x040A gives
            // key 1, SUBLANG_SPANISH, and 0x0C0A key 3, SUBLANG_SPANISH_MODERN.
            Langs[10] = new LanguageHT(Language.LANG_SPANISH);
            ((LanguageHT) Langs[10]).sublanguage[1] = Sublanguage.SUBLANG_SPANISH;
            ((LanguageHT) Langs[10]).sublanguage[11] = Sublanguage.SUBLANG_SPANISH_ARGENTINA;
            ((LanguageHT) Langs[10]).sublanguage[0x10] = Sublanguage.SUBLANG_SPANISH_BOLIVIA;
            ((LanguageHT) Langs[10]).sublanguage[13] = Sublanguage.SUBLANG_SPANISH_CHILE;
            ((LanguageHT) Langs[10]).sublanguage[9] = Sublanguage.SUBLANG_SPANISH_COLOMBIA;
            ((LanguageHT) Langs[10]).sublanguage[5] = Sublanguage.SUBLANG_SPANISH_COSTA_RICA;
            ((LanguageHT) Langs[10]).sublanguage[7] = Sublanguage.SUBLANG_SPANISH_DOMINICAN_REPUBLIC;
            ((LanguageHT) Langs[10]).sublanguage[12] = Sublanguage.SUBLANG_SPANISH_ECUADOR;
            ((LanguageHT) Langs[10]).sublanguage[0x11] = Sublanguage.SUBLANG_SPANISH_EL_SALVADOR;
            ((LanguageHT) Langs[10]).sublanguage[4] = Sublanguage.SUBLANG_SPANISH_GUATEMALA;
            ((LanguageHT) Langs[10]).sublanguage[0x12] = Sublanguage.SUBLANG_SPANISH_HONDURAS;
            ((LanguageHT) Langs[10]).sublanguage[2] = Sublanguage.SUBLANG_SPANISH_MEXICAN;
            ((LanguageHT) Langs[10]).sublanguage[3] = Sublanguage.SUBLANG_SPANISH_MODERN;
            ((LanguageHT) Langs[10]).sublanguage[0x13] = Sublanguage.SUBLANG_SPANISH_NICARAGUA;
            ((LanguageHT) Langs[10]).sublanguage[6] = Sublanguage.SUBLANG_SPANISH_PANAMA;
            ((LanguageHT) Langs[10]).sublanguage[15] = Sublanguage.SUBLANG_SPANISH_PARAGUAY;
            ((LanguageHT) Langs[10]).sublanguage[10] = Sublanguage.SUBLANG_SPANISH_PERU;
            ((LanguageHT) Langs[10]).sublanguage[20] = Sublanguage.SUBLANG_SPANISH_PUERTO_RICO;
            ((LanguageHT) Langs[10]).sublanguage[14] = Sublanguage.SUBLANG_SPANISH_URUGUAY;
            ((LanguageHT) Langs[10]).sublanguage[8] = Sublanguage.SUBLANG_SPANISH_VENEZUELA;
            Langs[0x41] = new LanguageHT(Language.LANG_SWAHILI);
            Langs[0x1d] = new LanguageHT(Language.LANG_SWEDISH);
            ((LanguageHT) Langs[0x1d]).sublanguage[1] = Sublanguage.SUBLANG_SWEDISH;
            ((LanguageHT) Langs[0x1d]).sublanguage[2] = Sublanguage.SUBLANG_SWEDISH_FINLAND;
            Langs[90] = new LanguageHT(Language.LANG_SYRIAC);
            Langs[0x49] = new LanguageHT(Language.LANG_TAMIL);
            Langs[0x44] = new LanguageHT(Language.LANG_TATAR);
            Langs[0x4a] = new LanguageHT(Language.LANG_TELUGU);
            Langs[30] = new LanguageHT(Language.LANG_THAI);
            Langs[0x1f] = new LanguageHT(Language.LANG_TURKISH);
            Langs[0x22] = new LanguageHT(Language.LANG_UKRAINIAN);
            Langs[0x20] = new LanguageHT(Language.LANG_URDU);
            ((LanguageHT) Langs[0x20]).sublanguage[2] = Sublanguage.SUBLANG_URDU_INDIA;
            ((LanguageHT) Langs[0x20]).sublanguage[1] = Sublanguage.SUBLANG_URDU_PAKISTAN;
            Langs[0x43] = new LanguageHT(Language.LANG_UZBEK);
            ((LanguageHT) Langs[0x43]).sublanguage[2] = Sublanguage.SUBLANG_UZBEK_CYRILLIC;
            ((LanguageHT) Langs[0x43]).sublanguage[1] = Sublanguage.SUBLANG_UZBEK_LATIN;
            Langs[0x2a] = new LanguageHT(Language.LANG_VIETNAMESE);
        }
    }
}
