/*
 * Rich text box that sends Ctrl plus mouse-wheel messages to its parent instead of handling them
 * itself.
 */
using System.Windows.Forms;
using CommonLibrary.Gui;

namespace ProtectionStudio.MessageEditor {
    class RichTextBoxEx : RichTextBox{
        private const int WM_MOUSEWHEEL = 0x020A;

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Forwarded wheel messages never reach base.WndProc, so the box itself does not act on
            // them.
            if (m.Msg == WM_MOUSEWHEEL && ((ModifierKeys & Keys.Control) != 0))
            {
                // Ctrl + mouse wheel is handled by the parent
                WinApi.SendMessage(Parent.Handle, m.Msg, m.WParam, m.LParam);
            }
            else
                base.WndProc(ref m);
        }
    }
}
