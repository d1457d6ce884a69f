using System;
using System.Windows.Forms;

namespace CommonLibrary.Gui.Controls
{
	/// <summary>
	/// Text box that accepts hexadecimal digits only.
	/// </summary>
	public class HexTextBox : TextBox
	{
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar) && Uri.IsHexDigit(e.KeyChar) == false)
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
