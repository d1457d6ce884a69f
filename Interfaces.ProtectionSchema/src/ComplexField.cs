using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

namespace Interfaces.ProtectionSchema
{
    using CommonLibrary;
    using CommonLibrary.Gui;

    /// <summary>
    /// Represents a generic structure that has a list of sub fields of differnet types. This field does not have a value associated with it per-se, it simply represents a sturctured data type. 
    /// </summary>
    /// <remarks>This class acts as a 'collection' of fields. It can be represented and accessed via an IEnumerable interface that refrences all fields contained in this complex field. <br></br>
    /// All naming conventions are prefixed by one of three terms indicating whether this method is allowed to create or read referenced fields; Create, Read, Get.
    /// </remarks>
    public class ComplexField : Field, IEnumerable<Field>, IFieldSelector
    {
        private FieldMap m_Fields = new FieldMap();
        private FieldMap m_DependsOnFields = new FieldMap();

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="descriptor"></param>
        /// <remarks>Also creates all sub-fields for this field (a complete hierarchy of all subfields is created)</remarks>
        public ComplexField(ComplexFieldDescriptor descriptor)
            : base(descriptor)
        {
            // create a full hierarchy by walking the schema and creating all fields
            foreach (FieldDescriptor subField in descriptor.Fields.Values)
                CreateSubField(subField);
        }

        /// <summary>
        /// Fills in sub-fields that the other field has but this one has not created yet, then
        /// recurses into every complex sub-field. A name is added only if this field's own
        /// descriptor also defines it, so names known only to the other schema are skipped.
        /// Existing values are not copied.
        /// </summary>
        internal void MergeWithField(ComplexField field)
        {
            FieldDescriptorMap d = Descriptor.Fields;
            foreach (KeyValuePair<string,FieldDescriptor> fd in field.Descriptor.Fields)
            {
                Field subField;

                // A sub-field may already exist here because of the constructor or an earlier
                // merge. Reuse it in that case so its event subscriptions are not duplicated.
                if (!m_Fields.ContainsKey(fd.Key))
                {
                    if (!d.ContainsKey(fd.Key))
                        continue;

                    subField = CreateSubField(fd.Value);
                }
                else
                    subField = m_Fields[fd.Key];

                ComplexField complexField = subField as ComplexField;

                if (complexField != null)
                {
                    // The recursion assumes the other field holds a ComplexField under the same
                    // key. If it is missing, the indexer fails; if it has another type, the cast
                    // fails.
                    complexField.MergeWithField((ComplexField)field.m_Fields[fd.Key]);
                }
            }
        }

        /// <summary>
        /// Creates the sub-field from its descriptor, registers it under the descriptor name and
        /// wires its events to this parent. This is the only place in this class where sub-fields
        /// are added to m_Fields and hooked up.
        /// </summary>
        private Field CreateSubField(FieldDescriptor fd)
        {
            Field subField = fd.CreateField();

            // notifiy on any changes
            subField.FieldValueChanged += new OnFieldValueChanged(OnChildFieldValueChanged);
            // Any child creation reaches this parent, which records the child as a dependency and
            // marks this field non-null.
            subField.FieldCreated += new OnFieldCreated(OnDependentFieldCreated);

            // Destroy notifications are only needed when this parent is optional, because only
            // then does it track its optional children in m_DependsOnFields.
            if (!Mandatory)
            {
                subField.FieldDestroyed += new OnFieldDestroyed(OnDependentFieldDestroyed);
            }
            m_Fields.Add(fd.Name, subField);
            // A mandatory child of an optional parent gets a separate destroy handler.
            if (subField.Mandatory && !Mandatory)
            {
                // this is a manatory field but the parent field is not
                subField.FieldDestroyed += new OnFieldDestroyed(OnMandatoryFieldDestroyed);
            }

            // if it's an array field (collection) then hook on notifications for add/remove events on its children
            if (subField is ArrayField)
            {
                ((ArrayField)subField).FieldAdded += new ArrayField.OnFieldOperation(OnArrayFieldAdded);
                ((ArrayField)subField).FieldRemoved += new ArrayField.OnFieldOperation(OnArrayFieldRemoved);
            }

            return subField;
        }

