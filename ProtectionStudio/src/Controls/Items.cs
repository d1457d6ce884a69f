/*
 * Two editor items for a tree property list: one hosts a ComboBox, the other a nullable date-time
 * picker, and each keeps its control hidden until ShowControl lays it over the item's second cell
 * (SubItems[1]). HideControl writes the editor's text back into that cell and hides the control.
 * Whenever the editor is not showing, the cell text is the stored value, so an edit persists only
 * once the matching hide has run.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Interfaces.ProtectionSchema;
using CommonLibrary.Gui;
using CommonLibrary.Gui.Controls;
using CommonLibrary;

namespace ProtectionStudio.Controls
{
	#region Combo
	public class TreePropertyItemCombo : TreePropertyItemBase
	{		
		private ComboBox m_Combobox = new ComboBox ();

		public TreePropertyItemCombo ( ComboBoxStyle style )
		{
			// The control starts hidden and keeps a fixed size, so only ShowControl decides where
			// and when it appears.
			m_Type = TreePropertyItemType.ComboItem;			
			m_Combobox.Visible		= false;
			m_Combobox.AutoSize		= false;

            m_Combobox.DropDownStyle = style;
			
			SubscriptionOnFocusLost();
		}

		~TreePropertyItemCombo()
		{
			RemoveSubscription();
			if ( ! m_Combobox.InvokeRequired )
				m_Combobox.Dispose();
		}

		#region overrides
		public override Control Control
		{
			get { return m_Combobox; }
		}

		public ComboBox PropertyControlCombobox
		{
			get { return m_Combobox; }
		}

		public override string PropertyValue
		{
			// While the combo is shown, its live text is the value; otherwise the cell holds the
			// last text copied back by HideControl.
			get { if ( m_Combobox.Visible ) return m_Combobox.Text; else return SubItems[1].Text; }
			set 
			{
				SubItems[1].Text = value;
				m_Combobox.Text	 = value;
			}
		}

		public override ElementFlags Flags
		{
			set
			{
				base.Flags = value;
				// Copies the item's ForeColor onto the combo after base.Flags runs, so the editor
				// text matches the row.
				m_Combobox.ForeColor = ForeColor;
			}
		}

		public override void ShowControl()
		{
			{
				Rectangle rect =  SubItems[1].Bounds;
				// Centres the combo vertically on the cell: a 21-pixel combo over a 17-pixel row
				// gives a delta of 2, so the combo's top sits 2 pixels above the row.
				int delta = (m_Combobox.Bounds.Height - rect.Height) / 2;
				
				m_Combobox.Bounds = new Rectangle(rect.X, rect.Y - delta, rect.Width, m_Combobox.Bounds.Height);
				
				m_Combobox.Show();
			}			
		}

		public override void HideControl()
		{
			SubItems[1].Text = m_Combobox.Text;
			m_Combobox.Hide();
		}
		#endregion
	}
	#endregion
	#region DateTime
	public class TreePropertyItemDateTime : TreePropertyItemBase
	{
		DateTimePickerNullable m_Picker		= new DateTimePickerNullable();

		public TreePropertyItemDateTime( DateTimePickerFormat format, string customFormat )
		{
			m_Type						= TreePropertyItemType.DateTimeItem;
			m_Picker.Visible			= false;
			m_Picker.AutoSize			= false;

			// An empty customFormat leaves the picker's CustomFormat untouched.
			if ( customFormat != string.Empty )
				m_Picker.CustomFormat	= customFormat;

			m_Picker.Format				= format;			

			SubscriptionOnFocusLost();
		}

		~TreePropertyItemDateTime()
		{
			RemoveSubscription();
			if ( ! m_Picker.InvokeRequired )
				m_Picker.Dispose();
		}

		#region overrides
		public override Control Control
		{
			get { return m_Picker; }
		}

		public DateTimePicker PropertyControlPicker
		{
			get { return m_Picker; }
		}

		public override string PropertyValue
		{
			// Unlike the combo, the value is always the cell text; the picker's own Value is read
			// only when HideControl formats it.
			get { return SubItems[1].Text; }
			set 
			{
				SubItems[1].Text = value;				
			}
		}
		public override ElementFlags Flags
		{
			set
			{
				base.Flags = value;
				m_Picker.ForeColor = ForeColor;
			}
		}

		public override void ShowControl()
		{
			{
				Rectangle rect =  SubItems[1].Bounds;
				
				int delta = (m_Picker.Bounds.Height - rect.Height) / 2;
				m_Picker.Bounds = new Rectangle(rect.X, rect.Y - delta, rect.Width, m_Picker.Bounds.Height);
				
				m_Picker.Show();
			}			
		}

		public override void HideControl()
		{
			string text;

			if ( m_Picker.ValueIsNull )
				text = m_Picker.NullValueString;
			else
				text = m_Picker.Value.ToShortDateString(); 
			
			// Only Custom format gets the short time appended, so a non-null value shows as "date
			// time" there and as the short date alone in any other format.
			if ( m_Picker.Format == DateTimePickerFormat.Custom && !m_Picker.ValueIsNull )
				text += " " + m_Picker.Value.ToShortTimeString();

			SubItems[1].Text = text;
			m_Picker.Hide();

		}
		#endregion
	}
	#endregion
}
