using System;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using CommonLibrary;


namespace Interfaces.ProtectionSchema
{
	public class ElementFolder
	{
		private string m_Name;
		private string m_Caption;
		private string m_Description;

		private FolderCollection m_Folders;
		private ElementCollection m_Elements;



        internal ElementFolder(XmlNode node, IFieldSelector schema)
        {
            XmlNode nameNode = node.SelectSingleNode("Name");
            if (nameNode != null)
                m_Name = nameNode.InnerText;
            m_Caption = Localizer.LoadText(node, "Caption");
            m_Description = Localizer.LoadText(node, "Description");
            m_Folders = new FolderCollection(node, schema);
            m_Elements = new ElementCollection(node, schema);
        }


        public string UniqueName
        {
            get { return m_Name; }
        }

        public string Caption
        {
            get { return m_Caption; }
        }

        public string Description
        {
            get { return m_Description; }
        }

        public ElementFlags Flags
        {
            get { return CountFolderFlags(); }
        }

        public FolderCollection Folders
        {
            get { return m_Folders; }
        }

        public ElementCollection Elements
        {
            get { return m_Elements; }
        }


        public void VisualizeFolder(IElementFolderVisualizer visualizer, System.ComponentModel.IContainer components)
        {
            PerformVisualize(visualizer, null, components);
        }

        public virtual void BeginPseudoTransaction()
        {
            foreach (Element element in m_Elements)
                element.BeginPseudoTransaction();

            foreach (ElementFolder folder in m_Folders)
				folder.BeginPseudoTransaction();
        }

		public virtual void RollbackPseudoTransaction()
		{
            foreach (Element element in m_Elements)
                element.RollbackPseudoTransaction();

            foreach (ElementFolder folder in m_Folders)
				folder.RollbackPseudoTransaction();
		}

        /// <summary>
        /// Subfolders are inserted before elements, so folders appear first under each node in the
        /// tree.
        /// </summary>
        private void PerformVisualize(IElementFolderVisualizer visualizer, INode parentNode, System.ComponentModel.IContainer components)
        {
            INode node = visualizer.InsertNode(parentNode, ControlType.Folder);

            node.Caption = Caption;
            node.Description = Description;
            node.Flags = Flags;
            node.UniqueName = m_Name;

            foreach (ElementFolder folder in m_Folders)
            {
                folder.PerformVisualize(visualizer, node, components);
            }

            foreach (Element element in m_Elements)
            {
                element.VisualizeElement(visualizer, node, components);
            }
        }

        private ElementFlags CountFolderFlags()
        {
            // Starts with every bit set so the AND across children keeps only the flags shared by
            // all of them; a folder with no children reports all bits set.
            ElementFlags flags = (ElementFlags)(-1);

            foreach (ElementFolder folder in Folders)
                flags &= folder.Flags;
            foreach (Element element in m_Elements)
                flags &= element.Flags;

            return flags;
        }

        internal Element FindElement(string name)
        {

            // Subfolders are searched before this folder's own elements, so on duplicate names the
            // match deepest in the first subfolder wins.
            foreach (ElementFolder folder in m_Folders)
            {
                Element foundElement = folder.FindElement(name);
                if (foundElement != null) return foundElement;
            }

            foreach (Element element in m_Elements)
                if (element.UniqueName == name) return element;
            return null;

        }



		/// <summary>
		/// Removes the first element or folder with this name found depth-first; at each level
		/// elements are checked before folders, and only one match is removed.
		/// </summary>
		public bool RemoveElementRec(string delName)
		{
			for (int i1 = 0; i1 < m_Elements.Count; i1++)
			{
				if (m_Elements[i1].UniqueName == delName)
				{
					this.m_Elements.Remove(this.m_Elements[i1]);
					return true;
				}
			}
			for (int i = 0; i < m_Folders.Count; i++)
			{
				ElementFolder childFolder = this.m_Folders[i];
				// A folder matching the name is removed with all its contents before its children
				// are searched.
				if (childFolder.m_Name == delName)
				{
					this.m_Folders.Remove(childFolder);
					return true;
				}
				if (childFolder.RemoveElementRec(delName))return true;
			}
			return false;
		}

	}

	public class ElementFolderWrapper : ElementFolder
	{
		private bool m_OldDirtyFlag;
		private IDirtyFlagNotifier m_DirtyFlagNotifier;

