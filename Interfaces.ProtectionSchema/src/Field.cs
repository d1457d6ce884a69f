/*
 * Abstract base for schema fields: it records whether a value is present (IsNull), keeps the
 * FieldDescriptor that supplies name, schema path and mandatory flag, and raises reset, presence,
 * value-change, load and save events. Subclasses supply XML reading and writing, text rendering
 * and control binding, and report progress through the protected Notify methods. Each Notify
 * method catches and logs handler exceptions with the schema path instead of passing them to the
 * caller. The constructor calls the virtual Reset, so a subclass override runs before the subclass
 * constructor body. Clone needs every concrete subclass to have a public constructor taking one
 * FieldDescriptor.
 */
using System;
using System.Xml;

using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using CommonLibrary.Gui;

namespace Interfaces.ProtectionSchema
{
	// -----------------------------------------------
	//   SOME FIELD DEFINITIONS
	// -----------------------------------------------

	public abstract class Field
	{
		// /////////////////////////////////////////////
		// Data members
		// /////////////////////////////////////////////

		// if we pass it an empty node, it will be considered
		// to be of type "unspecified"
		bool m_IsNull = true;
		/// <summary>
		/// A clone gets this same descriptor instance, and CopyValueFrom accepts a source only when
		/// its descriptor equals this one.
		/// </summary>
		FieldDescriptor m_FieldDescriptor;

		// /////////////////////////////////////////////
		// Events
		// /////////////////////////////////////////////

		public delegate void OnFieldReset (Field sender);
		public delegate void OnFieldSaving (Field sender);
		public delegate void OnFieldSaved (Field sender);
		public delegate void OnFieldLoading (Field sender);
		public delegate void OnFieldLoaded (Field sender);
		public delegate void OnFieldValueChanged (Field sender);
		public delegate void OnFieldCreated (Field sender);
		public delegate void OnFieldDestroyed (Field sender);

		/// <summary>
		/// Private delegates behind the explicit event accessors below; only this class's methods
		/// invoke them.
		/// </summary>
		private OnFieldReset FieldResetEvent;
		private OnFieldValueChanged FieldValueChangedEvent;
		private OnFieldCreated FieldCreatedEvent;
		private OnFieldDestroyed FieldDestroyedEvent;

		private OnFieldLoading FieldLoadingEvent;
		private OnFieldLoaded FieldLoadedEvent;
		private OnFieldSaving FieldSavingEvent;
		private OnFieldSaved FieldSavedEvent;

		// /////////////////////////////////////////////
		// Constructor
		// /////////////////////////////////////////////

		public Field (FieldDescriptor fd)
		{
			m_FieldDescriptor = fd;
			// No handler can be subscribed yet, so FieldReset reaches subscribers only on later
			// explicit Reset calls.
			Reset ();
		}

		// /////////////////////////////////////////////
		// Methods
		// /////////////////////////////////////////////

		internal abstract string ToString (int indent);

		public override string ToString ()
		{
			return ToString (0);
		}

		public virtual void Reset ()
		{
			// A throwing FieldReset handler is logged with the schema path and not rethrown to the
			// caller.
			try {
				if (FieldResetEvent != null)
					FieldResetEvent (this);
			} catch (Exception e) {
				CommonLibrary.Log.LogError (e, "Exception while invoking FieldReset for {0}", SchemaPath);
			}
		}

		/// <summary>
		/// notifier may be null, as XmlUnsafe passes it.
		/// </summary>
		internal abstract void WriteXml (XmlWriter writer, IProcessNotifier notifier, SerializationFlags flags);

		/// <summary>
		/// Builds a field of the same runtime type and descriptor, then copies state with
		/// notification suppressed, so the copy raises no FieldValueChanged. The base copy covers
		/// only the null flag; anything more depends on the subclass's CopyValueFrom.
		/// </summary>
		public Field Clone()
		{
			// use reflection to create a copy of a specific field
			Type t = GetType ();
			object[] args = new object[1] {m_FieldDescriptor};
			Field f = (Field) Activator.CreateInstance (t, args);
			
			// copy values from the current field
			f.CopyValueFrom (this, true);

			return f;
		}

