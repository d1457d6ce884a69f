/*
 * Answers whether user-entered message fields are acceptable, each check being a static test of
 * the string alone: identifier-like fields are matched character by character against a fixed
 * lowercase alphabet, comments against letters, digits and a punctuation set, and ids by trial
 * conversion to a 32-bit unsigned number.
 */
namespace ProtectionStudio.MessageEditor
{
    public class Validator
    {
        private static string m_MessageNameChars = "abcdefghijklmnopqrstuvwxyz0123456789_";
        private static string m_MessageCommentChars = " _!?\"+-()[]'\\/&*@%:.,;'`\n\r\t";
        private static string m_MessageGroupNameChars = "abcdefghijklmnopqrstuvwxyz0123456789_";
        private static string m_MessageGroupConditionChars = "abcdefghijklmnopqrstuvwxyz0123456789_";
        /// <summary>
        /// Empty text fails and text must not be null. Lowercasing first lets capitals pass:
        /// "Msg_1" becomes "msg_1" and is valid, while "my-msg" fails at '-'. Group names and
        /// conditions follow the same rule with identical alphabets.
        /// </summary>
        public static bool IsValidMessageName(string text)
        {
            char currentChar;

            if (text.Length == 0)
                return false;

            string lowerText = text.ToLower();

            for (int currentCharIndex = 0; currentCharIndex < lowerText.Length; currentCharIndex++)
            {
                currentChar = lowerText[currentCharIndex];

                if (m_MessageNameChars.IndexOf(currentChar) == -1)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Any conversion exception becomes false: "42" passes, while "-1" and "4294967296"
        /// overflow and "abc" is not a number.
        /// </summary>
        public static bool IsValidMessageId(string text)
        {
            try
            {
                System.Convert.ToUInt32(text);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike names, empty text passes, and char.IsLetterOrDigit admits letters of any script,
        /// so "Grüße, ok!" is valid while "a#b" fails at '#'.
        /// </summary>
        public static bool IsValidMessageComment(string text)
        {
            char currentChar;

            for (int currentCharIndex = 0; currentCharIndex < text.Length; currentCharIndex++)
            {
                currentChar = text[currentCharIndex];

                if (!(char.IsLetterOrDigit(currentChar) ||
                      m_MessageCommentChars.IndexOf(currentChar) != -1))
                    return false;
            }

            return true;
        }

        public static bool IsValidMessageText(string text)
        {
            return true;
        }

        public static bool IsValidMessageGroupName(string text)
        {
            char currentChar;

            if (text.Length == 0)
                return false;

            string lowerText = text.ToLower();

            for (int currentCharIndex = 0; currentCharIndex < lowerText.Length; currentCharIndex++)
            {
                currentChar = lowerText[currentCharIndex];

                if (m_MessageGroupNameChars.IndexOf(currentChar) == -1)
                    return false;
            }

            return true;
        }

        public static bool IsValidMessageGroupCondition(string text)
        {
            char currentChar;

            if (text.Length == 0)
                return false;

            string lowerText = text.ToLower();

            for (int currentCharIndex = 0; currentCharIndex < lowerText.Length; currentCharIndex++)
            {
                currentChar = lowerText[currentCharIndex];

                if (m_MessageGroupConditionChars.IndexOf(currentChar) == -1)
                    return false;
            }

            return true;
        }
    }
}