		internal ElementFolderWrapper(XmlNode node, IFieldSelector schema, IDirtyFlagNotifier dirtyFlagNotifier)
			: base(node, schema)
		{
			m_DirtyFlagNotifier = dirtyFlagNotifier;
		}

		public override void BeginPseudoTransaction()
		{
			// The notifier's dirty flag is saved before the children start their transactions, and
			// restored on rollback so cancelling an edit does not leave the schema marked as
			// changed.
			m_OldDirtyFlag = m_DirtyFlagNotifier.DirtyFlag;
			base.BeginPseudoTransaction();
		}

		public override void RollbackPseudoTransaction()
		{
			m_DirtyFlagNotifier.DirtyFlag = m_OldDirtyFlag;
			base.RollbackPseudoTransaction();
		}
	}



	public class FolderCollection : List<ElementFolder>
	{
		internal FolderCollection(XmlNode parent, IFieldSelector schema)
		{
			XmlNodeList folderNodes = parent.SelectNodes("Folder");
			foreach (XmlNode node in folderNodes)
			{
				ElementFolder folder = new ElementFolder(node, schema);
				// Folders with no elements and no subfolders are dropped, and this applies at
				// every level because child folders are filtered in their own constructors.
				if (folder.Elements.Count != 0 || folder.Folders.Count != 0)
					Add(folder);
			}
		}

	}



	public abstract class FieldDescriptor
	{
		private string m_Name;
		private SchemaType m_Type;
		private string m_Description = string.Empty;
		private bool m_Mandatory = true;
		private bool m_MandatorySet = true;
		private string m_SchemaPath = string.Empty;
		private bool m_BuilderVisible = true;
		private bool m_BuilderVisibleSet = true;
		private MergeType m_MergeType = MergeType.Default;

		internal FieldDescriptor(XmlNode node, SchemaType type)
		{
			m_Type = type;

			XmlAttribute nameAttr = node.Attributes["Name"];
			if (nameAttr == null)
				throw new SchemaFormatException("Name tag is missing", node);
			m_Name = nameAttr.Value;

			XmlAttribute descriptionAttr = node.Attributes["Description"];
			if (descriptionAttr != null)
				m_Description = descriptionAttr.Value;

			XmlAttribute mergeTypeAttr = node.Attributes["Merge"];
			if (mergeTypeAttr != null)
				m_MergeType = (MergeType)Enum.Parse(typeof(MergeType), mergeTypeAttr.InnerText, true);

			XmlAttribute mandatoryAttr = node.Attributes["Mandatory"];
			if (mandatoryAttr != null)
				m_Mandatory = bool.Parse(mandatoryAttr.Value);
			else
				m_MandatorySet = false;

			XmlAttribute builderVisibleAttr = node.Attributes["BuilderVisible"];
			if (builderVisibleAttr != null)
				m_BuilderVisible = bool.Parse(builderVisibleAttr.Value);
			else
				m_BuilderVisibleSet = false;

			// Builds the path from the innermost named node outward, stopping at the first
			// ancestor without a Name attribute. For a field "Port" inside "Net" inside "Root",
			// the result is "Root\Net\Port".
			XmlNode currentNode = node;
			while (currentNode.ParentNode != null)
			{
				XmlAttribute currentName = currentNode.Attributes["Name"];
				if (currentName == null) break;
				m_SchemaPath = currentName.Value + "\\" + m_SchemaPath;
				currentNode = currentNode.ParentNode;
			}
			// Each step appends a trailing backslash, so one is left at the end and is trimmed
			// here.
			m_SchemaPath = m_SchemaPath.TrimEnd(new char[] { '\\' });

			if (m_SchemaPath.Length == 0)
				throw new SchemaFormatException("Empty schema path found");
		}

		public string Name
		{
			get { return m_Name; }
		}

		public string Description
		{
			get { return m_Description; }
		}

		public bool Mandatory
		{
			get { return m_Mandatory; }
		}

		public bool MandatorySpecified
		{
			get { return m_MandatorySet; }
		}

		public bool BuilderVisible
		{
			get { return m_BuilderVisible; }
		}

		public bool BuilderVisibleSpecified
		{
			get { return m_BuilderVisibleSet; }
		}