        #region FieldNotifier

        /// <summary>
        /// Hooks a newly added array element so its value changes bubble up through this field.
        /// </summary>
        void OnArrayFieldAdded(Field f)
        {
            f.FieldValueChanged += new OnFieldValueChanged(OnChildFieldValueChanged);
        }

        /// <summary>
        /// Removing a freshly built delegate works because delegate equality compares the target
        /// and the method. This detaches the handler added in OnArrayFieldAdded.
        /// </summary>
        void OnArrayFieldRemoved(Field f)
        {
            f.FieldValueChanged -= new OnFieldValueChanged(OnChildFieldValueChanged);
        }

        /// <summary>
        /// Keeps m_DependsOnFields in step with the optional children that still exist.
        /// </summary>
        void OnDependentFieldDestroyed(Field sender)
        {
            m_DependsOnFields.Remove(sender.Name);
        }

        void OnMandatoryFieldDestroyed(Field sender)
        {
        }

        /// <summary>
        /// An optional child is recorded as a dependency only when this parent is also optional.
        /// The ContainsKey check stops a repeated creation event from adding a duplicate key.
        /// </summary>
        void OnDependentFieldCreated(Field sender)
        {
            if (!Mandatory)
                if (!sender.Mandatory)
                    if (!m_DependsOnFields.ContainsKey(sender.Name))
                        m_DependsOnFields.Add(sender.Name, sender);

            // Creating any child means this structure now holds data, so the parent stops being
            // null. This lets a value set deep in the tree become visible up the chain.
            if (IsNull)
            {
                IsNull = false;
            }
        }

        /// <summary>
        /// Forwards any child change as a change of this field, so notifications travel up to the
        /// root.
        /// </summary>
        void OnChildFieldValueChanged(Field sender)
        {
            NotifyFieldValueChanged();
        }

        #endregion

        internal ComplexFieldDescriptor Descriptor
        {
            get { return (ComplexFieldDescriptor)FieldDescriptor; }
        }

        /// <summary>
        /// Produces an indented dump of the tree. For example, indent 1 prefixes this field's lines
        /// with one tab and prints each child at indent 2.
        /// </summary>
        internal override string ToString(int indent)
        {
            string prefix = new string('\t', indent);
            string str = prefix + "ComplexField '" + Name + "':\n" +
                         prefix + "\tIsNull: " + IsNull + "\n" +
                         prefix + "\tMandatory: " + Descriptor.Mandatory + "\n\n";

            foreach (Field f in m_Fields.Values)
                str += f.ToString(indent + 1);

            return str;
        }

        /// <summary>
        /// Resets this field and every sub-field recursively. Only mandatory structures start out
        /// non-null; an optional one becomes null until a child is created or set.
        /// </summary>
        public override void Reset()
        {
            Log.LogDebug("->Reset {0}", SchemaPath);
            // This is set before the children are reset. A child reset that raises creation or
            // change events can therefore still affect the parent's state before base.Reset runs.
            IsNull = !Descriptor.Mandatory;

            // reset all child fields
            foreach (Field field in m_Fields.Values)
                field.Reset();

            // reset current field
            base.Reset();
            Log.LogDebug("<-Reset {0}", SchemaPath);
        }

        #region Controls

        /// <summary>
        /// A complex field has no control of its own; only its simple sub-fields bind to controls.
        /// </summary>
        internal override ControlType GuessControlType(ElementFlags flags)
        {
            throw new NotSupportedException();
        }

        internal override CommonLibrary.Gui.BindingEx AttachControl(Control control, ElementFlags flags, System.ComponentModel.IContainer components)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Detaching walks the whole hierarchy, because controls can only be attached to leaf
        /// fields.
        /// </summary>
        internal override void DetachAllControls()
        {
            foreach (Field subfield in m_Fields.Values)
            {
                subfield.DetachAllControls();
            }
        }

        public override void DetachControl(Control control)
        {
            throw new NotSupportedException();
        }
        
