/*
 * Loads a schema document whose root must have exactly two children: a "Type" node for the root
 * complex type and a "Field" node for the root field built on that type. A type map is seeded with
 * the string, boolean, 32-bit and 64-bit unsigned types before the root type is parsed, then the
 * root type is added under its own name. The root field's descriptor is built from the field node
 * and the root type. Other schemas merge in types first, then fields, and SchemaBody and ToString
 * render both under a Schema element.
 */
using System;

using System.Xml;
using System.Text;

namespace Interfaces.ProtectionSchema
{
	// -----------------------------------------------
	//   SCHEMA CLASS
	// -----------------------------------------------

	public class Schema
	{
		// the field tree (the most important field)
		private ComplexType m_RootType = null;
		private ComplexField m_RootField = null;

		/// <summary>
		/// publicOnly is passed on only to the root ComplexType constructor.
		/// </summary>
		public Schema (string schemaFileName, bool publicOnly)
		{
			LoadSchemaFile (schemaFileName, publicOnly);
		}

		public Schema(StringBuilder xml, bool publicOnly)
		{
			LoadSchemaText(xml.ToString (), publicOnly);
		}

		public XmlDocument SchemaBody
		{
			get
			{
				// Reparses the generated text into a new XmlDocument on each call, so edits to the
				// returned document leave this schema unchanged.
				string xmlBody = String.Format ("<Schema>{0}{1}</Schema>", m_RootType.GetXmlText (), m_RootField.Descriptor.GetXmlText ());
				XmlDocument doc = new XmlDocument ();
				doc.InnerXml = xmlBody;
				return doc;
			}
		}

		public void MergeSchema (string schemaFileName)
		{
			// Merged schemas are always loaded with publicOnly false, whatever this schema used.
			Schema s = new Schema (schemaFileName, false);
			MergeSchema (s);
		}

		public void MergeSchema (Schema sch)
		{
			// Types are merged before the root field.
			m_RootType.MergeWithType (sch.RootType);
			m_RootField.MergeWithField (sch.RootField);
		}

		public void MergeSchema (StringBuilder xml)
		{
			Schema s = new Schema (xml, false);
			MergeSchema (s);
		}

		// ==============================================
		// Properties
		// ==============================================

		public ComplexField RootField
		{
			get
			{
				return m_RootField;
			}
		}
		
		internal ComplexType RootType
		{
			get
			{
				return m_RootType;
			}
		}

		// ==============================================
		// Private methods
		// ==============================================

		private void LoadSchemaFile (string fileName, bool publicOnly)
		{
			// instantiate the loading elements
			XmlDocument doc = new XmlDocument ();
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			doc.XmlResolver = null;

			try
			{
				doc.Load (fileName);
			}
			catch (XmlException ex)
			{
				// Malformed XML is wrapped in ApplicationException with the parser error as inner
				// exception; other failures, such as a missing file, propagate unchanged.
				throw new ApplicationException
					("XML file loading error.", ex);
			}
			
			LoadSchema (doc, publicOnly);
		}

		/// <summary>
		/// Unlike file loading, an XmlException from malformed text reaches the caller unwrapped.
		/// </summary>
		private void LoadSchemaText(string xml, bool publicOnly)
		{
			// instantiate the document
			XmlDocument doc = new XmlDocument ();
			doc.XmlResolver = null;

			// load the xml document from a string
			doc.LoadXml (xml);

			// proceed with schema loading
			LoadSchema (doc, publicOnly);
		}

		private void LoadSchema (XmlDocument doc, bool publicOnly)
		{
			// ChildNodes also counts comment nodes, so a comment beside Type and Field makes the
			// count three and the schema is rejected.
			if (doc.DocumentElement.ChildNodes.Count != 2)
				throw new ArgumentException("Invalid schema format (missing TSettings or Settings)");

			XmlNode typeNode = doc.DocumentElement.SelectSingleNode("Type");
			if (typeNode == null)
				throw new ArgumentException("Invalid schema format (missing root type)");

			XmlNode fieldNode = doc.DocumentElement.SelectSingleNode("Field");
			if (fieldNode == null)
				throw new ArgumentException("Invalid schema format (missing root field)");
			
			SchemaTypeMap map = new SchemaTypeMap ();
			
			// The built-in types are in the map before the root type is parsed against it.
			map.Add (new StringType ());
			map.Add (new BooleanType ());
			map.Add (new UInt32Type ());
			map.Add (new UInt64Type ());
				
			// load the types
			m_RootType = new ComplexType (typeNode, map, publicOnly);

			// Dictionary.Add throws ArgumentException if the root type's name matches a built-in
			// type name.
			map.Add (m_RootType.Name, m_RootType);

			// load the fields
			m_RootField = new ComplexField (new ComplexFieldDescriptor (fieldNode, m_RootType));
		}

		public override string ToString()
		{
			// Produces the same text SchemaBody parses.
			return String.Format
				("<Schema>{0}{1}</Schema>", m_RootType.GetXmlText (), m_RootField.Descriptor.GetXmlText ());
		}
	}
}
