using System;
using System.Windows.Forms;

namespace ProtectionStudio.MessageEditor
{
    static class Program
    {
        /// <summary>
        /// No arguments open the editor with no file; an input and an output file name start the
        /// simple mode, which edits the translations of the input and saves them to the output.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args.Length > 0 ? args[0] : null, args.Length > 1 ? args[1] : null, null));
        }
    }
}
