/*
 * Binds a string field to a ComboBox that lists the allowed values, or to a TextBox for free
 * entry. GuessControlType prefers the combo whenever an allowed set exists. AttachControl refuses
 * a TextBox when that set holds more than one value. After attaching, it returns the binding that
 * LocateValidator finds for the control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Interfaces.ProtectionSchema
{
    public class StringField : SimpleField<string>, SimpleField<string>.IComboBoxSupportHandler<string>, SimpleField<string>.IControlSupportHandler<string>
    {
        public StringField(StringFieldDescriptor descriptor)
            : base(descriptor)
        {
        }

        #region Common code for both binding modes

        #region Common control support

        internal override ControlType GuessControlType(ElementFlags flags)
        {
            // Check Allowed set - if any, prefer combo list if can
            if (Descriptor.AllowedValuesSpecified)
                return ControlType.DropListCombo;
            else
                return ControlType.Edit;
        }

        protected override bool IsValueNull()
        {
            // Only null counts as no value, so an empty string is treated as a real value.
            return ValueUnsafe == null ? true : false;
        }

        internal override CommonLibrary.Gui.BindingEx AttachControl(Control control, ElementFlags flags, IContainer components)
        {
            if (control is ComboBox)
                AttachCombo((ComboBox)control, this, flags, components);
            else if (control is TextBox)
            {
                // A set with a single allowed value can still bind to a TextBox; two or more
                // values throw ArgumentException.
                if (Descriptor.AllowedValuesSpecified &&
                    Descriptor.AllowedValues.Count > 1)
                    throw new ArgumentException("Unable to bind AllowedSet to TextBox");

                AttachEdit((TextBox)control, this, flags, true, components);
            }
            else
                throw new NotSupportedException();

            return LocateValidator(control);
        }

        protected override Type[] SupportedControlTypes
        {
            get { return new Type[] { typeof(ComboBox), typeof(TextBox) }; }
        }

        #endregion

        #region IComboBoxSupportHandler<string> implementation

        public void FillCombo(ComboBox cbx)
        {
            cbx.Items.Clear();
            // Items come only from AllowedValues. Unlike the boolean and enum fields, there is no
            // fallback list when no set is specified.
            foreach (string val in Descriptor.AllowedValues)
                cbx.Items.Add(val);            
        }

        #endregion

        #region IControlSupportHandler<string> implementation

        public object FieldValueToControlValue(string fieldValue)
        {
            return fieldValue;
        }

        public string ControlValueToFieldValue(object controlValue)
        {
            // This is a cast rather than ToString, so a non-string item throws
            // InvalidCastException and null passes through as null.
            return (string)controlValue;
        }

        #endregion

        #endregion
    }
}
