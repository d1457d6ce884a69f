/*
 * Specializes the simple field for unsigned 64-bit values and supplies its control conversions by
 * implementing the combo and date-time handler interfaces on itself. GuessControlType picks a
 * control kind from the allowed values and element flags, AttachControl hands the control to the
 * matching base Attach method with this as the handler, and the DateTime conversions store a date
 * as its UTC file time, with 0 meaning no date.
 */
using System;
using System.Windows.Forms;
using CommonLibrary.Gui;
using System.ComponentModel;

namespace Interfaces.ProtectionSchema
{
    public class UInt64Field :
        SimpleField<UInt64>,
        SimpleField<UInt64>.IComboBoxSupportHandler<UInt64>,
        SimpleField<UInt64>.IDateTimeSupportHandler<UInt64>
    {
        public UInt64Field(UInt64FieldDescriptor descriptor)
            : base(descriptor)
        {
        }

        /// <summary>
        /// Binding source used by AttachDateTimePicker; the getter goes through Value and so throws
        /// while the field is null.
        /// </summary>
        public DateTime AsDateTime
        {
            get { return FieldToDateTimeValue(Value); }
            set { Value = DateTimeToFieldValue(value); }
        }

		internal override ControlType GuessControlType(ElementFlags flags)
        {
            // Checks run in order: more than one allowed value wins over any flag, then
            // Hexadecimal, DateTime and Date; e.g. Hexadecimal plus Date with one allowed value
            // gives EditHex.
            if (Descriptor.AllowedValuesSpecified && Descriptor.AllowedValues.Count > 1)
                return ControlType.DropListCombo;
            else if ((flags & ElementFlags.Hexadecimal) != 0)
                return ControlType.EditHex;
            else if ((flags & ElementFlags.DateTime) != 0)
                return ControlType.DateTimePicker;
            else if ((flags & ElementFlags.Date) != 0)
                return ControlType.DatePicker;
            else
                return ControlType.Edit;
        }

		internal override BindingEx AttachControl(Control control, ElementFlags flags, IContainer components)
        {
            // A DateTimePicker must actually be a DateTimePickerNullable or the cast throws, and
            // plain text boxes are always attached in bound mode.
            if (control is ComboBox)
                AttachCombo((ComboBox)control, this, flags, components);
            else if (control is MaskedTextBox)
                AttachMaskedTextBox((MaskedTextBox)control, this, flags, components);
            else if (control is DateTimePicker)
                AttachDateTimePicker((CommonLibrary.Gui.Controls.DateTimePickerNullable)control, this, flags, components);
            else if (control is TextBox)
                AttachEdit((TextBox)control, this, flags, true, components);
            else
                throw new NotSupportedException();

            // Null for a combo, which gets no binding.
            return LocateValidator(control);
        }

        protected override Type[] SupportedControlTypes
        {
            get { return new Type[] { typeof(ComboBox), typeof(TextBox), typeof(MaskedTextBox), typeof(DateTimePicker) }; }
        }

        #region IComboBoxSupportHandler<UInt64> Members

        void IComboBoxSupportHandler<UInt64>.FillCombo(ComboBox cbx)
        {
            cbx.Items.Clear();
            // Items are the boxed UInt64 allowed values, in the collection's enumeration order.
            foreach (UInt64 val in Descriptor.AllowedValues)
                cbx.Items.Add(val);
        }

        #endregion

        #region IComboBoxSupportHandler<UInt64>/IEditSupportHandler<UInt64> Members

        object IControlSupportHandler<UInt64>.FieldValueToControlValue(UInt64 fieldValue)
        {
            return fieldValue.ToString();
        }

        UInt64 IControlSupportHandler<UInt64>.ControlValueToFieldValue(object controlValue)
        {
            // Empty text reads as 0; other strings or boxed numbers go through Convert.ToUInt64,
            // which throws on non-numeric or negative text, e.g. OverflowException for "-1".
            return (controlValue is String && (string)controlValue == "") ? 0 : Convert.ToUInt64(controlValue);
        }

        #endregion

        #region IDateTimeSupportHandler<UInt64> Members

        public UInt64 DateTimeToFieldValue(DateTime val)
        {
            // DateTime.MinValue maps to 0; other dates become UTC file-time ticks of 100
            // nanoseconds, so one day past the file-time epoch gives 864000000000.
            if (val == DateTime.MinValue)
                return 0;
            else
                return (UInt64)val.ToFileTimeUtc();
        }

        public DateTime FieldToDateTimeValue(UInt64 val)
        {
            // 0 maps back to DateTime.MinValue; other values go through Int64 first, so anything
            // above Int64.MaxValue throws OverflowException.
            if (val == 0)
                return DateTime.MinValue;
            else
                return DateTime.FromFileTimeUtc(Convert.ToInt64(val));
        }
        #endregion
    }
}
