using System;
using System.Windows.Forms;

namespace CommonLibrary.Gui.Controls
{
	/// <summary>
	/// Edits a time span in days and hours; the total is kept in minutes. While disabled it shows
	/// DisabledString instead of the numbers.
	/// </summary>
	public class DayHourCtrl : UserControl
	{
		private NumericUpDown m_Days = new NumericUpDown();
		private NumericUpDown m_Hours = new NumericUpDown();
		private Label m_Disabled = new Label();
		private ulong m_Minutes = 0;
		private bool m_Updating = false;

		public event EventHandler TotalTimePerMinutesChanged;

		public DayHourCtrl()
		{
			m_Days.Maximum = decimal.MaxValue;
			m_Hours.Maximum = 23;
			m_Days.SetBounds(0, 0, 60, 20);
			m_Hours.SetBounds(80, 0, 40, 20);
			Label d = new Label();
			d.Text = "d";
			d.SetBounds(62, 3, 16, 16);
			Label h = new Label();
			h.Text = "h";
			h.SetBounds(122, 3, 16, 16);
			m_Disabled.SetBounds(0, 3, 140, 16);
			m_Disabled.Visible = false;
			m_Days.ValueChanged += OnPartChanged;
			m_Hours.ValueChanged += OnPartChanged;
			Controls.AddRange(new Control[] { m_Disabled, m_Days, d, m_Hours, h });
			Height = 22;
		}

		public string DisabledString
		{
			get { return m_Disabled.Text; }
			set { m_Disabled.Text = value; }
		}

		public ulong TotalTimePerMinutes
		{
			get { return m_Minutes; }
			set
			{
				if (m_Minutes == value)
					return;
				m_Minutes = value;
				m_Updating = true;
				m_Days.Value = value / 1440;
				m_Hours.Value = value % 1440 / 60;
				m_Updating = false;
				if (TotalTimePerMinutesChanged != null)
					TotalTimePerMinutesChanged(this, EventArgs.Empty);
			}
		}

		private void OnPartChanged(object sender, EventArgs e)
		{
			if (m_Updating)
				return;
			// Minutes below an hour, which the control cannot show, are kept.
			TotalTimePerMinutes = (ulong)m_Days.Value * 1440 + (ulong)m_Hours.Value * 60 + m_Minutes % 60;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			foreach (Control c in Controls)
				c.Visible = (c == m_Disabled) != Enabled;
		}
	}
}