		internal SchemaType Type
		{
			get { return m_Type; }
		}

		internal MergeType MergeType
		{
			get { return m_MergeType; }
		}

		public string SchemaPath
		{
			get { return m_SchemaPath; }
		}


		public override string ToString()
		{
			return ToString(0);
		}

		public virtual string ToString(int indent)
		{
			string format =
				new string('\t', indent) + "Field Name = {0}\n" +
				new string('\t', indent + 1) + "Type = {1}\n" +
				new string('\t', indent + 1) + "Mandatory = {2}\n" +
				new string('\t', indent + 1) + "Schema path = {3}\n";
			return string.Format(format, m_Name, m_Type.Name, m_Mandatory, m_SchemaPath);
		}

		internal static FieldDescriptor CreateFieldDescriptor(XmlNode node, SchemaTypeMap knownTypes)
		{
			XmlAttribute typeAttribute = node.Attributes["Type"];
			if (typeAttribute == null)
				throw new SchemaFormatException("No type specified for field", node);

			if (!knownTypes.ContainsKey(typeAttribute.Value))
				throw new SchemaFormatException("Unknown type specified", node);

			SchemaType type = knownTypes[typeAttribute.Value];

			if (node.Name == "Array")
			{
				// An Array node is cloned into a temporary "Field" sibling so the element type is
				// built through the normal field path; the clone needs a parent so the schema path
				// walk in the FieldDescriptor constructor sees the same ancestors.
				XmlNode field = node.OwnerDocument.CreateElement("Field");
				foreach (XmlAttribute attr in node.Attributes)
				{
					field.Attributes.Append((XmlAttribute)attr.Clone());
				}
				node.ParentNode.AppendChild(field);
				FieldDescriptor containedDescriptor = CreateFieldDescriptor(field, knownTypes);
				// The temporary node is removed again so the XML tree keeps its original children
				// after parsing.
				node.ParentNode.RemoveChild(field);
				return new ArrayFieldDescriptor(node, type, containedDescriptor);
			}
			else
				if (type is ComplexType)
					return new ComplexFieldDescriptor(node, type);
				else
				{
					SimpleType simpleType = (SimpleType)type;
					return simpleType.CreateDescriptor(node);
				}

		}

		internal abstract Field CreateField();

		internal virtual void MergeWithFieldDescriptor(FieldDescriptor descriptor)
		{
			if (descriptor.BuilderVisibleSpecified)
			{
				m_BuilderVisible = descriptor.BuilderVisible;
				m_BuilderVisibleSet = true;
			}
			if (descriptor.MandatorySpecified)
			{
				m_Mandatory = descriptor.Mandatory;
				m_MandatorySet = true;
			}
		}

		internal virtual string GetXmlText()
		{
			string output = String.Format("<Field Name=\"{0}\" Type=\"{1}\" ", System.Security.SecurityElement.Escape(Name), System.Security.SecurityElement.Escape(Type.Name));
			// Mandatory and BuilderVisible are written only when they came from the XML or an
			// override, so defaults are not written out as explicit values.
			if (m_MandatorySet)
				output += String.Format("Mandatory=\"{0}\" ", Mandatory);
			if (m_BuilderVisibleSet)
				output += String.Format("BuilderVisible=\"{0}\" ", BuilderVisible);
			if (m_Description != String.Empty)
				output += String.Format("Description=\"{0}\" ", System.Security.SecurityElement.Escape(m_Description));
			output += "/>";
			return output;
		}
	}

	public abstract class SimpleFieldDescriptor<T> : FieldDescriptor where T : IComparable<T>
	{
		private T m_MinimumValue;
		private T m_MaximumValue;
		private T m_DefaultValue;
		private bool m_MinimumSet;
		private bool m_MaximumSet;
		private bool m_DefaultSet;
		private AllowedValuesCollection<T> m_Allowed;