		/// <summary>
		/// Throws ArgumentException when the descriptors differ. m_IsNull is assigned directly,
		/// bypassing the IsNull setter, so a copy never raises FieldCreated, FieldDestroyed or
		/// OnIsNullChanged; only FieldValueChanged fires, and only when not suppressed.
		/// </summary>
		public virtual void CopyValueFrom(Field field, bool suppressChangeNotification)
		{
			// check that the two field refer to the same FieldDescriptor
			if (m_FieldDescriptor != field.m_FieldDescriptor)
				throw new ArgumentException ("Invalid field type supplied. Don't know how to copy from this type of field.");

			// copy the isnull() member
			m_IsNull = field.m_IsNull;

			// notify the field value change
			if (!suppressChangeNotification)
				NotifyFieldValueChanged ();
		}

		public abstract void DetachControl (Control control);

		internal abstract void DetachAllControls ();

		// ///////////////////////////////////////////////
		// Events
		// ///////////////////////////////////////////////

		public event OnFieldReset FieldReset
		{
			// Each accessor only combines or removes the handler on the matching private delegate;
			// there is no locking.
			add
			{
				this.FieldResetEvent += value;
			}
			remove
			{
				this.FieldResetEvent -= value;
			}
		}

		public event OnFieldValueChanged FieldValueChanged
		{
			add
			{
				this.FieldValueChangedEvent += value;
			}
			remove
			{
				this.FieldValueChangedEvent -= value;
			}
		}

		public event OnFieldCreated FieldCreated
		{
			add
			{
				this.FieldCreatedEvent += value;
			}
			remove
			{
				this.FieldCreatedEvent -= value;
			}
		}

		public event OnFieldDestroyed FieldDestroyed
		{
			add
			{
				this.FieldDestroyedEvent += value;
			}
			remove
			{
				this.FieldDestroyedEvent -= value;
			}
		}

		/// <summary>
		/// Serializes with a null notifier and SerializationFlags.None. The writer is closed before
		/// the StringWriter is read, so buffered output is flushed into the returned string.
		/// </summary>
		public string XmlUnsafe
		{
			get
			{
				// open the stringwriter
				using (StringWriter s = new StringWriter ()) {
					// open the xml textwriter
					XmlTextWriter writer = new XmlTextWriter (s);

					// write it to the string
					this.WriteXml (writer, null, SerializationFlags.None);

					// close the textwriter
					writer.Close();

					// return the stream so far
					return s.ToString ();
				}
			}
		}

		internal abstract void LoadFromXml (System.Xml.XmlNode node, IProcessNotifier notifier);

		public event OnFieldLoading FieldLoading
		{
			add
			{
				this.FieldLoadingEvent += value;
			}
			remove
			{
				this.FieldLoadingEvent -= value;
			}
		}

		public event OnFieldLoaded FieldLoaded
		{
			add
			{
				this.FieldLoadedEvent += value;
			}
			remove
			{
				this.FieldLoadedEvent -= value;
			}
		}

		public event OnFieldSaving FieldSaving
		{
			add
			{
				this.FieldSavingEvent += value;
			}
			remove
			{
				this.FieldSavingEvent -= value;
			}
		}

		public event OnFieldSaved FieldSaved
		{
			add
			{
				this.FieldSavedEvent += value;
			}
			remove
			{
				this.FieldSavedEvent -= value;
			}
		}