        #endregion

        #region Copies

        /// <summary>
        /// Copies recursively by key. The source must be a ComplexField, or the cast throws. Every
        /// key in the source must also exist here, or the indexer fails.
        /// </summary>
        public override void CopyValueFrom(Field field, bool suppressChangeNotification)
        {
            ComplexField complexField = (ComplexField)field;

            foreach (KeyValuePair<string, Field> kvp in complexField.m_Fields)
                m_Fields[kvp.Key].CopyValueFrom(kvp.Value, suppressChangeNotification);

            // Children are copied first so the base copy, with its notification, runs after the
            // sub-values are in place.
            base.CopyValueFrom(field, suppressChangeNotification);
        }

        #endregion

        /// <summary>
        /// An IEnumerable interface of all simple sub fields contained in this complex field.
        /// </summary>
        public IEnumerable<Field> SimpleFields
        {
            // Anything that is not a ComplexField counts as simple here, so array fields are
            // returned too.
            get
            {
                foreach (Field f in m_Fields.Values)
                {
                    if (f as ComplexField == null)
                        yield return f;
                }
            }
        }

        /// <summary>
        /// An IEnumerable interface of all complex sub fields contained in this complex field
        /// </summary>
        public IEnumerable<Field> ComplexFields
        {
            get
            {
                foreach (Field f in m_Fields.Values)
                {
                    if (f as ComplexField != null)
                        yield return f;
                }
            }
        }

        #region Enumerable class

        /// <summary>
        /// Implmentation of IEnumerable interface
        /// </summary>
        /// <returns>An IEnumerabe interface to all sub fields in this complex field</returns>
        IEnumerator<Field> IEnumerable<Field>.GetEnumerator()
        {
            return m_Fields.Values.GetEnumerator();
        }

        /// <summary>
        /// Implmentation of IEnumerable interface
        /// </summary>
        /// <returns>An IEnumerabe interface to all sub fields in this complex field</returns>
        public IEnumerator GetEnumerator()
        {
            return m_Fields.Values.GetEnumerator();
        }

        #endregion

        #region Process Fields

        /// <summary>
        /// Searches this complex class for the field specified by the path protovided, if not found it will create the field and all the intermediate fields
        /// </summary>
        /// <param name="path">The schema path to the field that needs to be returned, the requested field must be a ComplexField type</param>
        /// <returns>The complex field requested by the path provided and all intermediate complex fields</returns>
        public ComplexField CreateComplexField(string path)
        {
            // With Create, every complex field along the path, including the target, is marked
            // non-null.
            return ProcessComplexField(path, ProcessFieldOptions.Create);
        }

        #region Read Fields


