/*
 * Names Windows GDI character-set identifiers on an int base, so each value converts directly to
 * and from an integer.
 */
namespace ProtectionStudio.MessageEditor.Legacy
{
    public enum CharSet : int
    {
        ANSI_CHARSET = 0,
        DEFAULT_CHARSET = 1,
        SYMBOL_CHARSET = 2,
        MAC_CHARSET = 77,
        /// <summary>
        /// Hex and decimal literals are mixed: 0x80 is 128, so the values still rise from 0 to
        /// OEM_CHARSET at 255.
        /// </summary>
        SHIFTJI_CHARSET = 0x80,
        HANGEUL_CHARSET = 129,
        JOHAB_CHARSET = 130,
        GB2312_CHARSET = 0x86,
        CHINESEBIG5_CHARSET = 0x88,
        GREEK_CHARSET = 0xa1,
        TURKISH_CHARSET = 0xa2,
        VIETNAMESE_CHARSET = 0xa3,
        HEBREW_CHARSET = 0xb1,
        ARABIC_CHARSET = 0xb2,
        BALTIC_CHARSET = 0xba,
        RUSSIAN_CHARSET = 0xcc,
        THAI_CHARSET = 0xde,
        EASTEUROPE_CHARSET = 0xee,
        OEM_CHARSET = 0xff,
    }
}
