/*
 * Keeps an ordered list of child fields, each built from the descriptor's container field
 * descriptor, and offers add, insert, remove and clear operations that raise FieldAdded,
 * FieldRemoving and FieldRemoved plus a value-changed notification. A batch flag, set by
 * BeginBatchOperation and cleared by EndBatchOperation, silences those notifications for Add,
 * Insert, Remove and Clear while it is set. WriteXml and LoadFromXml check the element count
 * against the descriptor's minimum and maximum lengths, where -1 means no maximum. When a limit is
 * broken they ask the optional notifier whether to go on and throw OperationAbortedException if it
 * declines. Binding the array to a control is not supported, and detaching is passed on to the
 * children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Interfaces.ProtectionSchema
{
    public class ArrayField : Field, IEnumerable<Field>
    {

        /// <summary>
        /// Signature shared by the three events; the argument is the child field being added or
        /// removed.
        /// </summary>
        public delegate void OnFieldOperation(Field f);
        #region "Events"
        public event OnFieldOperation FieldAdded;
        public event OnFieldOperation FieldRemoved;
        public event OnFieldOperation FieldRemoving;

        #endregion


        /// <summary>
        /// Child fields in array order; every member that reads or changes the array goes through
        /// this list.
        /// </summary>
        FieldCollection m_Fields = new FieldCollection();
        /// <summary>
        /// While true, Add, Insert and Remove change m_Fields without raising events; LoadFromXml
        /// does not look at this flag.
        /// </summary>
        private bool m_BatchInProgress;
        public ArrayField(ArrayFieldDescriptor fd)
            : base(fd)
        {
            IsNull = !(m_Fields.Count == 0);

        }

        public FieldDescriptor ContainerFieldDescriptor
        {
            get { return Descriptor.ContainerFieldDescriptor; }

        }

        public int MaximumLength
        {
            get { return Descriptor.MaximumLength; }
        }

        public Field this[int index]
        {
            get
            {
                return m_Fields[index];
            }
        }

        public int IndexOf(Field item)
        {
            return m_Fields.IndexOf(item);
        }
 

        /// <summary>
        /// The new element always comes from the container descriptor, so callers cannot supply
        /// their own instance here; it is appended at the end.
        /// </summary>
        public Field Add()
        {
            CommonLibrary.Log.LogDebug("->Add field into {0}", SchemaPath);
            Field result = Descriptor.ContainerFieldDescriptor.CreateField();
            m_Fields.Add(result);

            if (!m_BatchInProgress)
            {
                NotifyFieldAdded(result);
                NotifyFieldValueChanged();
            }
            CommonLibrary.Log.LogDebug("<-Add field into {0}", SchemaPath);
            return result;
        }

        /// <summary>
        /// Unlike Add, this takes a field built by the caller and places it at the given index.
        /// </summary>
        public void Insert(int index, Field item)
        {
            CommonLibrary.Log.LogDebug("->Insert field into {0}, position={1}", SchemaPath, index);
            m_Fields.Insert(index, item);

            if (!m_BatchInProgress)
            {
                NotifyFieldAdded(item);
                NotifyFieldValueChanged();
            }
            CommonLibrary.Log.LogDebug("<-Insert field into {0}, position={1}", SchemaPath, index);
        }

        /// <summary>
        /// Returns false and raises nothing when the field is not in the array. FieldRemoving fires
        /// while the item is still in the list, so handlers can still find it by IndexOf;
        /// FieldRemoved and the value-changed notification follow the removal.
        /// </summary>
        public bool Remove(Field item)
        {
            CommonLibrary.Log.LogDebug("->Remove field from {0}", SchemaPath);
            bool result = false;
            int index = IndexOf(item);
            if (index != -1)
            {
                if (!m_BatchInProgress)
                    NotifyFieldRemoving(item);

                m_Fields.Remove(item);

                if (!m_BatchInProgress)
                {
                    NotifyFieldRemoved(item);
                    NotifyFieldValueChanged();
                }
                result = true;
            }
            
            CommonLibrary.Log.LogDebug("<-Remove field from {0}", SchemaPath);
            return result;
        }

        /// <summary>
        /// Empties the array through Remove, always taking the front element, so each element gets
        /// its own removing and removed events unless a batch is open; on an empty array the loop
        /// does nothing.
        /// </summary>
        public void Clear()
        {

            while (m_Fields.Count != 0)
                Remove(m_Fields[0]);
        }

        public int Count
        {
            get { return m_Fields.Count; }
        }

        #region ControlBinding

         /// <summary>
         /// The explicit generic form and the public non-generic form both return the enumerator of
         /// m_Fields.
         /// </summary>
         IEnumerator<Field> IEnumerable<Field>.GetEnumerator()
        {
            return m_Fields.GetEnumerator();
        }

        public IEnumerator GetEnumerator()
        {
            return m_Fields.GetEnumerator();
        }

        #endregion

        #region Batch operation

        /// <summary>
        /// Batches do not nest: calling Begin twice without End throws, as does calling End without
        /// Begin.
        /// </summary>
        public void BeginBatchOperation()
        {
            if (m_BatchInProgress)
                throw new InvalidOperationException("Batch operation already in progress");
            m_BatchInProgress = true;
        }

        public void EndBatchOperation()
        {
            if (!m_BatchInProgress)
                throw new InvalidOperationException("Batch operation not started");
            // Only clears the flag; no events are raised here for changes made during the batch.
            m_BatchInProgress = false;
            
                
        }


        #endregion

        internal override void WriteXml(XmlWriter writer, IProcessNotifier notifier, SerializationFlags flags)
        {
            // The whole array, children included, is skipped when only builder-visible fields are
            // requested and this descriptor is not builder visible.
            if ((flags & SerializationFlags.OnlyBuilderVisibleFields) != 0 && !Descriptor.BuilderVisible)
            {
                CommonLibrary.Log.LogDebug("->Skipping serialization of field {0}", SchemaPath);
            }
            else
            {
                CommonLibrary.Log.LogDebug("->Serialize {0}", SchemaPath);

                // Example: MaximumLength 3 and Count 5 put the elements at indexes 3 and 4 into
                // excess for the notifier; if it returns true, all five are still written.
                if (Descriptor.MaximumLength != -1 && (Count > Descriptor.MaximumLength))
                {
                    FieldCollection excess = new FieldCollection();
                    for (int i = Descriptor.MaximumLength; i < Count; ++i)
                        excess.Add(m_Fields[i]);

                    CommonLibrary.Log.LogError("Too many fields in array {0}", SchemaPath);

                    // With a null notifier, a broken limit is only logged and serialization
                    // continues.
                    if ((notifier != null && !notifier.TooManyElementsInArray(this, excess)))
                        throw new OperationAbortedException();
                }

                if (Count < Descriptor.MinimumLength)
                {
                    CommonLibrary.Log.LogError("Too few fields in array {0}", SchemaPath);

                    if (notifier != null && !notifier.TooFewElementsInArray(this))
                        throw new OperationAbortedException();
                }

                NotifyFieldSaving();

                // Each child writes itself with the same notifier and flags; the array writes no
                // wrapping element of its own.
                foreach (Field f in m_Fields)
                    f.WriteXml(writer, notifier, flags);

                NotifyFieldSaved();

                CommonLibrary.Log.LogDebug("<-Serialize {0}", SchemaPath);
            }
        }

        internal override void LoadFromXml(XmlNode child, IProcessNotifier notifier)
        {
            CommonLibrary.Log.LogDebug("->Deserialize {0}", SchemaPath);


            // The passed node is used only to reach its parent; every node under that parent with
            // this field's name becomes one element.
            XmlNodeList items = child.ParentNode.SelectNodes(Name);
            NotifyFieldLoading();


            FieldCollection excess = new FieldCollection();

            // All elements are parsed before any is added, so if a child's load throws, this call
            // has added nothing to m_Fields.
            foreach (XmlNode node in items)
            {
                Field itemField = Descriptor.ContainerFieldDescriptor.CreateField();
                itemField.LoadFromXml(node, notifier);
                excess.Add(itemField);

            }


            while (excess.Count > 0)
            {
                // The test is an equality, so the notifier is asked at most once, when the count
                // first reaches the maximum with items still pending, and it receives all
                // remaining items; if it agrees, the rest are appended beyond the limit.
                if (Descriptor.MaximumLength != -1 && m_Fields.Count == Descriptor.MaximumLength)
                {
                    CommonLibrary.Log.LogError("Too many elements in array {0}", SchemaPath);
                    if (notifier != null && !notifier.TooManyElementsInArray(this, excess))
                        throw new OperationAbortedException();

                }


                //Se agrega el campo restante de la cantidad permitida hasta el momento.
                Field f = excess[0];
                excess.RemoveAt(0);
                m_Fields.Add(f);
                // Loading raises FieldAdded for each element whatever the batch flag is, but
                // raises no value-changed notification.
                NotifyFieldAdded(f);
            }


            if (Count < Descriptor.MinimumLength)
            {
                CommonLibrary.Log.LogError("Too few elements in array {0}", SchemaPath);
                if (notifier != null && !notifier.TooFewElementsInArray(this))
                    throw new OperationAbortedException();

            }

            NotifyFieldLoaded();

            CommonLibrary.Log.LogDebug("<-Deserialize {0}", SchemaPath);
        }

        public override void Reset()
        {
            CommonLibrary.Log.LogDebug("->Reset {0}", SchemaPath);
            // Clears the list directly instead of going through Remove, so no removing or removed
            // events fire for the discarded elements.
            m_Fields.Clear();
            base.Reset();
            CommonLibrary.Log.LogDebug("<-Reset {0}", SchemaPath);
        }

        internal override string ToString(int indent)
        {
            // With indent 1 and two elements, the header is one tab plus "Array (2 elements):" and
            // each child is printed at indent 2.
            string result = string.Format(new string('\t', indent) + "Array ({0} elements):\n", Count);

            foreach (Field field in m_Fields)
                result += field.ToString(indent + 1);

            return result;
        }

        public override void CopyValueFrom(Field field, bool suppressChangeNotification)
        {


            // The cast throws InvalidCastException when field is not an ArrayField. Each source
            // element is cloned, so the arrays share no child instances, and the clones are
            // appended after any existing elements without raising FieldAdded.
            ArrayField sourceField = (ArrayField)field;

            foreach (Field f in sourceField.m_Fields)
                m_Fields.Add(f.Clone());

            base.CopyValueFrom(field, suppressChangeNotification);

        }

        /// <summary>
        /// The array has no control of its own, so GuessControlType, AttachControl and
        /// DetachControl all throw NotSupportedException.
        /// </summary>
        internal override ControlType GuessControlType(ElementFlags flags)
        {
            throw new NotSupportedException();
        }

        internal override CommonLibrary.Gui.BindingEx AttachControl(System.Windows.Forms.Control control, ElementFlags flags, System.ComponentModel.IContainer components)
        {
            throw new NotSupportedException();
        }

        public override void DetachControl(System.Windows.Forms.Control control)
        {
            throw new NotSupportedException();
        }

        internal override void DetachAllControls()
        {
            // Each child detaches its own controls; the array itself holds none.
            foreach (Field f in m_Fields)
                f.DetachAllControls();
        }


        /// <summary>
        /// Casts the base descriptor; the constructor accepts only an ArrayFieldDescriptor.
        /// </summary>
        protected ArrayFieldDescriptor Descriptor { get { return (ArrayFieldDescriptor)FieldDescriptor; } }

        /// <summary>
        /// Each notify helper logs and swallows any exception from a handler, so a failing
        /// subscriber never interrupts or undoes the list change; handlers after the throwing one
        /// in the invocation list are not called.
        /// </summary>
        private void NotifyFieldAdded(Field result)
        {
            try
            {
                if (FieldAdded != null)
                    FieldAdded(result);
            }
            catch (Exception ex)
            {
                CommonLibrary.Log.LogError(ex, "Exception while invoking FieldAdded for {0}", SchemaPath);            	
            }
        }

        private void NotifyFieldRemoving(Field item)
        {
            try
            {
                if (FieldRemoving != null)
                    FieldRemoving(item);
            }
            catch (Exception ex)
            {
                CommonLibrary.Log.LogError(ex, "Exception while invoking FieldRemoving for {0}", SchemaPath);
            }
        }

        private void NotifyFieldRemoved(Field item)
        {
            try
            {
                if (FieldRemoved != null)
                    FieldRemoved(item);
            }
            catch (Exception ex)
            {
                CommonLibrary.Log.LogError(ex, "Exception while invoking FieldRemoved for {0}", SchemaPath);
            }
        }
    }
}
