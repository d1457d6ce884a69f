using System.Windows.Forms;

namespace CommonLibrary.Gui
{
	/// <summary>
	/// A check box together with the controls it governs.
	/// </summary>
	public class ControlsInformation
	{
		private CheckBox m_CheckBox;
		private Control[] m_Controls;

		public ControlsInformation(CheckBox checkBox, Control[] controls)
		{
			m_CheckBox = checkBox;
			m_Controls = controls;
		}

		public CheckBox CheckBox
		{
			get { return m_CheckBox; }
		}

		public Control[] Controls
		{
			get { return m_Controls; }
		}
	}
}
