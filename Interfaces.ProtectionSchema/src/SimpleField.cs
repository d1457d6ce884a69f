/*
 * Holds one typed value for a schema field, checks each assignment through the Value setter
 * against the descriptor's constraints, and keeps Windows Forms controls in step with that value
 * in both directions. A control is registered through one of the Attach methods. These set the
 * control up from the current or default value, store it with its conversion handler in
 * m_AttachedControls, and either hook its change event or add a data binding recorded in
 * m_BindersEx. Control edits flow back through the Value setter, which validates, stores, updates
 * IsNull and raises FieldValueChanged. The constructor routes that event to
 * ControlFieldValueChanged, which writes the new value out to the attached controls. WriteXml and
 * LoadFromXml move the value to and from an XML element named after the field.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using CommonLibrary;
using CommonLibrary.Gui;
using System.ComponentModel;

namespace Interfaces.ProtectionSchema
{
    /// <summary>
    /// Abstract base class for elements, which only differ in their respective types, conversions and constraints.
    /// </summary>
    /// <typeparam name="T">Type of element (e.g. integer, string, enum, bool etc.)</typeparam>
    public abstract partial class SimpleField<T> : Field
        where T : IComparable<T>
    {
        #region Support handler definitions

        /// <summary>
        /// Converts between the field's value of type T and the object a control shows or returns;
        /// concrete fields such as UInt64Field implement it on themselves and pass themselves to
        /// the Attach methods.
        /// </summary>
        protected internal interface IControlSupportHandler<T1>
            where T1 : IComparable<T1>
        {
            object FieldValueToControlValue(T fieldValue);
            T ControlValueToFieldValue(object controlValue);
        }

        /// <summary>
        /// Adds filling of the combo's item list; AttachCombo calls FillCombo before choosing the
        /// selected item, so the items must be in place before any selection is made.
        /// </summary>
        protected internal interface IComboBoxSupportHandler<T2>
            : IControlSupportHandler<T2>
            where T2 : IComparable<T2>
        {
            void FillCombo(ComboBox cbx);
        }

        /// <summary>
        /// Adds conversion to and from DateTime; AttachDateTimePicker uses FieldToDateTimeValue to
        /// apply the default, and ControlFieldValueChanged uses both directions to compare and
        /// update a plain DateTimePicker.
        /// </summary>
        protected internal interface IDateTimeSupportHandler<T3>
            : IControlSupportHandler<T3>
            where T3 : IComparable<T3>
        {
            T3 DateTimeToFieldValue(DateTime val);
            DateTime FieldToDateTimeValue(T3 val);
        }
        #endregion

        /// <summary>
        /// Current value, meaningful only while IsNull is false; Reset and CopyValueFrom write it
        /// directly, without validation or notification.
        /// </summary>
        private T m_Value;

        /// <summary>
        /// Control types a concrete field can be attached to; each subclass returns its own list.
        /// </summary>
        protected abstract Type[] SupportedControlTypes
        {
            get;
        }

        /// <summary>
        /// Every attached control mapped to the handler that converts for it; the Attach methods
        /// add entries and DetachControl removes them, and Add throws if the same control is
        /// attached twice.
        /// </summary>
        private Dictionary<Control, IControlSupportHandler<T>> m_AttachedControls = new Dictionary<Control, IControlSupportHandler<T>>();
        /// <summary>
        /// BindingEx wrappers for controls kept in step by data binding; LocateValidator hands them
        /// out and DetachControl removes and releases them.
        /// </summary>
        private Dictionary<Control, BindingEx> m_BindersEx = new Dictionary<Control, BindingEx>();

        public SimpleField(SimpleFieldDescriptor<T> descriptor)
            : base(descriptor)
        {
            // Routes every value change, whatever its source, to the push of the new value into
            // the attached controls.
            FieldValueChanged += ControlFieldValueChanged;
        }

        #region Public accessor interface
        public bool HasDefault
        {
            get { return Descriptor.DefaultValueSpecified; }
        }

        public T DefaultValue
        {
            get { return (T)Descriptor.DefaultValue; }
        }

        public bool HasMinimum
        {
            get { return Descriptor.MinimumValueSpecified; }
        }

        public T MinimumValue
        {
            get { return Descriptor.MinimumValue; }
        }

        public bool HasMaximum
        {
            get { return Descriptor.MaximumValueSpecified; }
        }

        public T MaximumValue
        {
            get { return Descriptor.MaximumValue; }
        }

        public bool AllowedValuesSpecified
        {
            get { return Descriptor.AllowedValuesSpecified; }
        }

        public AllowedValuesCollection<T> AllowedValues
        {
            get { return Descriptor.AllowedValues; }
        }

        public T Value
        {
            get {
                // Reading a null field throws; bindings read through ValueUnsafe, which has no
                // such check.
                if (IsNull)
                    throw new ArgumentException("Attempt to read null-value");

                return m_Value;
            }
            set {
                Log.LogDebug("->SetValue('{1}') for {0}", SchemaPath, value);
                // Validation comes first, so a rejected value throws and leaves m_Value and IsNull
                // untouched.
                if (TrySetValue(value) != FailedConstraint.None)
                    throw new ArgumentException("Unable to set value");

                m_Value = value;
                // Any accepted value clears IsNull unless a subclass overrides IsValueNull to
                // treat it as null.
                IsNull = IsValueNull();
                // Raises FieldValueChanged, which updates the attached controls through
                // ControlFieldValueChanged.
                NotifyFieldValueChanged();
                Log.LogDebug("<-SetValue('{1}') for {0}", SchemaPath, value);
            }
        }

        /// <summary>
        /// Data-binding target: the getter returns the stored value even when IsNull is true, while
        /// the setter still goes through the validating Value setter.
        /// </summary>
        public T ValueUnsafe
        {
            get { return m_Value; }
            set { Value = value; }
        }

        /// <summary>
        /// Hook for subclasses that treat some stored value as null; this version never does.
        /// </summary>
        protected virtual bool IsValueNull()
        {
            return false;
        }

        protected SimpleFieldDescriptor<T> Descriptor
        {
            get { return (SimpleFieldDescriptor<T>)FieldDescriptor; }
        }

        /// <summary>
        /// Only checks the value against the descriptor and returns the failed constraint, or
        /// FailedConstraint.None; nothing is stored.
        /// </summary>
        public FailedConstraint TrySetValue(T value)
        {
            return Descriptor.ValidateValue(value);
        }

        public override void Reset()
        {
            Log.LogDebug("->Reset {0}", SchemaPath);
            if (Descriptor.DefaultValueSpecified)
            {
                // With a default, a mandatory field starts non-null at that default, while an
                // optional one keeps the default stored but is marked null, so WriteXml leaves it
                // out until it is set.
                IsNull = !Descriptor.Mandatory;
                // A default that fails the descriptor's own constraints is reported as a schema
                // format error rather than as a bad value.
                if (TrySetValue((T)Descriptor.DefaultValue) != FailedConstraint.None)
                    throw new SchemaFormatException("Default value not in AllowedSet", SchemaPath);
                // Stored directly, so no FieldValueChanged is raised here.
                m_Value = (T)Descriptor.DefaultValue;
            }
            else
            {
                IsNull = true;
                m_Value = default(T);
            }
            base.Reset();
            Log.LogDebug("<-Reset {0}", SchemaPath);
        }

        public override void DetachControl(Control control)
        {
            // Detaching a control that was never attached is an error, not a no-op.
            if (!m_AttachedControls.ContainsKey(control))
                throw new ArgumentException("Specified control is not bound");

            m_AttachedControls.Remove(control);

            // Only bound controls have a BindingEx; its Binding is taken off the control before
            // the wrapper is released and forgotten.
            if (m_BindersEx.ContainsKey(control))
            {
                control.DataBindings.Remove((Binding)m_BindersEx[control]);
                m_BindersEx[control].ReleaseBinding();
                m_BindersEx.Remove(control);
            }

            // Unhooks the handler the matching Attach method added; the masked text box and
            // date-time picker attach methods hook none.
            if (control is ComboBox)
                ((ComboBox)control).SelectedIndexChanged -= ComboSelectedIndexChanged;
            else if (control is TextBox)
                ((TextBox)control).TextChanged -= EditTextChanged;
            else if (control is CheckBox)
                ((CheckBox)control).CheckedChanged -= CheckBoxCheckedChanged;
        }

        #endregion Public accessor interface

        #region Xml serialization

        /// <summary>
        /// Text written into the XML element; by default ToString of the stored value, overridable
        /// for types needing another form.
        /// </summary>
        protected virtual string SerializableValue
        {
            get { return m_Value.ToString(); }
        }

        internal override void WriteXml(XmlWriter writer, IProcessNotifier notifier, SerializationFlags flags)
        {
            // With OnlyBuilderVisibleFields set, fields the descriptor marks as not
            // builder-visible produce nothing at all.
            if ((flags & SerializationFlags.OnlyBuilderVisibleFields) != 0 && !Descriptor.BuilderVisible)
            {
                Log.LogDebug("->Skipping serialization of field {0}", SchemaPath);
                return;
            }
            Log.LogDebug("->Serialize {0}", SchemaPath);
            if (Descriptor.Mandatory)
            {
                if (IsNull)
                {
                    Log.LogError("Missing value for mandatory field {0}", SchemaPath);
                    // A missing mandatory value writes no element; the notifier decides whether
                    // saving goes on, and with no notifier the save continues after the logged
                    // error.
                    if (notifier != null && !notifier.MissingMandatoryFieldValue(this))
                        throw new OperationAbortedException();
                }
                else
                {
                    // The saving and saved notifications bracket only the actual write.
                    NotifyFieldSaving();
                    writer.WriteElementString(Name, SerializableValue);
                    NotifyFieldSaved();
                }
            }
            else
            {
                // Optional fields that are null produce no element.
                if (!IsNull)
                {
                    NotifyFieldSaving();
                    writer.WriteElementString(Name, SerializableValue);
                    NotifyFieldSaved();
                }
                else
                {
                    Log.LogDebug("Skipping non-mandatory field {0}", SchemaPath);
                }
            }
            Log.LogDebug("<-Serialize {0}", SchemaPath);
        }

        internal override void LoadFromXml(XmlNode node, IProcessNotifier notifier)
        {
            Log.LogDebug("->Deserialize {0}", SchemaPath);
            NotifyFieldLoading();

            // The element text is parsed by the descriptor's type and cast to T; a parse failure
            // is not caught here.
            T value = (T)Descriptor.Type.ParseValue(node.InnerText);
            FailedConstraint constraint = TrySetValue(value);
            // The value is checked before assignment so a bad file entry can be reported through
            // the notifier instead of throwing from the Value setter.
            if (constraint != FailedConstraint.None)
            {
                Log.LogError("Invalid value in project file for {0}, value = '{1}', constraint = '{2}'",
                            SchemaPath, value, constraint);
                // If the notifier accepts the bad value, or there is no notifier, the field keeps
                // its previous value and loading goes on.
                if (notifier != null && !notifier.InvalidValueForFieldSpecified(this, value, constraint))
                    throw new OperationAbortedException();
            }
            else
                Value = value;
            // FieldLoaded is raised on both the accepted and the rejected path.
            NotifyFieldLoaded();

            Log.LogDebug("<-Deserialize {0}", SchemaPath);
        }
        #endregion
        /// <summary>
        /// Sets field to default value if specified and is appropriate.
        /// </summary>
        protected override void OnIsNullChanged()
        {
            // When the field is non-null and has an allowed-value list, the stored value must
            // equal one of the list entries by CompareTo.
            if (!IsNull && AllowedValuesSpecified)
            {
                bool NotFound = true;
                foreach (T i in AllowedValues)
                    if (i.CompareTo(m_Value) == 0)
                    {
                        NotFound = false;
                        break;
                    }

                // An out-of-list value is replaced by the default through the Value setter, which
                // validates and notifies; with no default an exception is thrown. Example: allowed
                // values 1 and 2, stored 0, default 2 gives Value = 2.
                if (NotFound)
                {
                    if (Descriptor.DefaultValueSpecified)
                        Value = (T)Descriptor.DefaultValue;
                    else
                        throw new ArgumentException("Attempt to create field with no default value specified");
                }
            }
            base.OnIsNullChanged();
        }

        internal override string ToString(int indent)
        {
            string pad = new string('\t', indent);
            // A generic runtime type gets its first type argument appended in angle brackets; a
            // non-generic subclass such as UInt64Field prints just its own name.
            string typeName = GetType().IsGenericType
                            ? String.Format("{0}<{1}>", GetType().Name, GetType().GetGenericArguments()[0].Name)
                            : GetType().Name;
            // Example with indent 1: the header line starts with one tab and the IsNull,
            // Mandatory, DefaultValue and Value lines with two.
            return pad + typeName + "'" + Name + "':\n" +
                   pad + "\tIsNull: " + IsNull + "\n" +
                   pad + "\tMandatory: " + Descriptor.Mandatory + "\n" +
                   pad + "\tDefaultValue: " + (HasDefault ? DefaultValue.ToString() : "<no default>") + "\n" +
                   pad + "\tValue: " + ((object)m_Value == null ? "<null>" : m_Value.ToString()) + "\n";
        }

        public override void CopyValueFrom(Field field, bool suppressChangeNotification)
        {
            // The cast throws InvalidCastException unless field is a SimpleField<T>; the value is
            // copied without validation, then the base implementation runs with the same
            // suppression flag.
            m_Value = ((SimpleField<T>)field).m_Value;
            base.CopyValueFrom(field, suppressChangeNotification);
        }

        #region Controls manipulation/synchronization/validation
        protected internal void AttachCombo(ComboBox cbx, IComboBoxSupportHandler<T> field, ElementFlags flags, System.ComponentModel.IContainer components)
        {
            // DropDownList stops free typing, so the combo can only hold the items FillCombo put
            // there.
            cbx.DropDownStyle = ComboBoxStyle.DropDownList;
            field.FillCombo(cbx);
            // The selection shows the current value, else the default; with neither, nothing is
            // selected.
            if (!IsNull)
                cbx.SelectedItem = field.FieldValueToControlValue(Value);
            else if (Descriptor.DefaultValueSpecified)
                cbx.SelectedItem = field.FieldValueToControlValue(DefaultValue);

            // With at most one allowed value and a default there is nothing to choose, so the
            // combo is locked.
            if (Descriptor.AllowedValuesSpecified && Descriptor.AllowedValues.Count <= 1 && Descriptor.DefaultValueSpecified)
                cbx.Enabled = false;

            // A disabled combo, whether disabled here or beforehand, must show a selection,
            // otherwise the field could never get a value from it.
            if (!cbx.Enabled && cbx.SelectedIndex == -1)
            {
                throw new ArgumentException(String.Format("Control {0} is disabled and no default value specified for field {1}",
                    cbx.Name, SchemaPath));
            }

            // Hooked only after the initial selection, so that setup does not write back into the
            // field.
            cbx.SelectedIndexChanged += ComboSelectedIndexChanged;
            m_AttachedControls.Add(cbx, field);
        }

        private void ComboSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbx = (ComboBox)sender;
            try
            {
                IComboBoxSupportHandler<T> field = (IComboBoxSupportHandler<T>)m_AttachedControls[cbx];
                // Assigns only when the field is null or the selection differs, which stops a loop
                // between this handler and ControlFieldValueChanged.
                if (!(!IsNull && field.ControlValueToFieldValue(cbx.SelectedItem).CompareTo(Value) == 0))
                    Value = field.ControlValueToFieldValue(cbx.SelectedItem);
            }
            catch (Exception ex)
            {
                // Conversion or validation failures, including the ArgumentException from the
                // Value setter, are logged and swallowed, so the combo can keep showing a value
                // the field rejected.
                Log.LogError(ex, "Error reflecting changes in ComboBox '{0}' into field '{1}'",
                    cbx.Name, SchemaPath);
            }
        }

        protected internal void AttachEdit(TextBox edit, IControlSupportHandler<T> field, ElementFlags flags, bool bind, System.ComponentModel.IContainer components)
        {
            // The text box starts from the default, not from the current value.
            if (Descriptor.DefaultValueSpecified)
                edit.Text = field.FieldValueToControlValue(DefaultValue).ToString();

            // Any allowed-value list makes the text read-only, whatever its size.
            if (Descriptor.AllowedValuesSpecified)
                edit.ReadOnly = true;

            // A read-only box with no default text would leave the field impossible to fill.
            if (edit.ReadOnly && edit.TextLength == 0)
            {
                throw new ArgumentException(String.Format("Control {0} is disabled and no default value specified for field {1}",
                    edit.Name, SchemaPath));
            }

            // Bound mode: Text is tied to ValueUnsafe with formatting on and updated on each
            // property change, and the BindingEx carries whether the field is required.
            if (bind)
            {
                Binding newBinding = new Binding("Text", this, "ValueUnsafe", true, DataSourceUpdateMode.OnPropertyChanged);
                edit.DataBindings.Add(newBinding);
                BindingEx newEx = new BindingEx(newBinding);
                newEx.RequiredField = Mandatory;
                m_BindersEx.Add(edit, newEx);
            }
            else
            {
                // Unbound mode relies on the TextChanged handler; a mandatory field also gets a
                // required binding so LocateValidator still returns a validator for it.
                edit.TextChanged += EditTextChanged;
                if (Mandatory)
                {
                    Binding newBinding = new Binding("Text", this, "ValueUnsafe", true, DataSourceUpdateMode.OnPropertyChanged);
                    edit.DataBindings.Add(newBinding);
                    BindingEx newEx = new BindingEx(newBinding);
                    newEx.RequiredField = true;
                    m_BindersEx.Add(edit, newEx);
                }
            }

            m_AttachedControls.Add(edit, field);
        }

        private void EditTextChanged(object sender, EventArgs e)
        {
            TextBox tbx = (TextBox)sender;
            try
            {
                IControlSupportHandler<T> field = m_AttachedControls[tbx];
                T newValue = field.ControlValueToFieldValue(tbx.Text);
                // Same guard as the combo handler; text that fails to convert is logged and the
                // field keeps its last value.
                if (!(!IsNull && newValue.CompareTo(Value) == 0))
                    Value = newValue;
            }
            catch (Exception ex)
            {
                Log.LogError(ex, "Error reflecting changes in TextBox '{0}' into field '{1}'",
                    tbx.Name, SchemaPath);
            }
        }

        protected internal void AttachCheckBox(CheckBox check, ICheckBoxSupportHandler<T> field, ElementFlags flags)
        {
            // Shows the current value, else the default; the handler's converted result must be a
            // bool.
            if (!IsNull)
                check.Checked = (bool)field.FieldValueToControlValue(Value);
            else if (Descriptor.DefaultValueSpecified)
                check.Checked = (bool)field.FieldValueToControlValue(DefaultValue);

            // Any allowed-value list locks the check box, which then needs a default to be valid.
            if (Descriptor.AllowedValuesSpecified)
                check.Enabled = false;

            if (!check.Enabled && !Descriptor.DefaultValueSpecified)
            {
                throw new ArgumentException(String.Format("Control {0} is disabled and no default value specified for field {1}",
                    check.Name, SchemaPath));
            }

            check.CheckedChanged += CheckBoxCheckedChanged;
            m_AttachedControls.Add(check, field);
        }

        private void CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            CheckBox check = (CheckBox)sender;
            try
            {
                IControlSupportHandler<T> field = m_AttachedControls[check];
                // The Checked state is passed boxed to the handler's conversion, with the same
                // guard as the other handlers.
                T newValue = field.ControlValueToFieldValue(check.Checked);
                if (!(!IsNull && newValue.CompareTo(Value) == 0))
                    Value = newValue;
            }
            catch (Exception ex)
            {
                Log.LogError(ex, "Error reflecting changes in CheckBox '{0}' into field '{1}'",
                    check.Name, SchemaPath);
            }
        }

        protected internal void AttachMaskedTextBox(MaskedTextBox edit, IControlSupportHandler<T> field, ElementFlags flags, System.ComponentModel.IContainer components)
        {
            if (Descriptor.DefaultValueSpecified)
                edit.Text = field.FieldValueToControlValue(DefaultValue).ToString();

            if (Descriptor.AllowedValuesSpecified)
                edit.ReadOnly = true;

            if (edit.ReadOnly && edit.TextLength == 0)
            {
                throw new ArgumentException(String.Format("Control {0} is disabled and no default value specified for field {1}",
                    edit.Name, SchemaPath));
            }

            // Always bound, with no change handler: the control's Value property is tied to
            // ValueUnsafe, and the format string argument is passed only for mandatory fields.
            Binding newBinding = new Binding("Value", this, "ValueUnsafe", true, DataSourceUpdateMode.OnPropertyChanged, "", Mandatory ? "|r" : "");
            edit.DataBindings.Add(newBinding);
            BindingEx newEx = new BindingEx(newBinding);
            m_BindersEx.Add(edit, newEx);

            m_AttachedControls.Add(edit, field);
        }

        protected void AttachDateTimePicker(CommonLibrary.Gui.Controls.DateTimePickerNullable picker, IDateTimeSupportHandler<T> field, ElementFlags flags, IContainer components)
        {
            // The Date flag switches the picker to the short date format.
            if ((flags & ElementFlags.Date) != 0)
                picker.Format = DateTimePickerFormat.Short;

            // A default at or below DateTimePicker.MinDateTime, such as a 0 default converted to
            // DateTime.MinValue, is not applied, since a picker rejects values below that limit.
            if (Descriptor.DefaultValueSpecified && field.FieldToDateTimeValue(DefaultValue) > DateTimePicker.MinDateTime)
                picker.Value = field.FieldToDateTimeValue(DefaultValue);

            if (Descriptor.AllowedValuesSpecified)
            {
                // A picker cannot offer a choice, so more than one allowed value is rejected and a
                // single allowed value locks it.
                if (Descriptor.AllowedValues.Count > 1)
                    throw new ArgumentException("Invalid control type");
                picker.Enabled = false;
            }

            picker.NullValueString = Localizer.GetString("#DateTimeNotSetString");
            // Here the control property is ValueUnsafe on the picker and the data member is
            // AsDateTime on this field, so the subclass must expose AsDateTime, as UInt64Field
            // does; the localized not-set text is the null value.
            Binding newBinding = new Binding("ValueUnsafe", this, "AsDateTime", true,
                DataSourceUpdateMode.OnPropertyChanged, Localizer.GetString("#DateTimeNotSetString"),
                Mandatory ? "|r" : "");
            picker.DataBindings.Add(newBinding);
            BindingEx newEx = new BindingEx(newBinding);
            // DateTime.MinValue on the field side and 0 on the control side are set as the null
            // values, matching the 0-to-MinValue mapping of the date handlers.
            newEx.DataSourceNullValue = DateTime.MinValue;
            newEx.ControlNullValue = 0;
            m_BindersEx.Add(picker, newEx);

            m_AttachedControls.Add(picker, field);
        }

        /// <summary>
        /// Returns the BindingEx for bound controls and null for event-driven ones such as combos,
        /// check boxes and unbound optional text boxes.
        /// </summary>
        protected BindingEx LocateValidator(Control control)
        {
            if (m_BindersEx.ContainsKey(control))
                return m_BindersEx[control];
            else
                return null;
        }

        internal override void DetachAllControls()
        {
            if (m_AttachedControls.Keys.Count != 0)
            {
                // Keys are copied first because DetachControl removes entries, which would break
                // enumeration of the live dictionary.
                Control[] controls = new Control[m_AttachedControls.Keys.Count];
                m_AttachedControls.Keys.CopyTo(controls, 0);
                foreach (Control ctrl in controls)
                    DetachControl(ctrl);
            }
        }

        /// <summary>
        /// Pushes the current value into each attached control, writing only when the control's
        /// converted value differs, so the control's own change handler is not fired for nothing.
        /// </summary>
        private void ControlFieldValueChanged(Field sender)
        {
            foreach (var item in m_AttachedControls)
            {
                try
                {
                    Control ctrl = item.Key;
                    IControlSupportHandler<T> field = item.Value;
                    // A null field is only logged here; the Value reads below then throw and are
                    // caught, except in the TextBox branch, which checks IsNull first.
                    if (IsNull)
                        Log.LogDebug("Attemp to display field with IsNull = true");

                    if (ctrl is ComboBox)
                    {
                        ComboBox cbx = (ComboBox)ctrl;
                        IComboBoxSupportHandler<T> cbxField = (IComboBoxSupportHandler<T>)field;
                        if (cbxField.ControlValueToFieldValue(cbx.SelectedItem).CompareTo(Value) != 0)
                            cbx.SelectedItem = cbxField.FieldValueToControlValue(Value);
                    }
                    else if (ctrl is TextBox)
                    {
                        TextBox edit = (TextBox)ctrl;
                        if (!IsNull && field.ControlValueToFieldValue(edit.Text).CompareTo(Value) != 0)
                            edit.Text = (string)field.FieldValueToControlValue(Value);
                    }
                    else if (ctrl is CheckBox)
                    {
                        CheckBox chk = (CheckBox)ctrl;
                        if (field.ControlValueToFieldValue(chk.Checked).CompareTo(Value) != 0)
                            chk.Checked = (bool)field.FieldValueToControlValue(Value);
                    }
                    else if (ctrl is CommonLibrary.Gui.Controls.DateTimePickerNullable)
                    {
                        // Nullable pickers are kept in step by their data binding, so no direct
                        // write is made.
                        return;
                    }
                    else if (ctrl is DateTimePicker)
                    {
                        DateTimePicker picker = (DateTimePicker)ctrl;
                        IDateTimeSupportHandler<T> dtField = (IDateTimeSupportHandler<T>)field;
                        if (dtField.DateTimeToFieldValue(picker.Value).CompareTo(Value) != 0)
                            picker.Value = dtField.FieldToDateTimeValue(Value);
                    }
                    else
                        throw new NotSupportedException();
                }
                catch (Exception ex)
                {
                    // Failures, including a null-field read or an unsupported control type, are
                    // logged per control and the loop moves on to the next one.
                    Log.LogError(ex, "Error reflecting changes in Field {1} into control '{0}'", item.Key.Name, SchemaPath);
                }
            }
        }
        #endregion
    }
}
