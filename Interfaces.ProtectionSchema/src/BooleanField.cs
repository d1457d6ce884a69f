/*
 * Binds a boolean field to a ComboBox or CheckBox, with the field acting as its own handler for
 * filling combo items and converting values. AttachControl picks the attach helper by control
 * type, then returns the binding that LocateValidator finds for that control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Interfaces.ProtectionSchema
{
    public class BooleanField : SimpleField<bool>, SimpleField<bool>.IComboBoxSupportHandler<bool>, SimpleField<bool>.ICheckBoxSupportHandler<bool>, SimpleField<bool>.IControlSupportHandler<bool>
    {
        public BooleanField(BooleanFieldDescriptor descriptor)
            : base(descriptor)
        {
        }

        #region Common code for both binding modes
        #region IComboBoxSupportHandler<bool> implementation

        public void FillCombo(ComboBox cbx)
        {
            // Clearing first stops repeated calls from adding the same entries twice.
            cbx.Items.Clear();

            if (Descriptor.AllowedValuesSpecified)
            {
                // Each allowed value is cast to bool, so a non-boolean entry in the descriptor's
                // set throws InvalidCastException.
                foreach (bool val in Descriptor.AllowedValues)
                    cbx.Items.Add(val);
            }
            else
            {
                // With no allowed set, both values are offered, true first.
                cbx.Items.Add(true);
                cbx.Items.Add(false);
            }
        }

        #endregion

        #region IControlSupportHandler<bool> implementation

        public object FieldValueToControlValue(bool fieldValue)
        {
            return fieldValue;
        }

        public bool ControlValueToFieldValue(object controlValue)
        {
            // This is a direct unbox, so a null or non-bool control value throws instead of
            // defaulting to false.
            return (bool)controlValue;
        }

        #endregion

        internal override ControlType GuessControlType(ElementFlags flags)
        {
            // The flags are ignored; a two-valued field always gets a drop list.
            return ControlType.DropListCombo;
        }

        internal override CommonLibrary.Gui.BindingEx AttachControl(Control control, ElementFlags flags, IContainer components)
        {
            // Any control other than ComboBox or CheckBox throws NotSupportedException before a
            // binding is looked up.
            if (control is ComboBox)
                AttachCombo((ComboBox)control, this, flags, components);
            else if (control is CheckBox)
                AttachCheckBox((CheckBox)control, this, flags);
            else
                throw new NotSupportedException();

            return LocateValidator(control);
        }

        protected override Type[] SupportedControlTypes
        {
            get { return new Type[] { typeof(ComboBox), typeof(CheckBox) }; }
        }

        #endregion
    }
}
