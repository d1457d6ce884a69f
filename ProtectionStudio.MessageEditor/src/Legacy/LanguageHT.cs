using System.Collections;

namespace ProtectionStudio.MessageEditor.Legacy
{
    /// <summary>
    /// Represent hashtable object tied to specific Language.
    /// </summary>
    public class LanguageHT
    {
        public Language primary;
        public Hashtable sublanguage;

        /// <summary>
        /// Creating LanguageHT object.
        /// </summary>
        public LanguageHT(Language primary)
        {
            this.primary = primary;
            sublanguage = new Hashtable();
            // Key 0 is always seeded with the neutral sublanguage, so every instance starts with
            // at least one entry.
            sublanguage[0] = Sublanguage.SUBLANG_NEUTRAL;
        }
    }
}