		/// <summary>
		/// The setter does nothing when the value is unchanged. On a change it stores the flag,
		/// calls OnIsNullChanged (by default raising FieldValueChanged), then raises FieldCreated
		/// when a value becomes present or FieldDestroyed when it becomes null.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return m_IsNull;
			}
			set
			{
				if (m_IsNull != value)
				{
					m_IsNull = value;
					this.OnIsNullChanged ();

					if (!m_IsNull)
					{
						CommonLibrary.Log.LogDebug ("Field created: {0}", SchemaPath);

						try {
							if (FieldCreatedEvent != null)
								FieldCreatedEvent (this);
						} catch (Exception e) {
							CommonLibrary.Log.LogError (e, "Exception while invoking FieldCreated for {0}", SchemaPath);
						}
					}
					else
					{
						CommonLibrary.Log.LogDebug ("Field destroyed: {0}", SchemaPath);

						try {
							if (FieldDestroyedEvent != null)
								FieldDestroyedEvent (this);
						} catch (Exception e) {
							CommonLibrary.Log.LogError (e, "Exception while invoking FieldDestroyed for {0}", SchemaPath);
						}
					}
				}
			}
		}

		/// <summary>
		/// An override that skips the base call stops FieldValueChanged from firing on presence
		/// changes.
		/// </summary>
		protected virtual void OnIsNullChanged ()
		{
			this.NotifyFieldValueChanged ();
		}

		// methods for internal use by descendant classes
		protected void NotifyFieldValueChanged()
		{
			// Like the other Notify helpers, logs and swallows handler exceptions so a failing
			// subscriber does not abort the caller's change, load or save.
			try {
				if(FieldValueChangedEvent != null)
					FieldValueChangedEvent(this);
			}
			catch (Exception e) {
				CommonLibrary.Log.LogError (e, "Exception while invoking FieldValueChanged for {0}", SchemaPath);
			}
		}

		protected void NotifyFieldLoading()
		{
			try {
				if(FieldLoadingEvent != null)
					FieldLoadingEvent(this);
			}
			catch (Exception e) {
				CommonLibrary.Log.LogError (e, "Exception while invoking FieldLoading for {0}", SchemaPath);
			}
		}

		protected void NotifyFieldLoaded()
		{
			try {
				if(FieldLoadedEvent != null)
					FieldLoadedEvent(this);
			}
			catch (Exception e) {
				CommonLibrary.Log.LogError (e, "Exception while invoking FieldLoaded for {0}", SchemaPath);
			}
		}
		
		protected void NotifyFieldSaving()
		{
			try {
				if(FieldSavingEvent != null)
					FieldSavingEvent(this);
			}
			catch (Exception e) {
				CommonLibrary.Log.LogError (e, "Exception while invoking FieldSaving for {0}", SchemaPath);
			}
		}

		protected void NotifyFieldSaved()
		{
			try {
				if(FieldSavedEvent != null)
					FieldSavedEvent(this);
			}
			catch (Exception e) {
				CommonLibrary.Log.LogError (e, "Exception while invoking FieldSaved for {0}", SchemaPath);
			}
		}

		public bool Mandatory
		{
			get
			{
				// Read straight from the descriptor, so a field and its clones always report the
				// same Mandatory and Name.
				return m_FieldDescriptor.Mandatory;
			}
		}

		public string Name
		{
			get
			{
				return m_FieldDescriptor.Name;
			}
		}

		public string SchemaPath
		{
			get
			{
				return FieldDescriptor.SchemaPath;
			}
		}

		internal FieldDescriptor FieldDescriptor
		{
			get
			{
				return m_FieldDescriptor;
			}
		}

		/// <summary>
		/// Element.VisualizeElement can override this guess with ControlType.Hidden.
		/// </summary>
		internal abstract ControlType GuessControlType (ElementFlags flags);

		/// <summary>
		/// Binds with ElementFlags.None and discards the returned BindingEx, which
		/// Element.VisualizeElement instead keeps as the node's validator.
		/// </summary>
		public void AttachControl (Control control, IContainer components)
		{
			AttachControl (control, ElementFlags.None, components);
		}
		
		internal abstract BindingEx AttachControl (Control control, ElementFlags flags, IContainer components);
	}
}
