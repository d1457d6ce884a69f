using System;
using System.Windows.Forms;

namespace CommonLibrary.Gui.Controls
{
	/// <summary>
	/// Date picker that can hold no value: then it shows NullValueString (a custom format, so
	/// literal text goes in quotes). Value keeps the date shown once a value is set again.
	/// </summary>
	public class DateTimePickerNullable : DateTimePicker
	{
		private bool m_ValueIsNull = false;
		private string m_NullValueString = string.Empty;
		private DateTimePickerFormat m_Format = DateTimePickerFormat.Long;
		private string m_CustomFormat = null;

		public event EventHandler ValueIsNullChanged;
		public event EventHandler ValueUnsafeChanged;

		public string NullValueString
		{
			get { return m_NullValueString; }
			set { m_NullValueString = value; UpdateFormat(); }
		}

		public new DateTimePickerFormat Format
		{
			get { return m_Format; }
			set { m_Format = value; UpdateFormat(); }
		}

		public new string CustomFormat
		{
			get { return m_CustomFormat; }
			set { m_CustomFormat = value; UpdateFormat(); }
		}

		public bool ValueIsNull
		{
			get { return m_ValueIsNull; }
			set
			{
				if (m_ValueIsNull == value)
					return;
				m_ValueIsNull = value;
				UpdateFormat();
				if (ValueIsNullChanged != null)
					ValueIsNullChanged(this, EventArgs.Empty);
				if (ValueUnsafeChanged != null)
					ValueUnsafeChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The value as an object: null when no value is set. Null, DBNull or a date before
		/// MinDateTime clear the value.
		/// </summary>
		public object ValueUnsafe
		{
			get { return m_ValueIsNull ? null : (object)Value; }
			set
			{
				if (value is DateTime && (DateTime)value >= MinDateTime)
				{
					Value = (DateTime)value;
					ValueIsNull = false;
				}
				else
					ValueIsNull = true;
			}
		}

		protected override void OnValueChanged(EventArgs eventargs)
		{
			base.OnValueChanged(eventargs);
			if (!m_ValueIsNull && ValueUnsafeChanged != null)
				ValueUnsafeChanged(this, EventArgs.Empty);
		}

		protected override void OnCloseUp(EventArgs eventargs)
		{
			// A date picked by the user sets the value.
			ValueIsNull = false;
			base.OnCloseUp(eventargs);
		}

		private void UpdateFormat()
		{
			if (m_ValueIsNull)
			{
				base.Format = DateTimePickerFormat.Custom;
				base.CustomFormat = m_NullValueString.Length != 0 ? m_NullValueString : " ";
			}
			else
			{
				base.CustomFormat = m_CustomFormat;
				base.Format = m_Format;
			}
		}
	}
}
