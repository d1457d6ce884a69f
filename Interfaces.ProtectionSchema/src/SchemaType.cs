/*
 * Base classes for schema types read from XML nodes. An XML node must carry a Name and may carry a
 * Description and a Merge mode. The constructor also builds a backslash-joined path from the Name
 * attributes of the node and its ancestors. Subclasses turn source text into typed values through
 * ParseValue, and SimpleType adds creation of field descriptors from XML.
 */
using System;
using System.Xml;

namespace Interfaces.ProtectionSchema
{
	internal abstract class SchemaType
	{
		#region Constructors

		public SchemaType(string name)
		{
			m_Name = name;
		}

		public SchemaType(XmlNode node)
		{
			XmlAttribute name = node.Attributes["Name"];
			if (name == null)
				throw new SchemaFormatException("Name tag is missing", node);

			m_Name = name.Value;

            XmlAttribute desc = node.Attributes["Description"];
            if (desc != null)
                m_Description = desc.Value;

			XmlAttribute mergeTypeAttr = node.Attributes["Merge"];
			if (mergeTypeAttr != null)
				m_MergeType = (MergeType)Enum.Parse(typeof (MergeType), mergeTypeAttr.InnerText, true);

			XmlNode parentNode = node;
			// Each named node up to the document element is prepended to the path, so a node Mode
			// inside Settings inside R gives "R\Settings\Mode\", with a trailing backslash. The
			// walk stops at the first ancestor without a Name attribute.
			while (parentNode.ParentNode != null)
			{
				XmlAttribute parentName = parentNode.Attributes["Name"];
				if (parentName == null)
					return;
				m_SchemaPath = parentName.Value + @"\" + m_SchemaPath;
				parentNode = parentNode.ParentNode;
			}
		}
		#endregion

		internal abstract object ParseValue(string source);

		#region Overrides and Properties

		public override string ToString()
		{
			return ToString(0);
		}

		public virtual string ToString(int indent)
		{
			// Each indent level adds one tab, and the schema path line gets one more tab than the
			// name line.
			string tab = new string('\t', indent);
			return tab + "Type Name=" + m_Name + "\n" + tab + "\tSchema path=" + m_SchemaPath + "\n";
		}

		#endregion

		#region Properties

		public string Name
		{
			get { return m_Name; }
		}

		public string Description
		{
			get { return m_Description; }
		}

		public string SchemaPath
		{
			get { return m_SchemaPath; }
		}

        internal MergeType MergeType
        {
            get { return m_MergeType; }
        }

        #endregion Properties

		string m_Name;
		string m_Description = string.Empty;
		string m_SchemaPath = string.Empty;
		MergeType m_MergeType = MergeType.Default;
	}

	internal abstract class SimpleType : SchemaType
	{
		#region Constructors

		protected SimpleType(string name)
			: base(name)
		{
		}

		protected SimpleType(XmlNode node)
			: base(node)
		{
		}
		#endregion
		internal abstract FieldDescriptor CreateDescriptor(XmlNode node);
	}
}
