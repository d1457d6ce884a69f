using System;
using System.Xml;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// SchemaFormatException is an exception indicating
	/// bad format or structure of the xml schema.
	/// </summary>
	public class SchemaFormatException : Exception
	{
		#region Constructors

		/// <summary>
		/// Initializes an instance of the <see cref="SchemaFormatException"/> class.
		/// </summary>
		/// <param name="s">Message</param>
		public SchemaFormatException(string s)
			: base(s)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="SchemaFormatException"/> class.
		/// </summary>
		/// <param name="msg">Message</param>
		/// <param name="schemaPath">Path of schema, which caused an exception</param>
		public SchemaFormatException(string msg, string schemaPath)
			: base(msg)
		{
			// Null when built without a path.
			m_FailedSchemaPath = schemaPath;
		}

		/// <summary>
		/// Initializes an instance of the <see cref="SchemaFormatException"/> class.
		/// </summary>
		/// <param name="s">Message</param>
		/// <param name="node">Failed Node</param>
		public SchemaFormatException(string s, XmlNode node)
			: base(s)
		{
			// Null when built without a node.
			m_FailedNode = node;
		}


		#endregion

		#region Properties

		/// <summary>
		/// The path to failed schema
		/// </summary>
		public string FailedSchemaPath
		{
			get
			{
				// Null unless the path constructor was used.
				return m_FailedSchemaPath;
			}
		}

		/// <summary>
		/// Gets the failed node.
		/// </summary>
		/// <value>The failed node.</value>
		public XmlNode FailedNode
		{
			get
			{
				// Null unless the node constructor was used.
				return m_FailedNode;
			}
		}

		#endregion
		#region Fields

		/// <summary>
		/// Set only by the XmlNode constructor.
		/// </summary>
		private XmlNode m_FailedNode;
		/// <summary>
		/// Set only by the schema path constructor.
		/// </summary>
		private string m_FailedSchemaPath;

		#endregion
	}
}
