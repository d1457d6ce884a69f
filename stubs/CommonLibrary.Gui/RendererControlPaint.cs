using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace CommonLibrary.Gui
{
	[Flags]
	public enum ButtonsState
	{
		NORMAL = 0,
		HOT = 1,
		PUSHED = 2,
	}

	/// <summary>
	/// Paints the owner-drawn parts of the property tree: column headers and expand boxes.
	/// </summary>
	public static class RendererControlPaint
	{
		public static void DrawColumnHeader(Graphics g, Rectangle r, ButtonsState state, string text)
		{
			ButtonState bs = (state & ButtonsState.PUSHED) != 0 ? ButtonState.Pushed : ButtonState.Normal;
			ControlPaint.DrawButton(g, r, bs);
			TextRenderer.DrawText(g, text, SystemFonts.DefaultFont, r, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
		}

		/// <summary>
		/// Draws the 8 px box centred on center, with a minus when expanded and a plus otherwise.
		/// </summary>
		public static void DrawExpandbox(Graphics g, Point center, bool expanded)
		{
			Rectangle r = new Rectangle(center.X - 4, center.Y - 4, 8, 8);
			g.FillRectangle(SystemBrushes.Window, r);
			g.DrawRectangle(SystemPens.ControlDark, r);
			g.DrawLine(SystemPens.ControlText, r.Left + 2, center.Y, r.Right - 2, center.Y);
			if (!expanded)
				g.DrawLine(SystemPens.ControlText, center.X, r.Top + 2, center.X, r.Bottom - 2);
		}
	}
}
