/*
 * Parses a schema Type element into named nested types and fields, and rebuilds it as XML text.
 * The constructor walks the child elements in document order and recurses for nested Type
 * elements. It shares one scope map of known types with each child, so a field can resolve type
 * names declared above it. MergeWithType applies another parsed type's nested types and fields
 * onto this one according to each item's MergeType, and GetXmlText writes the result back out.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Interfaces.ProtectionSchema
{
    internal class ComplexType : SchemaType
    {
        /// <summary>
        /// Scope for this element: the outer known types, plus this type and the nested types
        /// parsed so far; it is passed to each field and nested type.
        /// </summary>
        private SchemaTypeMap m_KnownTypes;
        private SchemaTypeMap m_Types = new SchemaTypeMap();
        private FieldDescriptorMap m_Fields = new FieldDescriptorMap();

        internal ComplexType(XmlNode body, SchemaTypeMap knownTypes, bool publicOnly)
            : base(body)
        {
            // The scope starts from the outer known types and holds this type under its own name,
            // replacing any outer type of that name, so references inside resolve to this element.
            m_KnownTypes = new SchemaTypeMap(knownTypes);
            if (m_KnownTypes.ContainsKey(Name))
                m_KnownTypes.Remove(Name);
            m_KnownTypes.Add(this);
            foreach (XmlNode node in body.ChildNodes)
            {
                // Comments must be skipped before the Public check, because XmlNode.Attributes is
                // null for comment nodes.
                if (node.NodeType == XmlNodeType.Comment)
                    continue;
                if (publicOnly)
                {
                    // bool.Parse accepts only true or false, ignoring case, and throws
                    // FormatException on any other value; a child with no Public attribute is
                    // skipped.
                    XmlAttribute publicAttr = node.Attributes["Public"];
                    if (publicAttr == null || !bool.Parse(publicAttr.Value))
                        continue;
                }
                if (node.Name == "Field" || node.Name == "Array")
                {
                    // A field resolves its type against the scope as it stands now, so it can name
                    // only nested types declared before it in this element.
                    FieldDescriptor field = FieldDescriptor.CreateFieldDescriptor(node, m_KnownTypes);
                    if (m_Fields.ContainsKey(field.Name))
                        throw new SchemaFormatException("Found two fields with same names under single element", node);
                    m_Fields.Add(field.Name, field);
                }
                else if (node.Name == "Type" || node.Name == "Enum")
                {
                    // A nested Type gets the same scope map, so it sees this type and its earlier
                    // siblings; an Enum is built without the scope.
                    SchemaType type = node.Name == "Type" ? (SchemaType)new ComplexType(node, m_KnownTypes, publicOnly) : new EnumType(node);
                    if (m_Types.ContainsKey(type.Name))
                        throw new SchemaFormatException("Found two types with same name under single element", node);
                    if (m_KnownTypes.ContainsKey(type.Name))
                    {
                        SchemaType oldType = m_KnownTypes[type.Name];
                        // A known type of this name from the same schema path is a redefinition
                        // and fails; one from another path is replaced, so the nested type shadows
                        // it.
                        if (oldType.SchemaPath == this.SchemaPath)
                            throw new SchemaFormatException(string.Format("Type with name '{0}' already defined", type.Name), node);
                        m_KnownTypes.Remove(type.Name);
                    }
                    m_Types.Add(type.Name, type);
                    m_KnownTypes.Add(type.Name, type);
                }
                else
                    throw new SchemaFormatException("Unknown element type", node);
            }
        }

        public FieldDescriptorMap Fields
        {
            get { return m_Fields; }
        }

        public override string ToString(int indent)
        {
            return base.ToString(indent) + m_Types.ToString(indent + 1) + m_Fields.ToString(indent + 1);
        }

        internal override object ParseValue(string source)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Applies another type's nested types first, then its fields. Add inserts an item only
        /// when no item of that name exists. Default merges the item into the existing one of that
        /// name. Remove deletes the existing item. Default and Remove do nothing when the name is
        /// absent, and any other MergeType value is ignored.
        /// </summary>
        internal void MergeWithType(ComplexType type)
        {
            foreach (SchemaType nestedType in type.m_Types.Values)
            {
                bool contains = m_Types.ContainsKey(nestedType.Name);
                switch (nestedType.MergeType)
                {
                    case MergeType.Add:
                        if (contains)
                            break;
                        m_Types.Add(nestedType);
                        // A known type of the same name that already exists is kept, not replaced.
                        if (!m_KnownTypes.ContainsKey(nestedType.Name))
                            m_KnownTypes.Add(nestedType);
                        break;
                    case MergeType.Default:
                        if (!contains)
                            break;
                        SchemaType parentNestedType = m_Types[nestedType.Name];
                        if (parentNestedType is ComplexType)
                            ((ComplexType)parentNestedType).MergeWithType(nestedType as ComplexType);
                        else if (parentNestedType is EnumType)
                            ((EnumType)parentNestedType).MergeWithEnum(nestedType as EnumType);
                        break;
                    case MergeType.Remove:
                        if (!contains)
                            break;
                        // The name is dropped from both maps, so it no longer resolves in this
                        // scope.
                        m_Types.Remove(nestedType.Name);
                        m_KnownTypes.Remove(nestedType.Name);
                        break;
                }
            }
            foreach (FieldDescriptor field in type.m_Fields.Values)
            {
                bool contains = m_Fields.ContainsKey(field.Name);
                switch (field.MergeType)
                {
                    case MergeType.Add:
                        if (contains)
                            break;
                        m_Fields.Add(field.Name, field);
                        break;
                    case MergeType.Default:
                        if (!contains)
                            break;
                        FieldDescriptor parentField = m_Fields[field.Name];
                        parentField.MergeWithFieldDescriptor(field);
                        break;
                    case MergeType.Remove:
                        if (!contains)
                            break;
                        m_Fields.Remove(field.Name);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the Type element as text, with nested types before fields. Name and Description
        /// are escaped as attribute values. An element with no children is written self-closing.
        /// </summary>
        public string GetXmlText()
        {
            string subTypes = string.Empty;
            string fields = string.Empty;

            foreach (SchemaType subType in m_Types.Values)
            {
                if (subType is ComplexType)
                {
                    subTypes += ((ComplexType)subType).GetXmlText();
                }
                if (subType is EnumType)
                {
                    subTypes += ((EnumType)subType).GetXmlText();
                }
            }

            foreach (FieldDescriptor field in m_Fields.Values)
            {
                fields += field.GetXmlText();
            }

            // Example: Name A&B with no description and no children gives <Type Name="A&amp;B" />.
            string res = string.Format("<Type Name=\"{0}\"", System.Security.SecurityElement.Escape(Name));

            if (Description != string.Empty)
                res += string.Format(" Description=\"{0}\"", System.Security.SecurityElement.Escape(Description));
            if (subTypes != string.Empty || fields != string.Empty)
                res += string.Format(">{0}{1}</Type>", subTypes, fields);
            else
                res += " />";

            return res;
        }
    }
}