        /// <summary>
        /// Searches this complex field to find the field specified by the path that was provided and returns that field (hierarchically). If the requested filed or any intermediate field is not found
        /// </summary>
        /// <param name="path">The schema path to the field, the requested filed must be a ComplexField Type</param>
        /// <returns>The requested complex field and all the intermediate complex fields this method encounteres on its way to that field</returns>
        /// <remarks>Neither the requested field nor any intermediate field can be null. This method does not create any new fields.</remarks>
        public ComplexField ReadComplexField(string path)
        {
            // With Read, this returns null if any level on the path is null. It throws
            // ArgumentException if a name is not defined in the schema.
            return ProcessComplexField(path, ProcessFieldOptions.Read);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided then returns that field (hierarchically)
        /// </summary>
        /// <param name="path">The schema path to the field, the requested field must be a ComplexField type</param>
        /// <returns>The requested complex field and all the intermediate complex fields this method encounters on its way to that field</returns>
        public ComplexField GetComplexField(string path)
        {
            // With Get, this returns null for an unknown name and ignores IsNull. Nothing is
            // marked non-null.
            return ProcessComplexField(path, ProcessFieldOptions.Get);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided then returns that field (hierarchically)
        /// </summary>
        /// <param name="path">The schema path to the field, the requested field must be a ComplexField Type</param>
        /// <returns>The requested complex field and all the intermediate complex fields this method encounters on its way to that field</returns>
        public ArrayField GetArrayField(string path)
        {
            return ProcessArrayField(path, ProcessFieldOptions.Get);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided then returns that field (hierarchically)
        /// </summary>
        /// <param name="path">The path to the field</param>
        /// <returns>The requested complex field and all the intermediate complex fields encountered on the way</returns>
        /// <remarks>All fields must be already created and not null for this method to return a valid result.</remarks>
        public ArrayField ReadArrayField(string path)
        {
            return ProcessArrayField(path, ProcessFieldOptions.Read);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided, if not found it will create the field and all the intermediate fields
        /// </summary>
        /// <param name="path">The schema path to the field that needs to be returned, the requested field must be an ArrayField type</param>
        /// <remarks>The requested field must be an array type field</remarks>
        /// <returns>The Array field requested by the path provided and all complex fields in the path</returns>
        public ArrayField CreateArrayField(string path)
        {
            return ProcessArrayField(path, ProcessFieldOptions.Create);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided, if not found it will create the field and all the intermediate fields
        /// </summary>
        /// <param name="path">The schema path to the field, if the field is not found this method will create that field and all the intermediate fields. The requested field must be a UInt64Field Type</param>
        /// <returns>The UInt64 field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields in the specified path will be created and assigned a value</remarks>
        public UInt64Field CreateUInt64Field(string path)
        {
            return (UInt64Field)ProcessSimpleField<UInt64>(path, ProcessFieldOptions.Create);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided, if not found it will create the field and all the intermediate fields
        /// </summary>
        /// <param name="path">The schema path to the field, if the field is not found this method will create that field and all the intermediate fields. The requested field must be a StringField Type</param>
        /// <returns>The string field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields in the specified path will be created and assigned a value</remarks>
        public StringField CreateStringField(string path)
        {
            return (StringField)ProcessSimpleField<string>(path, ProcessFieldOptions.Create);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided, if not found it will create the field and all the intermediate fields
        /// </summary>
        /// <param name="path">The schema path to the field, if the field is not found this method will create that field and all the intermediate fields. The requested field must be a BooleanField Type</param>
        /// <returns>The boolean field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields in the specified path will be created and assigned a value</remarks>
        public BooleanField CreateBooleanField(string path)
        {
            return (BooleanField)ProcessSimpleField<Boolean>(path, ProcessFieldOptions.Create);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided, if not found it will create the field and all the intermediate fields
        /// </summary>
        /// <param name="path">The schema path to the field, if the field is not found this method will create that field and all the intermediate fields. The requested field must be a UInt32Field Type</param>
        /// <returns>The UInt32 field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields in the specified path will be created and assigned a value</remarks>
        public UInt32Field CreateUInt32Field(string path)
        {
            return (UInt32Field)ProcessSimpleField<UInt32>(path, ProcessFieldOptions.Create);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided, if not found it will create the field and all the intermediate fields
        /// </summary>
        /// <param name="path">The schema path to the field, if the field is not found this method will create that field and all the intermediate fields. The requested field must be a EnumField Type</param>
        /// <returns>The enum field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields in the specified path will be created and assigned a value</remarks>
        public EnumField CreateEnumField(string path)
        {
            return (EnumField)ProcessSimpleField<EnumValue>(path, ProcessFieldOptions.Create);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a UInt64Field Type</param>
        /// <returns>The UInt64 field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields must already be created and have a value differnet than null for this method to return a valid result.</remarks>
        public UInt64Field ReadUInt64Field(string path)
        {
            return (UInt64Field)ProcessSimpleField<UInt64>(path, ProcessFieldOptions.Read);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a StringField Type</param>
        /// <returns>The string field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields must already be created and have a value differnet than null for this method to return a valid result.</remarks>
        public StringField ReadStringField(string path)
        {
            return (StringField)ProcessSimpleField<string>(path, ProcessFieldOptions.Read);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a BooleanField Type</param>
        /// <returns>The boolean field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields must already be created and have a value differnet than null for this method to return a valid result.</remarks>
        public BooleanField ReadBooleanField(string path)
        {
            return (BooleanField)ProcessSimpleField<Boolean>(path, ProcessFieldOptions.Read);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a UInt32Field Type</param>
        /// <returns>The UInt32 field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields must already be created and have a value differnet than null for this method to return a valid result.</remarks>
        public UInt32Field ReadUInt32Field(string path)
        {
            return (UInt32Field)ProcessSimpleField<UInt32>(path, ProcessFieldOptions.Read);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a EnumField Type</param>
        /// <returns>The Enum (integer) field requested by the path provided and all intermediate complex fields</returns>
        /// <remarks>All fields must already be created and have a value differnet than null for this method to return a valid result.</remarks>
        public EnumField ReadEnumField(string path)
        {
            return (EnumField)ProcessSimpleField<EnumValue>(path, ProcessFieldOptions.Read);
        }
        #endregion

        #region Get Fields

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a UInt64Field type</param>
        /// <returns>The UInt64 field requested by the path provided and all intermediate complex fields</returns>
        public UInt64Field GetUInt64Field(string path)
        {
            return (UInt64Field)ProcessSimpleField<UInt64>(path, ProcessFieldOptions.Get);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a StringField Type</param>
        /// <returns>The string field requested by the path provided and all intermediate complex fields</returns>
        public StringField GetStringField(string path)
        {
            return (StringField)ProcessSimpleField<string>(path, ProcessFieldOptions.Get);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a BooleanField Type</param>
        /// <returns>The boolean field requested by the path provided and all intermediate complex fields</returns>
        public BooleanField GetBooleanField(string path)
        {
            return (BooleanField)ProcessSimpleField<Boolean>(path, ProcessFieldOptions.Get);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be a UInt32 Type</param>
        /// <returns>The UInt32 field requested by the path provided and all intermediate complex fields</returns>
        public UInt32Field GetUInt32Field(string path)
        {
            return (UInt32Field)ProcessSimpleField<UInt32>(path, ProcessFieldOptions.Get);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested filed must be a EnumField type</param>
        /// <returns>The Enum (integer) field requested by the path provided and all intermediate complex fields</returns>
        public EnumField GetEnumField(string path)
        {
            return (EnumField)ProcessSimpleField<EnumValue>(path, ProcessFieldOptions.Get);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided
        /// </summary>
        /// <param name="path">The schema path to the field. The requested field must be SimpleField Type</param>
        /// <returns>The simple field requested by the path provided and all intermediate field required to get at the requested field</returns>
        public Field GetSimpleField(string path)
        {
            // Each call builds a new SchemaPath, because resolving a path advances it and it
            // cannot be reused.
            return GetSimpleField(new SchemaPath(path));
        }

        /// <summary>
        /// Processes this complex field to find the field specified by the path then returns that field (hierarchically)
        /// </summary>
        /// <param name="path">The schema path to the field, the requested filed must be a ComplexField type</param>
        /// <param name="options">ProcessFieldOptions to use when processing this field</param>
        /// <returns>The requested complex field and all the intermediate complex fields this method encounters on its way to that field</returns>
        private ComplexField ProcessComplexField(string path, ProcessFieldOptions options)
        {
            return ProcessComplexField(new SchemaPath(path), options);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path then returns that field (hierarchically)
        /// </summary>
        /// <typeparam name="T">The type of field that is requested</typeparam>
        /// <param name="path">The schema path to the field, the requested filed must be a simple field type</param>
        /// <param name="options">ProcessFieldOptions to use when processing this field</param>
        /// <returns>The requested simple field and all the intermediate complex fields this method encounters on its way to that field</returns>
        private SimpleField<T> ProcessSimpleField<T>(string path, ProcessFieldOptions options) where T : IComparable<T>
        {
            return ProcessSimpleField<T>(new SchemaPath(path), options);
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path then returns that field (hierarchically)
        /// </summary>
        /// <param name="path">The schema path to the field, the requested filed must be a ComplexField type</param>
        /// <param name="options">ProcessFieldOptions to use when processing this field</param>
        /// <returns>The requested complex field and all the intermediate complex fields this method encounters on its way to that field</returns>
        private ArrayField ProcessArrayField(string path, ProcessFieldOptions options)
        {
            return ProcessArrayField(new SchemaPath(path), options);
        }
        #endregion

        /// <summary>
        /// Resolves one path part per level. For example, for "A/B/Arr" it checks A here, then B
        /// inside A, then returns Arr from B. Unknown names give null for Get and throw for Read
        /// and Create. A wrong field type always throws.
        /// </summary>
        internal ArrayField ProcessArrayField(SchemaPath path, ProcessFieldOptions options)
        {
            // The lookup is by name only. It succeeds only for sub-fields created from this
            // field's descriptor.
            if (!(m_Fields.ContainsKey(path.CurrentPart)))
            {
                if (options != ProcessFieldOptions.Get)
                    throw new ArgumentException(String.Format("Invalid path or field was not found - '{0}'", path));
                else
                    return null;
            }

            ArrayField arrayField;

            if (path.EndOfPath)
            {
                if (!(m_Fields[path.CurrentPart] is ArrayField))
                {
                    throw new ArgumentException(String.Format("Invalid field type requested (field type={0}, requested type=ArrayField)", m_Fields[path.CurrentPart].GetType()));
                }

                arrayField = (ArrayField)m_Fields[path.CurrentPart];                
            }
            else
            {
                if (!(m_Fields[path.CurrentPart] is ComplexField))
                {
                    throw new ArgumentException(String.Format("Invalid field type requested (field type={0}, requested type=ComplexField)", m_Fields[path.CurrentPart].GetType()));
                }
                ComplexField nextLevel = (ComplexField)m_Fields[path.CurrentPart];
                // A null intermediate level means nothing below it has data, so Read stops here
                // instead of descending.
                if (options == ProcessFieldOptions.Read)
                    if (nextLevel.IsNull)
                        return null; // hiereachy does not exist

                // The path is shared and mutable. It must be advanced before the recursive call so
                // the next level sees its own part.
                path.Advance();
                arrayField = nextLevel.ProcessArrayField(path, options);
            }

            if (options == ProcessFieldOptions.Read)
                if (arrayField == null || arrayField.IsNull)
                    return null;

            // Create marks each level non-null as the recursion unwinds, so the whole chain from
            // the target up to this field becomes non-null. No new fields are built here; they all
            // exist from construction.
            if (options == ProcessFieldOptions.Create)
            {
                if (arrayField != null)
                {
                    IsNull = false;
                    arrayField.IsNull = false;
                }
            }

            return arrayField;
        }

        /// <summary>
        /// A lenient lookup. It returns null for any unknown name and never changes IsNull. Any
        /// final type is accepted, including complex and array fields. It still throws if an
        /// intermediate part is not a ComplexField.
        /// </summary>
        internal Field GetSimpleField(SchemaPath path)
        {
            Field field = null;

            if (!(m_Fields.ContainsKey(path.CurrentPart)))
                return null;
            
            if (path.EndOfPath)
            {
                field = m_Fields[path.CurrentPart];
            }
            else
            {
                if (!(m_Fields[path.CurrentPart] is ComplexField))
                {
                    throw new ArgumentException(String.Format("Invalid field type requested (field type={0}, requested type=ComplexField)", m_Fields[path.CurrentPart].GetType()));
                }
                ComplexField nextLevel = (ComplexField)m_Fields[path.CurrentPart];                
                path.Advance();
                field = nextLevel.GetSimpleField(path);
            }
            return field;
        }

        /// <summary>
        /// Processes this complex field to find the field specified by the path then returns that field (hierarchically)
        /// </summary>
        /// <typeparam name="T">The type of field that is requested</typeparam>
        /// <param name="path">The schema path to the field, the requested filed must be a simple field type</param>
        /// <param name="options">ProcessFieldOptions to use when processing this field</param>
        /// <returns>The requested simple field and all the intermediate complex fields this method encounters on its way to that field</returns>
        internal SimpleField<T> ProcessSimpleField<T>(SchemaPath path, ProcessFieldOptions options) where T : IComparable<T>
        {
            // Same walk as ProcessArrayField, but the final field must be exactly SimpleField<T>.
            // Asking for UInt32 on a UInt64 field throws instead of converting.
            if (!(m_Fields.ContainsKey(path.CurrentPart)))
            {
                if (options != ProcessFieldOptions.Get)
                    throw new ArgumentException(String.Format("Invalid path or field was not found - '{0}'", path));
                return null;
            }

            SimpleField<T> simpleField;

            if (path.EndOfPath)
            {
                if (!(m_Fields[path.CurrentPart] is SimpleField<T>))
                {
                    throw new ArgumentException(String.Format("Invalid field type requested (field type={0}, requested type={1})", m_Fields[path.CurrentPart].GetType(), typeof(SimpleField<T>)));
                }
                simpleField = (SimpleField<T>)m_Fields[path.CurrentPart];
            }
            else
            {
                if (!(m_Fields[path.CurrentPart] is ComplexField))
                {
                    throw new ArgumentException(String.Format("Invalid field type requested (field type={0}, requested type=ComplexField)", m_Fields[path.CurrentPart].GetType()));
                }
                ComplexField nextLevel = (ComplexField)m_Fields[path.CurrentPart];
                if (options == ProcessFieldOptions.Read)
                    if (nextLevel.IsNull)
                        return null; // hiereachy does not exist

                path.Advance();
                simpleField = nextLevel.ProcessSimpleField<T>(path, options);
            }

            // Read treats a field that exists but holds no value the same as an absent one and
            // returns null.
            if (options == ProcessFieldOptions.Read)
                if (simpleField == null || simpleField.IsNull)
                    return null;
            
            // Setting IsNull false on the leaf and on this level, at every recursion depth, makes
            // a path such as "A/B/Leaf" non-null all the way down.
            if (options == ProcessFieldOptions.Create)
            {
                if (simpleField != null)
                {
                    IsNull = false;
                    simpleField.IsNull = false;
                }
            }

            return simpleField;
        }

        /// <summary>
        /// Searches this complex field to find the field specified by the path provided then returns that field (hierarchically)
        /// </summary>
        /// <param name="path">The schema path to the field, the requested filed must be a ComplexField type</param>
        /// <param name="options">ProcessFieldOptions to use when processing this field</param>
        /// <returns>The requested complex field and all the intermediate complex fields this method encounters on its way to that field</returns>
        internal ComplexField ProcessComplexField(SchemaPath path, ProcessFieldOptions options)
        {
            // Unlike the simple and array variants, the null check here applies to the current
            // field itself. Read therefore also returns null when the target is null, not only
            // when an intermediate level is.
            if (!(m_Fields.ContainsKey(path.CurrentPart)))
            {
                if (options != ProcessFieldOptions.Get)
                    throw new ArgumentException(String.Format("Invalid path or field was not found - '{0}'", path));
                return null;
            }

            if (!(m_Fields[path.CurrentPart] is ComplexField))
            {
                throw new ArgumentException(String.Format("Invalid field type requested (field type={0}, requested type=ComplexField)", m_Fields[path.CurrentPart].GetType()));
            }

            ComplexField complexField = (ComplexField)m_Fields[path.CurrentPart];

            if (options == ProcessFieldOptions.Read)
                if (complexField.IsNull)
                    return null; // hiereachy does not exist

            // At the end of the path, the field just looked up is the result and no further
            // descent is needed.
            if (!path.EndOfPath)
            {
                path.Advance();
                complexField = complexField.ProcessComplexField(path, options);
            }

            // complexField can be null only under Get. For Create, a missing part throws before
            // this point.
            if (options == ProcessFieldOptions.Create)
            {
                if (complexField != null)
                {
                    IsNull = false;
                    complexField.IsNull = false;
                }
            }

            return complexField;
        }

        #endregion

        /// <summary>
        /// Sreialize this complex field to the xml writer, recursively serializes all the fields it contains.
        /// </summary>
        /// <param name="writer">The xml writer to which the field should be saved</param>
        /// <param name="notifier">Process notifier to use when serializing</param>
        internal override void WriteXml(XmlWriter writer, IProcessNotifier notifier, SerializationFlags flags)
        {
            // When only builder-visible fields are requested, an invisible structure is skipped
            // together with all its children.
            if ((flags & SerializationFlags.OnlyBuilderVisibleFields) != 0)
            {
                if (!Descriptor.BuilderVisible)
                {
                    Log.LogDebug("->Skipping serialization of field {0}", SchemaPath);
                    return;
                }
            }

            Log.LogDebug("->Serialize {0}", SchemaPath);


            // A null mandatory structure writes nothing. The notifier decides whether saving
            // continues: returning false aborts with OperationAbortedException. Without a
            // notifier, the field is only logged and skipped.
            if (IsNull && Descriptor.Mandatory)
            {// the field is mandatory but the value is null

                Log.LogError("Missing value for mandatory field {0}", SchemaPath);
                if (notifier != null)
                    if (!notifier.MissingMandatoryFieldValue(this))
                        throw new OperationAbortedException();


                Log.LogDebug("<-Serialize {0}", SchemaPath);
                return;
            }
            else if (IsNull)
            {// field is not mandatory and empty, don't serialize and return

                Log.LogDebug("Skipping non-mandatory field {0}", SchemaPath);
                Log.LogDebug("<-Serialize {0}", SchemaPath);
                return;
            }

            // The saving notifications bracket the element, so handlers see the start and end of
            // this whole subtree.
            NotifyFieldSaving();

            writer.WriteStartElement(Name);
            // Children write in m_Fields order and each applies the same null and mandatory rules
            // itself.
            foreach (Field field in m_Fields.Values)
                field.WriteXml(writer, notifier, flags);
            writer.WriteEndElement();
            NotifyFieldSaved();

            Log.LogDebug("<-Serialize {0}", SchemaPath);
        }

        /// <summary>
        /// Loads the sub-elements of node into the matching sub-fields, then reports any mandatory
        /// child that is still null. Any notifier callback returning false aborts the load.
        /// </summary>
        internal override void LoadFromXml(XmlNode node, IProcessNotifier notifier)
        {
            Log.LogDebug("->Deserialize {0}", SchemaPath);

            NotifyFieldLoading();

            // An element being present means the structure exists, even if it has no children.
            IsNull = false;

            Dictionary<string, string> processedNodes = new Dictionary<string, string>();
            foreach (XmlNode subNode in node)
            {
                // A complex element must hold only child elements. Direct text is reported but
                // otherwise ignored.
                if (subNode.Name == "#text")
                {
                    Log.LogError("Invalid complex field format {0}", node.Name);
                    if (notifier != null)
                        if (!notifier.InvalidComplexFieldFormat(this, node))
                            throw new OperationAbortedException();
                }
                else if (m_Fields.ContainsKey(subNode.Name))
                {
                    // If an element name appears more than once, only the first occurrence is
                    // loaded and later duplicates are silently ignored.
                    if (!processedNodes.ContainsKey(subNode.Name))
                    {
                        Field subField = m_Fields[subNode.Name];
                        subField.LoadFromXml(subNode, notifier);
                        processedNodes.Add(subNode.Name, null);
                    }
                }
                else
                {
                    Log.LogError("Invalid xml field in project file {0}", subNode.Name);
                    if (notifier != null)
                        if (!notifier.InvalidXmlFieldFound(subNode))
                            throw new OperationAbortedException();
                }
            }

            // This check runs after all children are loaded, so it reports mandatory fields that
            // had no element in the XML.
            foreach (Field field in m_Fields.Values)
            {
                if (field.IsNull && field.Mandatory)
                {
                    Log.LogError("Missing mandatory field value for {0}", field.SchemaPath);
                    if (notifier != null)
                        if (!notifier.MissingMandatoryFieldValue(field))
                            throw new OperationAbortedException();
                }
            }

            NotifyFieldLoaded();

            Log.LogDebug("<-Deserialize {0}", SchemaPath);
        }
    }
}