		/// <summary>
		/// Default, Minimum and Maximum are parsed through the field's schema type, so the text
		/// must be in that type's format, or the constructor throws.
		/// </summary>
		internal SimpleFieldDescriptor(XmlNode node, SchemaType type) : base(node, type)
		{
			XmlNode defaultValue = node.SelectSingleNode("Default");
			if (defaultValue != null)
			{
				m_DefaultValue = (T)Type.ParseValue(defaultValue.InnerText);
				m_DefaultSet = true;
			}
			XmlNode minimumValue = node.SelectSingleNode("Minimum");
			if (minimumValue != null)
			{
				m_MinimumValue = (T)Type.ParseValue(minimumValue.InnerText);
				m_MinimumSet = true;
			}
			XmlNode maximumValue = node.SelectSingleNode("Maximum");
			if (maximumValue != null)
			{
				m_MaximumValue = (T)Type.ParseValue(maximumValue.InnerText);
				m_MaximumSet = true;
			}
			XmlNode allowed = node.SelectSingleNode("Allowed");
			if (allowed != null)
			{
				// An Allowed node with no children is rejected. When a default is given, it must
				// be one of the allowed values.
				if (allowed.ChildNodes.Count == 0)
					throw new SchemaFormatException("Empty allowed list found", allowed);
				m_Allowed = new AllowedValuesCollection<T>();
				foreach (XmlNode option in allowed.ChildNodes)
					m_Allowed.Add((T)Type.ParseValue(option.InnerText));
				if (m_DefaultSet)
					if (!m_Allowed.Contains(m_DefaultValue))
						throw new SchemaFormatException("Default value missing in allowed values list for field {0}", this.SchemaPath);
			}
		}

		public object DefaultValue
		{
			get
			{
				if (!m_DefaultSet)
					throw new InvalidOperationException("Default value was not specified");
				return m_DefaultValue;
			}
		}

		public bool DefaultValueSpecified
		{
			get { return m_DefaultSet; }
		}

		public T MinimumValue
		{
			get
			{
				if (!m_MinimumSet)
					throw new InvalidOperationException("Minimum value was not specified");
				return m_MinimumValue;
			}
		}

		public bool MinimumValueSpecified
		{
			get { return m_MinimumSet; }
		}

		public T MaximumValue
		{
			get
			{
				if (!m_MaximumSet)
					throw new InvalidOperationException("Maximum value was not specified");
				return m_MaximumValue;
			}
		}

		public bool MaximumValueSpecified
		{
			get { return m_MaximumSet; }
		}

		public bool AllowedValuesSpecified
		{
			get { return m_Allowed != null; }
		}

		public AllowedValuesCollection<T> AllowedValues
		{
			get
			{
				if (m_Allowed == null)
					throw new InvalidOperationException("Allowed values were not specified");
				return m_Allowed;
			}
		}


		public override string ToString(int indent)
		{
			string extraIndent = new string('\t', indent + 1);

			string output = base.ToString(indent);
			if (m_DefaultSet)
				output += extraIndent + "Default value: " + m_DefaultValue + "\n";
			if (m_MinimumSet)
				output += extraIndent + "Minimum value: " + m_MinimumValue + "\n";
			if (m_MaximumSet)
				output += extraIndent + "Maximum value: " + m_MaximumValue + "\n";
			if (m_Allowed != null)
				output += extraIndent + "Allowed: " + m_Allowed + "\n";

			return output;
		}

		public FailedConstraint ValidateValue(T value)
		{
			// Checks run in a fixed order, minimum, then maximum, then the allowed set, and only
			// the first failure is reported.
			if (MinimumValueSpecified && value.CompareTo(MinimumValue) < 0)
				return FailedConstraint.MinimumValue;
			if (MaximumValueSpecified && value.CompareTo(MaximumValue) > 0)
				return FailedConstraint.MaximumValue;

			if (m_Allowed != null)
			{
				bool matched = false;
				foreach (T allowedValue in m_Allowed)
				{
					// CompareTo is used here instead of Contains, so matching follows the type's
					// ordering rather than Equals.
					if (allowedValue.CompareTo(value) == 0)
					{
						matched = true;
						break;
					}
				}
				if (!matched)
					return FailedConstraint.AllowedSet;
			}
			return FailedConstraint.None;
		}

