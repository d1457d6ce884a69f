using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using CommonLibrary;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Descriptor class for Complex Fields
	/// </summary>
	public class ComplexFieldDescriptor : FieldDescriptor
	{
		/// <summary>
		/// Constructor of ComplexFieldDescriptor class.
		/// </summary>
		/// <param name="node">XML schema node describing the field.</param>
		/// <param name="type">The type object corresponding to the field.</param>
		internal ComplexFieldDescriptor(XmlNode node, SchemaType type)
			: base(node, type)
		{
			// Only the presence of a Default child is recorded; its markup is kept as text for
			// GetXmlText.
			XmlNode defaultNode = node.SelectSingleNode("Default");
			if (defaultNode != null)
			{
				m_DefaultValue = new ComplexField(this);
				m_DefaultString = defaultNode.InnerXml;
			}
		}

		/// <summary>
		/// Returns the default value for the field.
		/// </summary>
		public ComplexField DefaultValue
		{
			get { return m_DefaultValue; }
		}

		/// <summary>
		/// Gets the fields dictionary of current type
		/// </summary>
		public FieldDescriptorMap Fields
		{
			get
			{
				return ((ComplexType)Type).Fields;
			}
		}

		/// <summary>
		/// Creates a new field value based on the descriptor.
		/// </summary>
		/// <returns>The field value.</returns>
		internal override Field CreateField()
		{
			return new ComplexField(this);
		}

		/// <summary>
		/// Merges the current object with another one.
		/// </summary>
		/// <param name="descriptor">Descriptor to merge with.</param>
		internal override void MergeWithFieldDescriptor(FieldDescriptor descriptor)
		{
			base.MergeWithFieldDescriptor(descriptor);

			ComplexFieldDescriptor fieldDescriptor = descriptor as ComplexFieldDescriptor;
			// Merging with a descriptor of another kind is a schema format error.
			if (fieldDescriptor == null)
				throw new SchemaFormatException("Can not cast FieldDescriptor to ComplexFieldDescriptor");

			// A default from the other descriptor replaces this one's; a missing one leaves it
			// unchanged.
			if (fieldDescriptor.DefaultValue != null)
			{
				m_DefaultValue = fieldDescriptor.DefaultValue;
				m_DefaultString = fieldDescriptor.m_DefaultString;
			}
		}

		internal override string GetXmlText()
		{
			// Without a default the base text is used unchanged.
			if (m_DefaultValue == null)
				return base.GetXmlText();

			string xml = base.GetXmlText();
			// Assumes the base text ends with a self-closing "/>": removing the slash turns
			// "<Field ... />" into "<Field ...>" so a Default child can follow.
			xml = xml.Remove(xml.Length - 2, 1);

			if (m_DefaultString != string.Empty)
				xml += string.Format("<Default>{0}</Default>", m_DefaultString);
			else
				xml += "<Default />";

			xml += "</Field>";

			return xml;
		}

		private ComplexField m_DefaultValue = null;
		private string m_DefaultString = null;

	}
}
