/*
 * Declares the contract through which other parts of the message editor reach an editor: untyped
 * Hashtable lookups of languages, plus operations on tree nodes and messages, searching, change
 * tracking and control locking, with all behavior left to implementations.
 */
using System.Collections;
using System.Windows.Forms;

namespace ProtectionStudio.MessageEditor
{
    public interface IEditor
    {
        Hashtable LanguageEnglishNames { get; }
        Hashtable VisibleLanguageCompactNames { get; }
        Hashtable UsedLanguages { get; }

        void SelectTreeNode(TreeNode treeNode);
        void UpdateTodoMessageCounter(string languageCompactName,
                                      bool incrementTodoMessageCounter);
        void ReplaceLanguageCompactNameInMessages(string oldCompactName,
                                                  string newCompactName);
        bool FindNext(string text, bool useNextNode);
        bool Changed { set; get; }
        void UnlockControls();
        void LockControls();
        void Sort();
    }
}
