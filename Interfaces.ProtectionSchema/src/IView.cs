/*
 * Element ties one schema field, resolved from its SchemaPath, to a localized caption and
 * description, an optional unique name and flags. ElementCollection reads every "Element" child of
 * a node and silently drops those whose path is missing or does not resolve. VisualizeElement asks
 * the visualizer for a node, chooses its control type and attaches the field's control as the
 * node's validator. BeginPseudoTransaction snapshots the field as a clone;
 * RollbackPseudoTransaction copies it back without change notification and needs a prior Begin
 * call.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using System.ComponentModel;
using CommonLibrary.BusinessInterface;

namespace Interfaces.ProtectionSchema
{
	public class Element
	{
		private string m_Caption;
		private string m_Description;
		private Field m_Field;
		private string m_Name;

		// public properties
		public string UniqueName { get { return m_Name; } }
		public string Caption { get { return m_Caption; } }
		public string Description { get { return m_Description; } }
		public Field Field { get { return m_Field; } }

		// flags
		private ElementFlags m_Flags;

		public ElementFlags Flags {
			get { return m_Flags; }
			internal set { m_Flags = value; }
		}

		/// <summary>
		/// Caption and Description are read through Localizer, which throws if no localizer is
		/// installed, even for an element later rejected. A missing Name leaves UniqueName null; a
		/// missing or unresolved SchemaPath returns null.
		/// </summary>
		internal static Element CreateElement (XmlNode node, IFieldSelector schema)
		{
			Element e = new Element ();

			// load the caption
			e.m_Caption = Localizer.LoadText(node, "Caption");
			e.m_Description = Localizer.LoadText (node, "Description");
			
			// load the reference to the field
			XmlNode nameNode = node.SelectSingleNode ("Name");
			if (nameNode != null)
				e.m_Name = nameNode.InnerText;

			XmlNode pathNode = node.SelectSingleNode ("SchemaPath");
			if (pathNode == null)
				return null;
			string path = pathNode.InnerText;

			Field f = schema.GetSimpleField (path);
			if (f == null)
				return null;
			
			e.m_Field = f;
			return e;
		}

		private INode m_Node;

		public INode ElementNode {
			get {
				return m_Node;
			}
		}

		internal void VisualizeElement (IElementFolderVisualizer visualizer, INode parentNode, IContainer components)
		{
			ControlType ctrlType = m_Field.GuessControlType (Flags);

			// for enum field sdescriptors, if the allowed values are
			// specified and they are 1 hide them
			SimpleFieldDescriptor<EnumValue> simpleFd =
				m_Field.FieldDescriptor as SimpleFieldDescriptor<EnumValue>;

			// One or zero allowed values leaves nothing to choose, e.g. an enum with a single
			// allowed value is hidden whatever GuessControlType returned; bool descriptors get the
			// same check below.
			if (simpleFd != null) {
				if (simpleFd.AllowedValuesSpecified && simpleFd.AllowedValues.Count <= 1)
					ctrlType = ControlType.Hidden;
			}

			SimpleFieldDescriptor<bool> boolFd =
				m_Field.FieldDescriptor as SimpleFieldDescriptor<bool>;

			if (boolFd != null) {
				if (boolFd.AllowedValuesSpecified && boolFd.AllowedValues.Count <= 1)
					ctrlType = ControlType.Hidden;
			}

			INode n = visualizer.InsertNode (parentNode, ctrlType);
			n.Caption = Caption;
			n.Description = Description;
			n.Flags = Flags;

			// Hidden nodes get no control binding, so no Validator is assigned here.
			if (ctrlType != ControlType.Hidden)
				n.Validator = m_Field.AttachControl (n.Control, Flags, components);

			n.Field = m_Field;
			n.UniqueName = m_Name;

			// ElementNode stays null until this method has run.
			m_Node = n;
		}

		private Field m_BackupField;

		internal void BeginPseudoTransaction ()
		{
			// The snapshot holds only what the field's CopyValueFrom copies.
			m_BackupField = m_Field.Clone ();
		}

		internal void RollbackPseudoTransaction ()
		{
			// copy back the values from the backup field
			m_Field.CopyValueFrom (m_BackupField, true);
			// With the backup cleared, a second rollback without a new Begin passes null to
			// CopyValueFrom and throws.
			m_BackupField = null;
		}
	}

	// a simple element collection class
	public class ElementCollection : System.Collections.Generic.List<Element>
	{
		internal ElementCollection(XmlNode parent, IFieldSelector schema)
		{
			// load all the element nodes
			XmlNodeList list = parent.SelectNodes ("Element");

			// create an xml element for each of them
			foreach (XmlNode node in list)
			{
				// load the element
				Element e = Element.CreateElement (node, schema);
				// A null result marks an element with a missing or unresolved schema path, which
				// is skipped.
				if (e != null)
					Add (e);
			}
		}
	}
}