		/// <summary>
		/// Each override value replaces this one only when the override specifies it. An allowed
		/// list in the override replaces the whole list instead of adding to it.
		/// </summary>
		internal override void MergeWithFieldDescriptor(FieldDescriptor descriptor)
		{
			base.MergeWithFieldDescriptor(descriptor);
			SimpleFieldDescriptor<T> simpleDescriptor = descriptor as SimpleFieldDescriptor<T>;
			// The override must be the same simple type; a descriptor of another kind throws.
			if (simpleDescriptor == null)
				throw new SchemaFormatException("Can not cast FieldDescriptor to SimpleFieldDescriptor");

			if (simpleDescriptor.AllowedValuesSpecified)
			{
				if (AllowedValuesSpecified)
					m_Allowed.Clear();
				else
					m_Allowed = new AllowedValuesCollection<T>();

				m_Allowed.AddRange(simpleDescriptor.AllowedValues);
			}

			if (simpleDescriptor.DefaultValueSpecified)
			{
				m_DefaultValue = (T)simpleDescriptor.DefaultValue;
				m_DefaultSet = true;
			}

			if (simpleDescriptor.MaximumValueSpecified)
			{
				m_MaximumValue = simpleDescriptor.MaximumValue;
				m_MaximumSet = true;
			}

			if (simpleDescriptor.MinimumValueSpecified)
			{
				m_MinimumValue = simpleDescriptor.MinimumValue;
				m_MinimumSet = true;
			}
		}

		internal override string GetXmlText()
		{
			// With no default, limits or allowed list, the self-closing form from the base class
			// is used as is.
			if (!m_DefaultSet && !m_MinimumSet && !m_MaximumSet && !AllowedValuesSpecified)
				return base.GetXmlText();

			string output = base.GetXmlText();
			// Turns the self-closing tail "/>" (with the space before it) into ">" so child
			// elements can follow; the base text always ends with a space and "/>", so the last
			// two characters go.
			output = output.Remove(output.Length - 2) + ">";

			if (AllowedValuesSpecified)
			{
				output += "<Allowed>";
				foreach (T element in m_Allowed)
					output += String.Format("<Value>{0}</Value>", GetStringFromT(element));
				output += "</Allowed>";
			}

			if (m_DefaultSet)
			{
				output += String.Format("<Default>{0}</Default>", GetStringFromT(DefaultValue));
			}

			if (m_MinimumSet)
			{
				// Minimum and maximum are written with default formatting, unlike the allowed list
				// and the default value.
				output += String.Format("<Minimum>{0}</Minimum>", MinimumValue);
			}

			if (m_MaximumSet)
			{
				output += String.Format("<Maximum>{0}</Maximum>", MaximumValue);
			}

			output += "</Field>";

			return output;
		}

		/// <summary>
		/// Enum values are written as their constant so the text can be parsed back; other values
		/// use ToString.
		/// </summary>
		private string GetStringFromT(object t)
		{
			if (t is EnumValue)
				return ((EnumValue)t).Constant.ToString();
			else
				return t.ToString();
		}
	}



	public class StringFieldDescriptor : SimpleFieldDescriptor<string>
	{
		internal StringFieldDescriptor(XmlNode node, SchemaType type) : base(node, type) { }
		internal override Field CreateField() { return new StringField(this); }
	}

	public class UInt64FieldDescriptor : SimpleFieldDescriptor<UInt64>
	{
		internal UInt64FieldDescriptor(XmlNode node, SchemaType type) : base(node, type) { }
		internal override Field CreateField() { return new UInt64Field(this); }
	}

	public class BooleanFieldDescriptor : SimpleFieldDescriptor<bool>
	{
		internal BooleanFieldDescriptor(XmlNode node, SchemaType type) : base(node, type) { }
		internal override Field CreateField() { return new BooleanField(this); }
	}

	public class UInt32FieldDescriptor : SimpleFieldDescriptor<UInt32>
	{
		internal UInt32FieldDescriptor(XmlNode node, SchemaType type) : base(node, type) { }
		internal override Field CreateField() { return new UInt32Field(this); }
	}

	public class EnumFieldDescriptor : SimpleFieldDescriptor<EnumValue>
	{
		internal EnumFieldDescriptor(XmlNode node, SchemaType type) : base(node, type) { }
		internal override Field CreateField() { return new EnumField(this); }
	}



	public class AllowedValuesCollection<T> : List<T>
	{
		public override string ToString()
		{
			string output = "( ";
			foreach (T entry in this)
				output += entry + ", ";
			// Removes the trailing ", " left after the last entry. For values 1 and 2 this gives
			// "( 1, 2 )".
			return output.Substring(0, output.Length - 2) + " )";
		}
	}

