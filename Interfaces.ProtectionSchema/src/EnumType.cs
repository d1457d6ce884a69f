/*
 * Builds an enum type from a schema XML node by turning each non-comment child into an EnumValue
 * with a name and an integer constant. Each value object is stored in two dictionaries, one keyed
 * by name and one by constant, so both maps share the same instances. ParseValue accepts either
 * form of input and finds it in the matching map. MergeWithEnum only checks that another enum
 * agrees with this one, and GetXmlText writes the name map back out as an Enum element.
 */
using System.Collections.Generic;
using System.Xml;

namespace Interfaces.ProtectionSchema
{
	internal class EnumType : SimpleType, IEnumConvertor
	{
		#region Constructors

		public EnumType(XmlNode node)
			: base(node)
		{
			// Running counter for values without a Constant attribute: three unnumbered values get
			// 0, 1 and 2, in child order.
			int nextConstant = 0;
			foreach (XmlNode enumNode in node.ChildNodes)
			{
				//Skip comments
                if (enumNode.NodeType == XmlNodeType.Comment)
                    continue;

				XmlAttribute enumNameAttr = enumNode.Attributes["Name"];

				if (enumNameAttr == null)
					throw new SchemaFormatException("Value name was not specified", enumNode);

				XmlAttribute enumConstAttr = enumNode.Attributes["Constant"];

				int enumValue;
				if (enumConstAttr == null)
				{
					enumValue = nextConstant;
					nextConstant++;
				}
				else
				{
					// An explicit Constant resets the counter, and the next implicit value
					// follows it: Constant 5 followed by an unnumbered value gives 5 and 6.
					nextConstant = int.Parse(enumConstAttr.Value);
					enumValue = nextConstant;
					nextConstant++;
				}

				EnumValue ev = new EnumValue(enumNameAttr.Value, enumValue );
				// Add throws on a repeated key, so every name and every constant must be unique
				// within one enum, including implicit constants that collide with explicit ones.
				m_StringToObjectMap.Add(enumNameAttr.Value, ev );
				// Both maps hold the same EnumValue object, so a caption set through one map is
				// also seen through the other.
				m_IndexToObjectMap.Add(enumValue, ev);
			}
		}

		#endregion

		#region Properties

		public Dictionary<string, EnumValue> StringToObjectMap
		{
			get { return m_StringToObjectMap; }
		}

		public Dictionary<int, EnumValue> IndexToObjectMap
		{
			get { return m_IndexToObjectMap; }
		}

		#endregion

		internal override object ParseValue(string source)
		{
			int intValue;
			// Numeric input is tried first and resolved by constant; NumberStyles.Number also
			// accepts surrounding spaces, a sign and thousands separators, so "1,000" looks up
			// constant 1000. Anything else is looked up by exact, case-sensitive name.
			if (int.TryParse(source, System.Globalization.NumberStyles.Number, null, out intValue))
			{
				if (!m_IndexToObjectMap.ContainsKey(intValue))
					throw new SchemaFormatException("Unable to find value for '" + source + "'", SchemaPath);
				return m_IndexToObjectMap[intValue];
			}

			if (!m_StringToObjectMap.ContainsKey(source))
				throw new SchemaFormatException("Unable to find value for '" + source + "'", SchemaPath);

			return m_StringToObjectMap[source];
		}

		internal override FieldDescriptor CreateDescriptor(XmlNode node)
		{
			return new EnumFieldDescriptor(node, this);
		}

		public void MergeWithEnum(EnumType type)
		{
			// Only checks that every name in the other enum exists here with the same constant;
			// nothing is added, and names found only in this enum are allowed.
			foreach (KeyValuePair<string, EnumValue> pair in type.StringToObjectMap)
			{
				if (!m_StringToObjectMap.ContainsKey(pair.Key))
					throw new SchemaFormatException("Merge enum error", type.SchemaPath);
				int constant = m_StringToObjectMap[pair.Key].Constant;
				if (constant != pair.Value.Constant)
					throw new SchemaFormatException("Merge enum error", type.SchemaPath);
			}
		}

		/// <summary>
		/// Names are escaped as attribute values; values come in dictionary enumeration order.
		/// </summary>
		public string GetXmlText()
		{
			string res = string.Empty;
			foreach (KeyValuePair<string, EnumValue> pair in m_StringToObjectMap)
            {
                // Both the name and the type name are escaped, so characters such as quotes or
                // ampersands stay valid inside the attribute.
                res += string.Format("<Value Name=\"{0}\" Constant=\"{1}\" />", System.Security.SecurityElement.Escape(pair.Key), pair.Value.Constant);
			}
			string xml = string.Format("<Enum Name=\"{0}\">{1}</Enum>", System.Security.SecurityElement.Escape(Name), res);
			return xml;
		}

		private Dictionary<int, EnumValue> m_IndexToObjectMap = new Dictionary<int, EnumValue>();
		private Dictionary<string, EnumValue> m_StringToObjectMap = new Dictionary<string, EnumValue>();
	}

}
