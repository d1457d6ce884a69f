using System;
using System.Windows.Forms;

namespace CommonLibrary.Gui
{
	/// <summary>
	/// Shows the wait cursor over a control until disposed, then restores the previous one.
	/// </summary>
	public class WaitCursorControl : IDisposable
	{
		private Control m_Control;
		private Cursor m_Previous;

		public WaitCursorControl(Control control)
		{
			m_Control = control;
			m_Previous = control.Cursor;
			control.Cursor = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			m_Control.Cursor = m_Previous;
		}
	}
}
