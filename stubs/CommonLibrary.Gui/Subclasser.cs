using System;
using System.Windows.Forms;

namespace CommonLibrary.Gui
{
	/// <summary>
	/// Hooks the messages of a window given by handle; a sink that returns true has handled the
	/// message, which then skips the window's own procedure.
	/// </summary>
	public class Subclasser : NativeWindow
	{
		public delegate bool OnMessageSink(Subclasser sender, ref Message m);

		public event OnMessageSink MessageSink;

		public Subclasser(IntPtr hWnd)
		{
			if (hWnd != IntPtr.Zero)
				AssignHandle(hWnd);
		}

		protected override void WndProc(ref Message m)
		{
			if (MessageSink != null && MessageSink(this, ref m))
				return;
			base.WndProc(ref m);
		}
	}
}
