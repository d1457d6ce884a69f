/*
 * Binds an unsigned integer field to a ComboBox, MaskedTextBox or TextBox, optionally showing
 * values through a localization source. If LocalizationSource is set, each number indexes its
 * IndexToObjectMap and is shown as that EnumValue's proxy. If only CustomLocalizationSource is
 * set, that object converts in both directions. With neither set, numbers are shown as decimal
 * strings. FillCombo and the converters read both sources at call time, so items filled before a
 * source is assigned keep the older display form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Interfaces.ProtectionSchema
{
    public class UInt32Field : SimpleField<UInt32>, SimpleField<UInt32>.IComboBoxSupportHandler<UInt32>, SimpleField<UInt32>.IControlSupportHandler<UInt32>
    {
        IEnumConvertor m_LocalizationSource;
        ICustomLocalizationSource m_CustomLocalizationSource;

        public UInt32Field(UInt32FieldDescriptor descriptor)
            : base(descriptor)
        {
        }

        /// <summary>
        /// When displaying values and filling the combo, this source is checked before
        /// CustomLocalizationSource.
        /// </summary>
        public IEnumConvertor LocalizationSource
        {
            get { return m_LocalizationSource; }
            set { m_LocalizationSource = value; }
        }
        
        public ICustomLocalizationSource CustomLocalizationSource
        {
            get { return m_CustomLocalizationSource; }
            set { m_CustomLocalizationSource = value; }
        }

        #region Common code for both binding modes
        #region IComboBoxSupportHandler<UInt32> implementation

        public void FillCombo(ComboBox cbx)
        {
            cbx.Items.Clear();
            // Only AllowedValues are listed, with no fallback range. The loop body is the single
            // if/else chain that picks each value's display form.
            foreach (UInt32 val in Descriptor.AllowedValues)
                if (m_LocalizationSource != null)
                {
                    // The value is cast to int without a check, so 4294967295 becomes -1. A value
                    // missing from the map throws KeyNotFoundException.
                    EnumValue enumVal = m_LocalizationSource.IndexToObjectMap[(int)val];
                    cbx.Items.Add(enumVal.Proxy);
                }
                else if (m_CustomLocalizationSource != null)
                    cbx.Items.Add(m_CustomLocalizationSource.ConvertFieldValueToControlValue(val));
                else
                    cbx.Items.Add(val.ToString());                                        
        }

        #endregion

        #region IControlSupportHandler<UInt32> implementation

        public object FieldValueToControlValue(UInt32 fieldValue)
        {
            if (m_LocalizationSource != null)
            {
                EnumValue enumVal = m_LocalizationSource.IndexToObjectMap[(int)fieldValue];
                return enumVal.Proxy;
            }
            else if (m_CustomLocalizationSource != null)
                return m_CustomLocalizationSource.ConvertFieldValueToControlValue(fieldValue);
            else
                return fieldValue.ToString();
        }

        public UInt32 ControlValueToFieldValue(object controlValue)
        {
            // When converting back, the custom source is checked first, which is the reverse of
            // the order used for display.
            if (m_CustomLocalizationSource != null)
                return m_CustomLocalizationSource.ConvertControlValueToFieldValue(controlValue);
            else if (m_LocalizationSource != null)
                return (UInt32)((EnumValueProxy)controlValue).EnumValue.Constant;
            else if (controlValue is string && (string)controlValue == "")
                return 0;
            else
                return Convert.ToUInt32(controlValue);
        }

        #endregion

        internal override ControlType GuessControlType(ElementFlags flags)
        {
            // Check Allowed set - if any, prefer combo list if can
            if (Descriptor.AllowedValuesSpecified)
                return ControlType.DropListCombo;

            // The hexadecimal flag matters only when there is no allowed set, because the set
            // check above returns first.
            if ((flags & ElementFlags.Hexadecimal) != 0)
                return ControlType.EditHex;
            else
                return ControlType.Edit;
        }

        internal override CommonLibrary.Gui.BindingEx AttachControl(Control control, ElementFlags flags, IContainer components)
        {
            if (control is ComboBox)
                AttachCombo((ComboBox)control, this, flags, components);
            else if(control is MaskedTextBox)
                AttachMaskedTextBox((MaskedTextBox)control, this, flags, components);
            else if (control is TextBox)
                AttachEdit((TextBox)control, this, flags, true, components);
            else
                throw new NotSupportedException();

            return LocateValidator(control);
        }

        protected override Type[] SupportedControlTypes
        {
            get { return new Type[] { typeof(ComboBox), typeof(TextBox), typeof(MaskedTextBox) }; }
        }

        #endregion
    }
}