	public class ArrayFieldDescriptor : FieldDescriptor
	{
		private int m_MinimumLength;
		/// <summary>
		/// -1 means no maximum length, and a minimum of 0 means no minimum; merge and XML output
		/// rely on these two values meaning "not set".
		/// </summary>
		private int m_MaximumLength=-1;
		private FieldDescriptor m_ContainerFieldDescriptor;

		internal ArrayFieldDescriptor(XmlNode node, SchemaType type, FieldDescriptor containerFieldDescriptor)
			: base(node, type)
		{
			m_ContainerFieldDescriptor = containerFieldDescriptor;

			XmlNode minimumLength = node.SelectSingleNode("MinimumLength");
			if (minimumLength != null)
				m_MinimumLength = Convert.ToInt32(minimumLength.InnerXml);

			XmlNode maximumLength = node.SelectSingleNode("MaximumLength");
			if (maximumLength != null)
				m_MaximumLength = Convert.ToInt32(maximumLength.InnerXml);
		}

		public int MinimumLength
		{
			get { return m_MinimumLength; }
		}

		public int MaximumLength
		{
			get { return m_MaximumLength; }
		}

		public FieldDescriptor ContainerFieldDescriptor
		{
			get
			{
				return m_ContainerFieldDescriptor;
			}
		}

		internal override Field CreateField()
		{
			return new ArrayField(this);
		}

		public override string ToString(int indent)
		{
			string extraIndent = new string('\t', indent + 1);

			string output = base.ToString(indent);
			output = output.Replace("Field ", "Array ");
			if (m_MinimumLength != 0)
				output += extraIndent + "Minimum length: " + m_MinimumLength + "\n";
			if (m_MaximumLength != -1)
				output += extraIndent + "Maximum length: " + m_MaximumLength + "\n";

			return output;
		}

		internal override void MergeWithFieldDescriptor(FieldDescriptor descriptor)
		{
			base.MergeWithFieldDescriptor(descriptor);

			ArrayFieldDescriptor arrayDescriptor = descriptor as ArrayFieldDescriptor;
			if (arrayDescriptor == null)
				throw new SchemaFormatException("Can not cast FieldDescriptor to ArrayFieldDescriptor");

			// Because 0 and -1 mean "not set", an override cannot set the minimum back to 0 or the
			// maximum back to unlimited.
			if (arrayDescriptor.MinimumLength != 0)
				m_MinimumLength = arrayDescriptor.MinimumLength;

			if (arrayDescriptor.MaximumLength != -1)
				m_MaximumLength = arrayDescriptor.MaximumLength;
		}

		internal override string GetXmlText()
		{
			if (m_MinimumLength == 0 && m_MaximumLength == -1)
				return "<Array" + base.GetXmlText().Substring("<Field".Length);

			string output = "<Array" + base.GetXmlText().Substring("<Field".Length);
			// Removes only the "/" of the closing "/>", keeping the trailing space before ">", so
			// length elements can be appended inside the Array tag.
			output = output.Remove(output.Length - 2, 1);

			if (m_MinimumLength != 0)
			{
				output += String.Format("<MinimumLength>{0}</MinimumLength>",m_MinimumLength);
			}

			if (m_MaximumLength != -1)
			{
				output += String.Format("<MaximumLength>{0}</MaximumLength>", m_MaximumLength);
			}
			output += " </Array>";

			return output;
		}
	}

	public class OverrideSchema
	{
		private string m_Name;
		private XmlDocument m_Body;

		/// <summary>
		/// Leaves the body unset so a derived class can supply it through the virtual Body
		/// property.
		/// </summary>
		protected OverrideSchema(string name)
		{
			m_Name = name;
		}

		public OverrideSchema(string name, byte[] body)
			: this(name)
		{
			m_Body = new XmlDocument();
			// The bytes are decoded as UTF-8 and the resulting text is parsed; invalid XML throws
			// here.
			m_Body.InnerXml = Encoding.UTF8.GetString(body);
		}

		public OverrideSchema(string name, XmlDocument body)
			: this(name)
		{
			m_Body = body;
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public virtual XmlDocument Body
		{
			get { return m_Body; }
		}
	}

	public class OverrideSchemaCollection : List<OverrideSchema>
	{
	}
}
