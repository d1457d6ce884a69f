using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace CommonLibrary.Gui
{
	/// <summary>
	/// A binding that checks the values it writes to its source. Made from a plain binding, it
	/// takes that binding's place on the control. A format string ending in "|r" marks a required
	/// value (the rest is the format). IsValid tells whether the last value written was accepted;
	/// ValidateDataSourceValue handlers reject a parsed value by throwing.
	/// </summary>
	public class BindingEx : Binding
	{
		public delegate void OnValidateValue(NullableRef<object> value);

		public event OnValidateValue ValidateDataSourceValue;

		private bool m_RequiredField;
		private bool m_IsValid = true;
		private string m_ErrorMessageTag;
		private object m_ControlNullValue;

		public BindingEx(Binding binding)
			: base(binding.PropertyName, binding.DataSource, binding.BindingMemberInfo.BindingMember, binding.FormattingEnabled,
				binding.DataSourceUpdateMode, binding.NullValue, StripRequired(binding.FormatString))
		{
			m_RequiredField = binding.FormatString != null && binding.FormatString.EndsWith("|r");
			Control control = binding.Control;
			if (control != null)
			{
				control.DataBindings.Remove(binding);
				// A removed binding may still be hooked to the control (Mono): it moves no data.
				binding.DataSourceUpdateMode = DataSourceUpdateMode.Never;
				binding.ControlUpdateMode = ControlUpdateMode.Never;
				control.DataBindings.Add(this);
				m_ErrorMessageTag = control.Tag as string;
			}
			if (m_ErrorMessageTag == null)
				m_ErrorMessageTag = string.Empty;
		}

		private static string StripRequired(string format)
		{
			if (format == null)
				return string.Empty;
			int pos = format.LastIndexOf("|r");
			return pos >= 0 ? format.Substring(0, pos) : format;
		}

		public bool RequiredField
		{
			get { return m_RequiredField; }
			set { m_RequiredField = value; }
		}

		public bool IsValid
		{
			get { return m_IsValid; }
		}

		public string ErrorMessageTag
		{
			get { return m_ErrorMessageTag; }
			set { m_ErrorMessageTag = value; }
		}

		/// <summary>
		/// The control value that stands for "no value".
		/// </summary>
		public object ControlNullValue
		{
			get { return m_ControlNullValue; }
			set { m_ControlNullValue = value; }
		}

		public event EventHandler ValidityChanged;

		/// <summary>
		/// Drops the handlers hooked to this binding once it is taken off its control.
		/// </summary>
		public void ReleaseBinding()
		{
			ValidateDataSourceValue = null;
			ValidityChanged = null;
		}

		/// <summary>
		/// A rejected value is replaced with the source's current one, so the source keeps it.
		/// </summary>
		protected override void OnParse(ConvertEventArgs cevent)
		{
			base.OnParse(cevent);
			object value = cevent.Value;
			bool empty = value == null || value is DBNull || (value is string && ((string)value).Trim().Length == 0)
				|| (m_ControlNullValue != null && m_ControlNullValue.Equals(value));
			try
			{
				if (empty && m_RequiredField)
					throw new ArgumentException("Value required");
				if (!empty && value is string && cevent.DesiredType != typeof(string) && cevent.DesiredType != typeof(object))
				{
					Type type = Nullable.GetUnderlyingType(cevent.DesiredType) ?? cevent.DesiredType;
					value = TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.CurrentCulture, ((string)value).Trim());
				}
				if (ValidateDataSourceValue != null)
					ValidateDataSourceValue(empty ? new NullableRef<object>() : new NullableRef<object>(value));
			}
			catch (Exception)
			{
				SetValid(false);
				cevent.Value = SourceValue(this);
				return;
			}
			cevent.Value = value;
			SetValid(true);
		}

		private static object SourceValue(Binding binding)
		{
			object current = binding.BindingManagerBase == null ? null : binding.BindingManagerBase.Current;
			return current == null ? null : TypeDescriptor.GetProperties(current)[binding.BindingMemberInfo.BindingField].GetValue(current);
		}

		private void SetValid(bool valid)
		{
			if (m_IsValid == valid)
				return;
			m_IsValid = valid;
			if (ValidityChanged != null)
				ValidityChanged(this, EventArgs.Empty);
		}
	}
}
