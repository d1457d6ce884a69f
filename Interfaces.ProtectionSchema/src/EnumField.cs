/*
 * Binds an enumeration field to a ComboBox whose items are EnumValueProxy objects rather than raw
 * EnumValues. The value maps come from the descriptor's Type cast to EnumType, and IEnumConvertor
 * exposes them to other code. Values are wrapped in their Proxy on the way to the control and
 * unwrapped through the proxy's EnumValue on the way back. Combo items and conversions must
 * therefore both use the proxy type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using CommonLibrary;

namespace Interfaces.ProtectionSchema
{
    public class EnumField : SimpleField<EnumValue>, SimpleField<EnumValue>.IComboBoxSupportHandler<EnumValue>, SimpleField<EnumValue>.IControlSupportHandler<EnumValue>, IEnumConvertor
    {
        public EnumField(EnumFieldDescriptor descriptor)
            : base(descriptor)
        {
        }

        #region IEnumConvertor implementation

        public Dictionary<string, EnumValue> StringToObjectMap
        {
            // The cast throws InvalidCastException if the descriptor's Type is not an EnumType;
            // the IndexToObjectMap property below relies on the same cast.
            get { return ((EnumType)Descriptor.Type).StringToObjectMap; }
        }
        
        public Dictionary<int, EnumValue> IndexToObjectMap
        {
            get { return ((EnumType)Descriptor.Type).IndexToObjectMap; }
        }

        #endregion

        protected override string SerializableValue
        {
            // Serialization writes the value's String member rather than its numeric constant.
            get { return Value.String; }
        }

        #region Common code for both binding modes
        #region IComboBoxSupportHandler<EnumValue> implementation

        public void FillCombo(ComboBox cbx)
        {
            cbx.Items.Clear();
            // An allowed set restricts the list to its values. Otherwise every value in
            // IndexToObjectMap is offered, in the order the dictionary enumerates them.
            if (Descriptor.AllowedValuesSpecified)
            {
                foreach (EnumValue enumVal in Descriptor.AllowedValues)
                    cbx.Items.Add(enumVal.Proxy);
            }
            else
            {
                foreach (EnumValue enumVal in IndexToObjectMap.Values)
                    cbx.Items.Add(enumVal.Proxy);
            }
        }

        #endregion

        #region IControlSupportHandler<EnumValue> implementation

        public object FieldValueToControlValue(EnumValue fieldValue)
        {
            return fieldValue.Proxy;
        }

        public EnumValue ControlValueToFieldValue(object controlValue)
        {
            // A null item (nothing selected) throws NullReferenceException on the EnumValue
            // access, and any non-proxy item throws InvalidCastException.
            return ((EnumValueProxy)controlValue).EnumValue;
        }

        #endregion

        internal override ControlType GuessControlType(ElementFlags flags)
        {
            return ControlType.DropListCombo;
        }

        internal override CommonLibrary.Gui.BindingEx AttachControl(Control control, ElementFlags flags, IContainer components)
        {
            // Only combo boxes are accepted; any other control throws NotSupportedException.
            if (control is ComboBox)
                AttachCombo((ComboBox)control, this, flags, components);
            else
                throw new NotSupportedException();

            return LocateValidator(control);
        }

        protected override Type[] SupportedControlTypes
        {
            get { return new Type[] { typeof(ComboBox) }; }
        }

        #endregion
    }
}
