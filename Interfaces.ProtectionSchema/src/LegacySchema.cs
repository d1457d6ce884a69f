/*
 * Parses an XML schema description, a "Schema" root holding one root type and one root field, into
 * a tree of structure and enum types, simple and array fields, and their default and restriction
 * values. Each member keeps the owning LegacySchema, whose Public flag drops non-public members
 * during parsing, and its owner type, which supplies dotted full names and the scope for type-name
 * resolution. A second schema can be merged in through per-member merge directives, the tree can
 * be written back as XML, and LoadConfig walks the root field to check a configuration document
 * and build LegacyBuilderConfig elements. The static LoadValue converts element text to typed
 * values throughout.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Diagnostics;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Holds the parsed schema; the constructor must set both roots, and every other method
	/// dereferences them without checks.
	/// </summary>
	internal class LegacySchema
	{
		/// <summary>
		/// Raised for a malformed schema description, for a failed merge, and when a value cannot
		/// be parsed while the schema itself is being read.
		/// </summary>
		public class InvalidSchemaFormatException : Exception
		{
			public InvalidSchemaFormatException()
			{
			}

			public InvalidSchemaFormatException(string message) : base(message)
			{
			}

			public InvalidSchemaFormatException(string message, Exception innerException)
				: base(message, innerException)
			{
			}
		}

		/// <summary>
		/// Raised while loading a configuration document against the schema: duplicate or unknown
		/// elements, missing mandatory values, and values that break a restriction or an array
		/// length limit.
		/// </summary>
		public class InvalidConfigFormatException : Exception
		{
			public InvalidConfigFormatException()
			{
			}

			public InvalidConfigFormatException(string message) : base(message)
			{
			}

			public InvalidConfigFormatException(string message, Exception innerException)
				: base(message, innerException)
			{
			}
		}

		/// <summary>
		/// Raised by the LoadValue methods; callers in this file wrap it into one of the two
		/// exceptions above, with the member name added to the message.
		/// </summary>
		public class InvalidValueFormatException : Exception
		{
			public InvalidValueFormatException()
			{
			}

			public InvalidValueFormatException(string message) : base(message)
			{
			}

			public InvalidValueFormatException(string message, Exception innerException)
				: base(message, innerException)
			{
			}
		}


		/// <summary>
		/// Members read schema.Public while they are being built, so m_public is set before any
		/// child is parsed. Child elements other than Type, Enum, Field and Array are ignored, and
		/// so are non-element nodes.
		/// </summary>
		public LegacySchema(XmlDocument document, bool publicMembersOnly)
		{
			m_public = publicMembersOnly;

			if (document.DocumentElement.Name != "Schema")
				throw new InvalidSchemaFormatException("The root name is not \"Schema\"");
			foreach (XmlNode node in document.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
					continue;
				// "Type" and "Enum" share the single root type slot, and "Field" and "Array" share
				// the single root field slot; a second entry for either slot throws.
				if (element.Name == "Type")
				{
					if (m_rootType != null)
						throw new InvalidSchemaFormatException("The schema description contains more than one root type (element with name \"Type\")");
					// Passing this lets the member reach the schema's Public flag and m_rootType
					// while the schema is still under construction.
					m_rootType = new TypeStructure(this, null, element);
				}
				if (element.Name == "Enum")
				{
					if (m_rootType != null)
						throw new InvalidSchemaFormatException("The schema description contains more than one root type (element with name \"Type\")");
					m_rootType = new TypeEnum(this, null, element);
				}
				else if (element.Name == "Field")
				{
					if (m_rootField != null)
						throw new InvalidSchemaFormatException("The schema description contains more than one root field (elements with name \"Field\" and \"Array\")");
					// A root field whose Type names a schema type looks up m_rootType while the
					// field is being built, so the Type or Enum element must come before it in the
					// document.
					m_rootField = new FieldSimple(this, null, element);
				}
				else if (element.Name == "Array")
				{
					if (m_rootField != null)
						throw new InvalidSchemaFormatException("The schema description contains more than one root field (elements with name \"Field\" and \"Array\")");
					m_rootField = new FieldArray(this, null, element);
				}
			}

			if (m_rootType == null)
				throw new InvalidSchemaFormatException("The root type is not defined");
			if (m_rootField == null)
				throw new InvalidSchemaFormatException("The root field is not defined");
			// In public mode a non-public member skips part of its own parsing, so a non-public
			// root is rejected here rather than kept half-built.
			if (m_public && (m_rootType.Public == false || m_rootField.Public == false))
				throw new InvalidSchemaFormatException("Root elements of schema must be public");
		}

		/// <summary>
		/// Produces the same layout the constructor reads, root type first, so the result can be
		/// passed back into a new LegacySchema.
		/// </summary>
		public XmlDocument GetXml()
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml("<Schema/>");
			m_rootType.Save(document.DocumentElement);
			m_rootField.Save(document.DocumentElement);
			return document;
		}

		/// <summary>
		/// Merges the roots in place regardless of their own Merge attributes, and the roots must
		/// be of the same class on both sides. Members adopted through "add" are moved out of
		/// source rather than copied, so source is changed by the call.
		/// </summary>
		public void Merge(LegacySchema source)
		{
			m_rootType.Merge(source.m_rootType);
			m_rootField.Merge(source.m_rootField);
		}

		/// <summary>
		/// The document element itself stands for the root field, and its name is not compared with
		/// the field name. For a root field of structure type, the children of the document element
		/// are matched against the structure's fields.
		/// </summary>
		public LegacyBuilderConfig LoadConfig(XmlDocument document)
		{
			LegacyBuilderConfig config = new LegacyBuilderConfig();
			config.Root = m_rootField.LoadConfigElement(null, document.DocumentElement);
			return config;
		}

		/// <summary>
		/// Writes the same document that GetXml returns to the named file.
		/// </summary>
		public void Save(string fileName)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml("<Schema/>");
			m_rootType.Save(document.DocumentElement);
			m_rootField.Save(document.DocumentElement);
			document.Save(fileName);
		}


		/// <summary>
		/// Returns text only when the last child is an XmlText node. An empty element such as
		/// &lt;Minimum/&gt;, or an element ending in a comment or CDATA section, gives null. A null
		/// result is what LoadValue treats as "no value".
		/// </summary>
		public static string GetXmlElementText(XmlElement element)
		{
			if (element.LastChild is XmlText)
				return element.LastChild.Value;
			return null;
		}

		/// <summary>
		/// Same rule as GetXmlElementText, for any node kind.
		/// </summary>
		public static string GetXmlNodeText(XmlNode node)
		{
			if (node.LastChild is XmlText)
				return node.LastChild.Value;
			return null;
		}

		/// <summary>
		/// Inverse of the Type attribute mapping in the Field constructor. A schema type gives its
		/// short Name, which the reloaded field resolves again through ResolveType from its owner.
		/// An unknown built-in type fails a debug assertion and yields null.
		/// </summary>
		public static string GetTypeName(object type)
		{
			// Type here is the nested schema class, not System.Type; the built-in cases below
			// compare the object by reference with typeof results.
			if (type is Type)
				return (type as Type).Name;
			if (type == typeof (bool))
				return "Boolean";
			if (type == typeof (string))
				return "String";
			if (type == typeof (sbyte))
				return "SByte";
			if (type == typeof (byte))
				return "Byte";
			if (type == typeof (short))
				return "Int16";
			if (type == typeof (ushort))
				return "UInt16";
			if (type == typeof (int))
				return "Int32";
			if (type == typeof (uint))
				return "UInt32";
			if (type == typeof (long))
				return "Int64";
			if (type == typeof (ulong))
				return "UInt64";
			if (type == typeof (DateTime))
				return "DateTime";
			Debug.Fail("Unable to get name of unknown type");
			return null;
		}

		/// <summary>
		/// Turns text into a value of the target type. Schema types parse their own text, strings
		/// accept null as empty, and every other target requires text. Bool, the eight integer
		/// types, DateTime and MergeType are recognised, and any other type throws. When a
		/// recognised type gets text it cannot parse, control falls through to the final throw.
		/// </summary>
		public static object LoadValue(object valueType, string valueString)
		{
			// Enum and structure types parse with their overrides of Type.LoadValue.
			if (valueType is Type)
				return (valueType as Type).LoadValue(valueString);

			if (valueType == typeof (string))
			{
				// An empty element, whose text reads as null, means the empty string rather than a
				// missing value.
				if (valueString == null)
					return string.Empty;
				return valueString;
			}

			if (valueString == null)
			{
				throw new InvalidValueFormatException(
					string.Format("Unable to convert the null string to the value of type \"{0}\"", valueType.GetType().Name));
			}

			// Matching ignores case: "True", "YES" and "1" give true, and "false", "No" and "0"
			// give false; anything else reaches the final throw.
			if (valueType == typeof (bool))
			{
				if (String.Compare(valueString, "true", true) == 0 ||
					String.Compare(valueString, "yes", true) == 0 ||
					String.Compare(valueString, "1", true) == 0)
					return true;
				if (String.Compare(valueString, "false", true) == 0 ||
					String.Compare(valueString, "no", true) == 0 ||
					String.Compare(valueString, "0", true) == 0)
					return false;
			}
			else if (valueType == typeof (sbyte) || valueType == typeof (byte) || 
				valueType == typeof (short) || valueType == typeof (ushort) ||
				valueType == typeof (int) || valueType == typeof (uint) || 
				valueType == typeof (long) || valueType == typeof (ulong))
			{
				// Lower-casing lets hex digits, the 0x prefix and the h and b suffixes be written
				// in either case, e.g. "0XFF" or "FFH".
				valueString = valueString.ToLower();
				bool isSigned = valueType == typeof (sbyte) || valueType == typeof (short) || valueType == typeof (int) ||
				                valueType == typeof (long);
				bool isPositive = true;
				// A sign is only taken from strings longer than one character, so a lone "+" or
				// "-" reaches the digit loop and fails there. Unsigned targets reject any sign,
				// even "+".
				if (valueString.Length > 1)
				{
					bool checkSign = false;
					if (valueString[0] == '+')
						checkSign = true;
					else if (valueString[0] == '-')
					{
						checkSign = true;
						isPositive = false;
					}
					if (checkSign)
						valueString = valueString.Remove(0, 1);
					if (checkSign && isSigned == false)
						throw new InvalidValueFormatException("The value of unsigned type has a sign");
				}
				ulong radix = 10;
				// The prefix wins over the suffixes: "0x1b" is hex 27, "1bh" is also hex 27, while
				// "1b" is binary 1. A string left with no digits, such as "" or "0x", yields 0.
				if (valueString.StartsWith("0x"))
				{
					radix = 0x10;
					valueString = valueString.Remove(0, 2);
				}
				else if (valueString.EndsWith("h"))
				{
					radix = 0x10;
					valueString = valueString.Remove(valueString.Length - 1, 1);
				}
				else if (valueString.EndsWith("b"))
				{
					radix = 0x02;
					valueString = valueString.Remove(valueString.Length - 1, 1);
				}

				ulong unsignedValue = 0;
				for (int index = 0; index < valueString.Length; index ++)
				{
					// Overflow is caught before the multiply and again before the digit is added.
					// For ulong, "18446744073709551616" reaches 1844674407370955161 after nineteen
					// digits and passes this test. It is then multiplied to 18446744073709551610
					// and fails the second test, because adding 6 would exceed ulong.MaxValue.
					if (unsignedValue > ulong.MaxValue/radix)
						throw new InvalidValueFormatException("Too big integer value");
					unsignedValue *= radix;
					// Only '0'-'9' and 'a'-'f' count as digits, and a digit must also be below the
					// radix, so the "2" in "12b" or an "a" in a decimal string is rejected.
					uint digit = valueString[index];
					uint code;
					if (digit >= 0x30 && digit <= 0x39)
						code = digit - 0x30;
					else if (digit >= 0x61 && digit <= 0x66)
						code = digit - 0x61 + 0x0a;
					else
						throw new InvalidValueFormatException("Invalid format of integer value");
					if (code >= radix)
						throw new InvalidValueFormatException("Invalid format of integer value");
					if (unsignedValue > ulong.MaxValue - code)
						throw new InvalidValueFormatException("Too big integer value");
					unsignedValue += code;
				}

				// Negative magnitudes may reach 2^63, so long.MinValue can be reached; positive
				// ones stop at long.MaxValue.
				if (isSigned)
				{
					if ((isPositive && unsignedValue > long.MaxValue) || (isPositive == false && unsignedValue > (ulong) long.MaxValue + 1))
						throw new InvalidValueFormatException("Too big signed integer value");
				}

				// For a magnitude of 2^63 the cast gives long.MinValue, and negating it in the
				// default unchecked context leaves it unchanged, so "-9223372036854775808" yields
				// long.MinValue.
				long signedValue;
				if (isPositive)
					signedValue = (long) unsignedValue;
				else
					signedValue = - (long) unsignedValue;
				// A narrow type accepts the value only if the cast round-trips unchanged;
				// otherwise control falls to the final throw. For example, int "3000000000" casts
				// to -1294967296, which differs, so it fails. Unsigned targets test unsignedValue,
				// since signs were refused above.
				if (valueType == typeof (sbyte))
				{
					if ((sbyte) signedValue == signedValue)
						return (sbyte) signedValue;
				}
				else if (valueType == typeof (byte))
				{
					if ((byte) unsignedValue == unsignedValue)
						return (byte) unsignedValue;
				}
				else if (valueType == typeof (short))
				{
					if ((short) signedValue == signedValue)
						return (short) signedValue;
				}
				else if (valueType == typeof (ushort))
				{
					if ((ushort) unsignedValue == unsignedValue)
						return (ushort) unsignedValue;
				}
				else if (valueType == typeof (int))
				{
					if ((int) signedValue == signedValue)
						return (int) signedValue;
				}
				else if (valueType == typeof (uint))
				{
					if ((uint) unsignedValue == unsignedValue)
						return (uint) unsignedValue;
				}
				else if (valueType == typeof (long))
				{
					return signedValue;
				}
				else if (valueType == typeof (ulong))
				{
					return unsignedValue;
				}
				else
					throw new InvalidValueFormatException("Too big integer value");
			}
			else if (valueType == typeof (DateTime))
			{
				try
				{
					// Uses the invariant culture. With NoCurrentDateDefault, a time-only string
					// gets the date 1 January of year 1 rather than today. Only a FormatException
					// is turned into a value error.
					return DateTime.Parse(valueString, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.NoCurrentDateDefault);
				}
				catch (FormatException)
				{
					throw new InvalidValueFormatException("Invalid date or time format");
				}
			}
			else if (valueType == typeof (MergeType))
			{
				// Matching is case-sensitive and uses the lower-case MergeType names, which
				// Member.OnSave writes back through ToString.
				if (String.Compare(valueString, "merge", false) == 0)
					return MergeType.merge;
				if (String.Compare(valueString, "add", false) == 0)
					return MergeType.add;
				if (String.Compare(valueString, "replace", false) == 0)
					return MergeType.replace;
				if (String.Compare(valueString, "remove", false) == 0)
					return MergeType.remove;
			}
			else
			{
				throw new InvalidValueFormatException(
					String.Format("Defining the values of type \"{0}\" is not supported", valueType.GetType()));
			}
			throw new InvalidValueFormatException(
				string.Format("Unable to convert the string \"{0}\" to the value of type \"{1}\"", valueString, valueType.GetType().Name));
		}


		/// <summary>
		/// Shared base of types and fields: name, visibility, description and merge directive, plus
		/// the owning schema and the owner type that place the member in the tree.
		/// </summary>
		public abstract class Member
		{
			protected string m_name = null;
			protected bool m_public = false;
			protected string m_description = null;
			protected MergeType m_mergeType = MergeType.merge;

			protected LegacySchema m_schema = null;
			protected Type m_ownerType = null;


			/// <summary>
			/// Attributes other than those read here are left to subclasses, which read Type,
			/// Strict or Mandatory from the same node. A missing or empty Name throws.
			/// </summary>
			protected Member(LegacySchema schema, Type ownerType, XmlNode description)
			{
				m_schema = schema;
				m_ownerType = ownerType;

				foreach (XmlAttribute attribute in description.Attributes)
				{
					if (attribute.Name == "Name")
						m_name = attribute.Value;
					else if (attribute.Name == "Public")
					{
						try
						{
							// Public accepts any bool spelling that LoadValue knows, e.g. "yes" or
							// "1".
							m_public = (bool) LoadValue(typeof (bool), attribute.Value);
						}
						catch (InvalidValueFormatException exception)
						{
							throw new InvalidSchemaFormatException(
								string.Format("The value of attribute \"Public\" of member \"{0}\" is invalid", FullName), exception);
						}
					}
					else if (attribute.Name == "Merge")
					{
						try
						{
							m_mergeType = (MergeType) LoadValue(typeof (MergeType), attribute.Value);
						}
						catch (InvalidValueFormatException exception)
						{
							throw new InvalidSchemaFormatException(
								String.Format("Unable to load merge type for member in type \"{0}\" from string \"{1}\"",
								              m_ownerType == null ? "Root" : m_ownerType.FullName, attribute.Value), exception);
						}
					}
					else if (attribute.Name == "Description")
						m_description = attribute.Value;
				}

				if (m_name == null || m_name.Length == 0)
				{
					throw new InvalidSchemaFormatException(
						String.Format("The attribute \"Name\" of schema member in type \"{0}\" is undefined",
						              m_ownerType == null ? "Root" : m_ownerType.FullName));
				}

				// Reads as "below 'A', or above 'Z' and not a lower-case letter", so only ASCII
				// letters may start a name; "_x" and "1x" are rejected. Subclasses narrow the
				// first letter further.
				if (m_name[0] < 'A' || m_name[0] > 'Z' && (m_name[0] < 'a' || m_name[0] > 'z'))
				{
					throw new InvalidSchemaFormatException(
						String.Format("The member \"{0}\" has invalid name (names of members must start with latin letter)",
						              FullName));
				}
			}

			/// <summary>
			/// The copy keeps name, description, visibility and merge type but re-parents the copy to
			/// ownerType, so FullName and type resolution follow the new owner.
			/// </summary>
			protected Member(Member source, Type ownerType)
			{
				m_name = source.m_name;
				m_description = source.m_description;
				m_public = source.m_public;
				m_mergeType = source.m_mergeType;

				// The schema reference comes from source, so a copy stays tied to the same schema
				// object.
				m_schema = source.m_schema;
				m_ownerType = ownerType;
			}

			/// <summary>
			/// Requires the same runtime class on both sides. A non-null source description
			/// overwrites this one; otherwise the existing description is kept. Overrides call this
			/// first and then merge their own parts.
			/// </summary>
			public virtual void Merge(Member source)
			{
				if (this.GetType() != source.GetType())
				{
					throw new InvalidSchemaFormatException(
						String.Format("Unable to merge members \"{0}\" and \"{1}\" of different types", FullName, source.FullName));
				}

				if (source.m_description != null)
					this.m_description = source.m_description;
			}

			public abstract object Clone(Type ownerType);
			public abstract void Save(XmlElement parentElement);

			/// <summary>
			/// Writes the attributes shared by all members. Public and Merge are left out at their
			/// defaults, so reloading restores them. Description is appended by each Save after
			/// OnSave returns.
			/// </summary>
			public virtual void OnSave(XmlElement element)
			{
				XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Name");
				attribute.Value = m_name;
				element.Attributes.Append(attribute);

				if (m_public)
				{
					attribute = element.OwnerDocument.CreateAttribute("Public");
					attribute.Value = "true";
					element.Attributes.Append(attribute);
				}

				if (m_mergeType != MergeType.merge)
				{
					attribute = element.OwnerDocument.CreateAttribute("Merge");
					attribute.Value = m_mergeType.ToString();
					element.Attributes.Append(attribute);
				}
			}

			public string Name
			{
				get { return m_name; }
			}

			/// <summary>
			/// Builds a dotted path through the owner chain: field Port in type TNet, nested in
			/// root type TRoot, gives "TRoot.TNet.Port". Root members give just their name.
			/// </summary>
			public string FullName
			{
				get
				{
					if (m_ownerType == null)
						return m_name;
					return m_ownerType.FullName + "." + m_name;
				}
			}

			public bool Public
			{
				get { return m_public; }
			}

			public string Description
			{
				get { return m_description; }
			}

			/// <summary>
			/// Set by the Merge methods when an added member is adopted as a plain member.
			/// </summary>
			public MergeType MergeType
			{
				get { return m_mergeType; }
				set { m_mergeType = value; }
			}
		}


		/// <summary>
		/// Schema type that can contain nested types; its subtypes are the scope that ResolveType
		/// searches.
		/// </summary>
		public abstract class Type : Member
		{
			private ArrayList m_subtypes = new ArrayList();


			/// <summary>
			/// In public mode a non-public type returns before reading subtypes, though derived
			/// constructors still run afterwards. Each nested type is fully built, and so
			/// validated, before a non-public one is dropped.
			/// </summary>
			protected Type(LegacySchema schema, Type ownerType, XmlNode description) : base(schema, ownerType, description)
			{
				if (m_schema.Public && Public == false)
					return;
				foreach (XmlNode node in description.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element == null)
						continue;
					if (element.Name == "Type")
					{
						Member subtype = new TypeStructure(m_schema, this, element);
						if (m_schema.Public && subtype.Public == false)
							continue;
						// A subtype joins the list only after its whole constructor, fields
						// included, has finished. So while a type's fields are being parsed, the
						// enclosing scopes do not yet list the type itself or any sibling declared
						// after it.
						m_subtypes.Add(subtype);
					}
					else if (element.Name == "Enum")
					{
						Member subtype = new TypeEnum(m_schema, this, element);
						if (m_schema.Public && subtype.Public == false)
							continue;
						m_subtypes.Add(subtype);
					}
				}
			}

			/// <summary>
			/// Subtypes are cloned with the new copy as owner, so their full names follow the copy.
			/// </summary>
			protected Type(Type source, Type ownerType) : base(source, ownerType)
			{
				foreach (Type subtype in source.Subtypes)
					m_subtypes.Add(subtype.Clone(this));
			}

			public ArrayList Subtypes
			{
				get { return m_subtypes; }
			}

			/// <summary>
			/// Checks its own name, then each subtype by name or by dotted prefix, then asks its
			/// owner, so the search widens outward. For example, from TA containing TB containing
			/// TC, "TB.TC" matches the prefix "TB." and resolves "TC" inside TB; from TB, "TA"
			/// climbs to TA. If a prefix matches but the remainder is not found below it, the
			/// subtype retries the remainder through its owners.
			/// </summary>
			public Type ResolveType(string typeName)
			{
				if (m_name == typeName)
					return this;

				foreach (Type subType in m_subtypes)
				{
					if (subType.Name == typeName)
						return subType;
					if (typeName.StartsWith(subType.Name + "."))
						return subType.ResolveType(typeName.Remove(0, subType.Name.Length + 1));
				}

				if (m_ownerType != null)
					return m_ownerType.ResolveType(typeName);
				return null;
			}

			/// <summary>
			/// Default for types that cannot be written as text; TypeStructure and TypeEnum
			/// override it.
			/// </summary>
			public virtual object LoadValue(string valueString)
			{
				throw new InvalidValueFormatException(
					String.Format("The type \"{0}\" does not support the loading of values from the string", FullName));
			}

			/// <summary>
			/// Pairs subtypes by name. On a match, merge recurses, replace puts in a clone owned by
			/// this type, remove deletes the entry, and add does nothing. When no name matches,
			/// only add has an effect and the other directives are ignored.
			/// </summary>
			public override void Merge(Member source)
			{
				base.Merge(source);
				Type sourceType = (Type) source;

				for (int sourceMemberIndex = 0; sourceMemberIndex < sourceType.Subtypes.Count; sourceMemberIndex ++)
				{
					Type sourceMember = (Type) sourceType.Subtypes[sourceMemberIndex];
					int destinationMemberIndex;
					for (destinationMemberIndex = 0; destinationMemberIndex < Subtypes.Count; destinationMemberIndex ++)
					{
						Type destinationMember = (Type) Subtypes[destinationMemberIndex];
						if (sourceMember.Name == destinationMember.Name)
						{
							if (sourceMember.MergeType == MergeType.merge)
							{
								destinationMember.Merge(sourceMember);
							}
							else if (sourceMember.MergeType == MergeType.replace)
							{
								Subtypes[destinationMemberIndex] = ((Type) sourceType.Subtypes[sourceMemberIndex]).Clone(this);
							}
							else if (sourceMember.MergeType == MergeType.remove)
							{
								Debug.Assert(sourceMember.MergeType == MergeType.remove);
								Subtypes.RemoveAt(destinationMemberIndex);
							}
							break;
						}
					}
					// The inner loop ends with the index equal to Count only when no name matched,
					// or when a remove deleted the last entry; the MergeType test keeps that
					// removal from being added back.
					if (Subtypes.Count == destinationMemberIndex && sourceMember.MergeType == MergeType.add)
					{
						// The source object itself is appended, not a clone, with its directive
						// reset to merge; it keeps the source type as its owner.
						sourceMember.MergeType = MergeType.merge;
						Subtypes.Add(sourceMember);
					}
				}
			}

			/// <summary>
			/// Nested types are written as child elements right after the shared attributes.
			/// </summary>
			public override void OnSave(XmlElement element)
			{
				base.OnSave(element);
				foreach (Type subtype in m_subtypes)
					subtype.Save(element);
			}
		}


		/// <summary>
		/// Structure type: an ordered list of fields plus a Strict flag that decides whether
		/// undeclared elements are allowed in a configuration.
		/// </summary>
		public class TypeStructure : Type
		{
			/// <summary>
			/// Marker produced for a structure's empty &lt;Default/&gt;. It implements ICloneable
			/// because DefaultValue copies reference-type values through Clone.
			/// </summary>
			public class Default : ICloneable
			{
				public object Clone()
				{
					return new Default();
				}
			}


			/// <summary>
			/// Runs after the base constructor has read the nested types, so fields here can
			/// resolve any of this structure's own subtypes, whatever the element order.
			/// </summary>
			public TypeStructure(LegacySchema schema, Type ownerType, XmlNode description) : base(schema, ownerType, description)
			{
				Debug.Assert(description.Name == "Type");
				// Indexing is safe here because the base constructor already rejected an empty
				// name.
				if (m_name[0] != 'T')
				{
					throw new InvalidSchemaFormatException(
						String.Format("The member \"{0}\" has invalid name (names all types must start with 'T')", FullName));
				}
				
				foreach (XmlAttribute attribute in description.Attributes)
				{
					if (attribute.Name == "Strict")
					{
						try
						{
							// Qualified because, inside a Type subclass, the bare name finds the
							// one-argument instance LoadValue. Strict="false" (or "no" or "0")
							// allows any fields; the default is strict.
							m_anyFieldsAllowed = ! (bool) LegacySchema.LoadValue(typeof (bool), attribute.Value);
						}
						catch (InvalidValueFormatException exception)
						{
							throw new InvalidSchemaFormatException(
								string.Format("The value of attribute \"Strict\" of member \"{0}\" is invalid", FullName), exception);
						}
					}
				}

				// Fields are built with this structure as owner. In public mode, non-public fields
				// are parsed and then dropped.
				foreach (XmlNode node in description.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element == null)
						continue;
					if (element.Name == "Field")
					{
						Member field = new FieldSimple(m_schema, this, element);
						if (m_schema.Public && field.Public == false)
							continue;
						m_fields.Add(field);
					}
					else if (element.Name == "Array")
					{
						Member field = new FieldArray(m_schema, this, element);
						if (m_schema.Public && field.Public == false)
							continue;
						m_fields.Add(field);
					}
				}
			}

			/// <summary>
			/// m_fields already exists here, because field initializers run before the base
			/// constructor.
			/// </summary>
			protected TypeStructure(TypeStructure source, Type ownerType) : base(source, ownerType)
			{
				foreach (Field field in source.Fields)
					m_fields.Add(field.Clone(this));
				m_anyFieldsAllowed = source.AnyFieldsAllowed;
			}


			public override object Clone(Type ownerType)
			{
				return new TypeStructure(this, ownerType);
			}

			/// <summary>
			/// Only empty text is valid for a structure; it gives the Default marker, which
			/// FieldSimple expands field by field. Any text throws in the base.
			/// </summary>
			public override object LoadValue(string valueString)
			{
				if (valueString == null)
					return new Default();
				return base.LoadValue(valueString);
			}

			/// <summary>
			/// Uses the same name-pairing rules as Type.Merge, applied to fields after the subtypes
			/// have been merged.
			/// </summary>
			public override void Merge(Member source)
			{
				base.Merge(source);
				TypeStructure sourceType = (TypeStructure) source;

				for (int sourceFieldIndex = 0; sourceFieldIndex < sourceType.Fields.Count; sourceFieldIndex ++)
				{
					Field sourceField = (Field) sourceType.Fields[sourceFieldIndex];
					int destinationFieldIndex;
					for (destinationFieldIndex = 0; destinationFieldIndex < Fields.Count; destinationFieldIndex ++)
					{
						Field destinationField = (Field) Fields[destinationFieldIndex];
						if (sourceField.Name == destinationField.Name)
						{
							if (sourceField.MergeType == MergeType.merge)
							{
								destinationField.Merge(sourceField);
							}
							else if (sourceField.MergeType == MergeType.replace)
							{
								Fields[destinationFieldIndex] = ((Field) sourceType.Fields[sourceFieldIndex]).Clone(this);
							}
							else if (sourceField.MergeType == MergeType.remove)
							{
								Debug.Assert(sourceField.MergeType == MergeType.remove);
								Fields.RemoveAt(destinationFieldIndex);
							}
							break;
						}
					}
					if (Fields.Count == destinationFieldIndex && sourceField.MergeType == MergeType.add)
					{
						sourceField.MergeType = MergeType.merge;
						Fields.Add(sourceField);
					}
				}

				// Relaxing is one-way: a source with Strict="false" makes the result non-strict,
				// and nothing makes it strict again.
				if (((TypeStructure) source).AnyFieldsAllowed)
					m_anyFieldsAllowed = true;
			}

			/// <summary>
			/// Attribute order on the element: Name, Public and Merge from Member, then Strict,
			/// then Description.
			/// </summary>
			public override void Save(XmlElement parentElement)
			{
				XmlElement element = parentElement.OwnerDocument.CreateElement("Type");
				OnSave(element);
				if (m_description != null)
				{
					XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Description");
					attribute.Value = m_description;
					element.Attributes.Append(attribute);
				}

				parentElement.AppendChild(element);
			}

			/// <summary>
			/// Children are written as nested types first, then fields. Strict is written only when
			/// false.
			/// </summary>
			public override void OnSave(XmlElement element)
			{
				base.OnSave(element);
				foreach (Field field in m_fields)
					field.Save(element);
				if (m_anyFieldsAllowed)
				{
					XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Strict");
					attribute.Value = "false";
					element.Attributes.Append(attribute);
				}
			}

			public ArrayList Fields
			{
				get { return m_fields; }
			}

			public bool AnyFieldsAllowed
			{
				get { return m_anyFieldsAllowed; }
			}

			private bool m_anyFieldsAllowed = false;
			private ArrayList m_fields = new ArrayList();
		}


		/// <summary>
		/// Enum type that maps lower-case value names to int constants; configuration values of
		/// enum fields are these ints.
		/// </summary>
		public class TypeEnum : Type
		{
			/// <summary>
			/// One enum member. Save always writes Constant, so a reloaded enum does not depend on
			/// automatic numbering.
			/// </summary>
			public class Value : ICloneable
			{
				private string m_name;
				private int m_constant;

				public Value(string name, int constant)
				{
					m_name = name;
					m_constant = constant;
				}

				public object Clone()
				{
					return new Value(m_name, m_constant);
				}

				public void Save(XmlElement parentElement)
				{
					XmlElement element = parentElement.OwnerDocument.CreateElement("Value");

					XmlAttribute attribute = parentElement.OwnerDocument.CreateAttribute("Name");
					attribute.Value = m_name;
					element.Attributes.Append(attribute);

					attribute = parentElement.OwnerDocument.CreateAttribute("Constant");
					attribute.Value = m_constant.ToString();
					element.Attributes.Append(attribute);

					parentElement.AppendChild(element);
				}

				public string Name
				{
					get { return m_name; }
				}

				public int Constant
				{
					get { return m_constant; }
				}
			}


			private ArrayList m_values = new ArrayList();


			/// <summary>
			/// A value without a Constant attribute gets the previous constant plus one, starting
			/// at 0: values a, b with Constant "5", and c give 0, 5 and 6. Constants go through the
			/// integer parser, so "0x10" gives 16. Equal constants under different names are
			/// accepted.
			/// </summary>
			public TypeEnum(LegacySchema schema, Type ownerType, XmlNode description) : base(schema, ownerType, description)
			{
				Debug.Assert(description.Name == "Enum");
				if (m_name[0] != 'E')
				{
					throw new InvalidSchemaFormatException(
						String.Format("The member \"{0}\" has invalid name (names all enums must start with 'E')", FullName));
				}

				int constant = 0;
				foreach (XmlNode node in description.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element == null)
						continue;
					if (element.Name == "Value")
					{
						string valueName = null;
						int valueConstant = constant;
						foreach (XmlAttribute attribute in element.Attributes)
						{
							if (attribute.Name == "Name")
								valueName = attribute.Value;
							else if (attribute.Name == "Constant")
							{
								try
								{
									valueConstant = (int) LegacySchema.LoadValue(typeof (int), attribute.Value);
								}
								catch (InvalidValueFormatException exception)
								{
									throw new InvalidSchemaFormatException(
										string.Format("The constant specified for one of the values of enum \"{0}\" is invalid", FullName),
										exception);
								}
							}
						}
						if (valueName == null || valueName.Length == 0)
						{
							throw new InvalidSchemaFormatException(
								String.Format("The value in enum \"{0}\" do not have \"Name\" argument", FullName));
						}
						// Value names must start with a lower-case ASCII letter.
						if (valueName[0] < 'a' || valueName[0] > 'z')
						{
							throw new InvalidSchemaFormatException(
								String.Format(
									"The value \"{0}\" of enum \"{1}\" has invalid name (names of all enum values must start with lower-case latin letter)",
									valueName, FullName));
						}
						RegisterValue(valueName, valueConstant);
						constant = valueConstant + 1;
					}
				}
			}

			/// <summary>
			/// Values are cloned one by one; nested types come from the base copy constructor.
			/// </summary>
			protected TypeEnum(TypeEnum source, Type ownerType) : base(source, ownerType)
			{
				foreach (Value value in source.m_values)
					m_values.Add(value.Clone());
			}


			/// <summary>
			/// Linear search that returns the first match by name, or null when the name is absent.
			/// </summary>
			public Value FindValue(string name)
			{
				for (int index = 0; index < m_values.Count; index ++)
				{
					if (((Value) m_values[index]).Name == name)
						return (Value) m_values[index];
				}
				return null;
			}

			/// <summary>
			/// When several values share a constant, the earliest registered one is returned.
			/// </summary>
			public Value FindValue(int constant)
			{
				for (int index = 0; index < m_values.Count; index ++)
				{
					if (((Value) m_values[index]).Constant == constant)
						return (Value) m_values[index];
				}
				return null;
			}

			/// <summary>
			/// Rejects a second value with the same name; equal constants are not checked.
			/// </summary>
			public void RegisterValue(string name, int constant)
			{
				if (FindValue(name) != null)
				{
					throw new InvalidSchemaFormatException(
						String.Format("The enum \"{0}\" has duplicated values with name \"{1}\"", FullName, name));
				}
				m_values.Add(new Value(name, constant));
			}

			public override object Clone(Type ownerType)
			{
				return new TypeEnum(this, ownerType);
			}

			/// <summary>
			/// Text starting with a digit or '-' is read as a constant, anything else as a name.
			/// With a=0 and b=5, "b", "5" and "0x5" all give 5, while "7" and "+5" throw. The
			/// result is the boxed int constant, not the Value object.
			/// </summary>
			public override object LoadValue(string valueString)
			{
				Value value;
				if (valueString == null || valueString.Length == 0)
					throw new InvalidValueFormatException("The value is not defined");
				if ((valueString[0] >= '0' && valueString[0] <= '9') || valueString[0] == '-')
					value = FindValue((int) LegacySchema.LoadValue(typeof (int), valueString));
				else
					value = FindValue(valueString);
				if (value == null)
				{
					throw new InvalidValueFormatException(
						String.Format("The enum \"{0}\" does not contain the value \"{1}\"", FullName, valueString));
				}
				return value.Constant;
			}

			/// <summary>
			/// Empty override: an enum paired by name under merge keeps its own values and
			/// description, and the base class check is skipped.
			/// </summary>
			public override void Merge(Member source)
			{
			}

			/// <summary>
			/// Writes an Enum element, with Description appended after the shared attributes and
			/// children.
			/// </summary>
			public override void Save(XmlElement parentElement)
			{
				XmlElement element = parentElement.OwnerDocument.CreateElement("Enum");
				OnSave(element);
				if (m_description != null)
				{
					XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Description");
					attribute.Value = m_description;
					element.Attributes.Append(attribute);
				}
				parentElement.AppendChild(element);
			}

			/// <summary>
			/// Values are written as Value children after the nested types.
			/// </summary>
			public override void OnSave(XmlElement element)
			{
				base.OnSave(element);
				foreach (Value value in m_values)
					value.Save(element);
			}
		}


		/// <summary>
		/// Field of a structure or of the schema root. It holds a type, optional bounds, and an
		/// allowed or forbidden value set, all checked when configuration values are loaded.
		/// </summary>
		public abstract class Field : Member
		{
			/// <summary>
			/// Holds either a System.Type for a built-in value type or string, or a schema Type
			/// object.
			/// </summary>
			protected object m_type = null;
			protected RestrictionSimple m_minimum = null;
			protected RestrictionSimple m_maximum = null;
			protected RestrictionArray m_allowedSet = null;
			protected RestrictionArray m_forbiddenSet = null;


			/// <summary>
			/// In public mode a non-public field returns at once and leaves m_type null; its owner
			/// then discards it.
			/// </summary>
			protected Field(LegacySchema schema, Type ownerType, XmlNode description) : base(schema, ownerType, description)
			{
				if (m_schema.Public && Public == false)
					return;
				foreach (XmlAttribute attribute in description.Attributes)
				{
					if (attribute.Name == "Type")
					{
						if (attribute.Value == "Boolean")
							m_type = typeof (bool);
						else if (attribute.Value == "SByte")
							m_type = typeof (sbyte);
						else if (attribute.Value == "Byte")
							m_type = typeof (byte);
						else if (attribute.Value == "Int16")
							m_type = typeof (short);
						else if (attribute.Value == "UInt16")
							m_type = typeof (ushort);
						else if (attribute.Value == "Int32")
							m_type = typeof (int);
						else if (attribute.Value == "UInt32")
							m_type = typeof (uint);
						else if (attribute.Value == "Int64")
							m_type = typeof (long);
						else if (attribute.Value == "UInt64")
							m_type = typeof (ulong);
						else if (attribute.Value == "String")
							m_type = typeof (string);
						else if (attribute.Value == "DateTime")
							m_type = typeof (DateTime);
						else
						{
							// Names of non-built-in types are resolved from the owner outward; see
							// ResolveType.
							if (m_ownerType != null)
							{
								m_type = m_ownerType.ResolveType(attribute.Value);
								if (m_type == null)
								{
									throw new InvalidSchemaFormatException(
										string.Format("Unable to resolve the type \"{0}\" relative to \"{1}\"", attribute.Value,
										              m_ownerType.FullName));
								}
							}
							else
							{
								// A root field can only use the root type, matched by its short
								// name.
								if (attribute.Value == schema.m_rootType.Name)
									m_type = schema.m_rootType;
								else
								{
									throw new InvalidSchemaFormatException(
										string.Format("The root element has the type \"{0}\" (the only valid type is \"{1}\")", attribute.Value,
										              schema.m_rootType.Name));
								}
							}
							// m_public here is the field's own flag inherited from Member, not the
							// schema's flag. A public field may not use a non-public schema type.
							if (m_public && ((Type) m_type).Public == false)
								throw new InvalidSchemaFormatException(String.Format("The type of public field \"{0}\" is not public", FullName));
						}
					}
				}
				foreach (XmlNode node in description.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element == null)
						continue;
					// Bounds and sets are parsed with the field's type, so for an enum field they
					// hold int constants.
					if (element.Name == "Minimum")
						m_minimum = new RestrictionSimple(m_type, element, this);
					else if (element.Name == "Maximum")
						m_maximum = new RestrictionSimple(m_type, element, this);
					else if (element.Name == "Allowed")
						m_allowedSet = new RestrictionArray(m_type, element, this);
					else if (element.Name == "Forbidden")
					{
						if (m_allowedSet != null)
						{
							throw new InvalidSchemaFormatException(
								String.Format("The field \"{0}\" contains the description of both allowed and forbidden value sets",
								              FullName));
						}
						m_forbiddenSet = new RestrictionArray(m_type, element, this);
					}
				}
			}

			/// <summary>
			/// m_type is shared with the source, not copied; restrictions are cloned.
			/// </summary>
			protected Field(Field source, Type ownerType) : base(source, ownerType)
			{
				m_type = source.m_type;
				if (source.m_minimum != null)
					m_minimum = (RestrictionSimple) source.m_minimum.Clone();
				if (source.m_maximum != null)
					m_maximum = (RestrictionSimple) source.m_maximum.Clone();
				if (source.m_allowedSet != null)
					m_allowedSet = (RestrictionArray) source.m_allowedSet.Clone();
				if (source.m_forbiddenSet != null)
					m_forbiddenSet = (RestrictionArray) source.m_forbiddenSet.Clone();
			}

			/// <summary>
			/// Builds the configuration element for this field from rootElement. That is the
			/// field's own XML element, or for arrays the element that contains the items.
			/// </summary>
			public virtual LegacyBuilderConfig.Element LoadConfigElement(LegacyBuilderConfig.Element owner, XmlElement rootElement)
			{
				Debug.Assert(rootElement != null);

				// For a structure, each simple field takes its single matching child, and an array
				// field scans the same element for repeated children named like it.
				// <Net><Port>80</Port><host>a</host><host>b</host></Net> gives Port from one child
				// and two items for the array host.
				if (m_type is TypeStructure)
				{
					LegacyBuilderConfig.ElementStructure element;
					element = new LegacyBuilderConfig.ElementStructure(owner, m_name);
					foreach (Field field in ((TypeStructure) m_type).Fields)
					{
						if (field is FieldArray)
						{
							element.Values.Add(field.LoadConfigElement(element, rootElement));
						}
						else
						{
							Debug.Assert(field is FieldSimple);
							XmlElement childElement = null;
							foreach (XmlNode node in rootElement.ChildNodes)
							{
								XmlElement childNode = node as XmlElement;
								if (childNode == null)
									continue;
								if (childNode.Name == field.Name)
								{
									if (childElement != null)
									{
										throw new InvalidConfigFormatException(
											string.Format("The element with name \"{0}\" found more than once", field.FullName));
									}
									childElement = childNode;
								}
							}
							// childElement stays null when the element is absent. FieldSimple then
							// applies its default or its mandatory rule, and it may return null,
							// which is skipped.
							LegacyBuilderConfig.Element loadedElement = field.LoadConfigElement(element, childElement);
							if (loadedElement != null)
								element.Values.Add(loadedElement);
						}
					}

					// In strict mode every child element must carry the name of a declared field;
					// text and comment nodes are not checked.
					if (((TypeStructure) m_type).AnyFieldsAllowed == false)
					{
						foreach (XmlNode node in rootElement.ChildNodes)
						{
							XmlElement childElement = node as XmlElement;
							if (childElement == null)
								continue;
							string name = childElement.Name;
							bool nameFound = false;
							foreach (Field field in ((TypeStructure) m_type).Fields)
							{
								if (field.Name == name)
								{
									nameFound = true;
									break;
								}
							}
							if (nameFound == false)
							{
								throw new InvalidConfigFormatException(
									String.Format("The XML field \"{0}\" does not have the corresponded description in config schema",
									              FullName + "." + name));
							}
						}
					}

					return element;
				}

				// TypeEnum.LoadValue returns int constants, so restrictions on enum fields compare
				// ints.
				if (m_type is TypeEnum)
				{
					string valueString = GetXmlElementText(rootElement);
					object value;
					try
					{
						// This is the static outer LoadValue, which dispatches schema types to
						// their own parser.
						value = LoadValue(m_type, valueString);
					}
					catch (InvalidValueFormatException exception)
					{
						throw new InvalidConfigFormatException(
							String.Format("Unable to load value for field \"{0}\" of type \"{1}\" from string \"{2}\"", FullName,
							              m_type.GetType(), valueString), exception);
					}
					TestValue(value);
					return new LegacyBuilderConfig.ElementSimple(owner, m_name, value);
				}
				else
				{
					// Built-in types; this branch differs from the enum branch only in the
					// asserted kind of type.
					Debug.Assert((m_type is Type) == false);
					string valueString = GetXmlElementText(rootElement);
					object value;
					try
					{
						value = LoadValue(m_type, valueString);
					}
					catch (InvalidValueFormatException exception)
					{
						throw new InvalidConfigFormatException(
							String.Format("Unable to load value for field \"{0}\" of type \"{1}\" from string \"{2}\"", FullName,
							              m_type.GetType(), valueString), exception);
					}
					TestValue(value);
					return new LegacyBuilderConfig.ElementSimple(owner, m_name, value);
				}
			}

			/// <summary>
			/// Checks the allowed set, the forbidden set, the maximum and the minimum, in that
			/// order, and throws on the first failure. Values and limits were loaded with the same
			/// type, so CompareTo sees matching runtime types. A restriction's Description replaces
			/// the built-in message and gets the same arguments: {0} the full name, {1} the value
			/// and, for bounds, {2} the limit.
			/// </summary>
			protected void TestValue(object fieldValue)
			{
				IComparable comparableValue = (IComparable) fieldValue;

				// An Allowed element without Value children gives an empty set, so every value is
				// rejected.
				if (m_allowedSet != null)
				{
					bool valueFound = false;
					foreach (object value in m_allowedSet.Value)
					{
						if (comparableValue.CompareTo(value) == 0)
						{
							valueFound = true;
							break;
						}
					}
					if (valueFound == false)
					{
						string formatString = "The field \"{0}\" can't have the value \"{1}\" due to definition of allowed set of values";
						if (m_allowedSet.Description != null)
							formatString = m_allowedSet.Description;
						throw new InvalidConfigFormatException(string.Format(formatString, FullName, fieldValue));
					}
				}

				if (m_forbiddenSet != null)
				{
					foreach (object value in m_forbiddenSet.Value)
					{
						if (comparableValue.CompareTo(value) == 0)
						{
							string formatString = "The field \"{0}\" can't have the value \"{1}\" due to definition of forbidden set of values";
							if (m_forbiddenSet.Description != null)
								formatString = m_forbiddenSet.Description;
							throw new InvalidConfigFormatException(string.Format(formatString, FullName, fieldValue));
						}
					}
				}

				if (m_maximum != null)
				{
					// With Maximum 100, a value of 150 compares above zero and throws, while 100
					// itself is accepted.
					if (comparableValue.CompareTo(m_maximum.Value) > 0)
					{
						string formatString = "The field \"{0}\" can't have the value \"{1}\" due to definition of maximum value \"{2}\"";
						if (m_maximum.Description != null)
							formatString = m_maximum.Description;
						throw new InvalidConfigFormatException(
							string.Format(formatString, FullName, fieldValue, m_maximum.Value));
					}
				}

				if (m_minimum != null)
				{
					if (comparableValue.CompareTo(m_minimum.Value) < 0)
					{
						string formatString = "The field \"{0}\" can't have the value \"{1}\" due to definition of minimum value \"{2}\"";
						if (m_minimum.Description != null)
							formatString = m_minimum.Description;
						throw new InvalidConfigFormatException(
							string.Format(formatString, FullName, fieldValue, m_minimum.Value));
					}
				}
			}

			/// <summary>
			/// Fields pair only if their type objects have the same runtime class and, for schema
			/// types, the same full name. Each restriction in source applies its own directive:
			/// replace clones it in and remove clears it. Merge is refused when the restriction is
			/// parsed, and any other directive reaches a debug assertion.
			/// </summary>
			public override void Merge(Member source)
			{
				base.Merge(source);
				Field sourceField = (Field) source;
				if (m_type.GetType() != sourceField.Type.GetType() || 
					(m_type is Type && ((Type) m_type).FullName != ((Type) sourceField.Type).FullName))
				{
					throw new InvalidSchemaFormatException(
						String.Format("Unable to merge fields \"{0}\" and \"{1}\" of different types", FullName, source.FullName));
				}

				if (sourceField.m_minimum != null)
				{
					if (sourceField.m_minimum.MergeType == MergeType.replace)
						m_minimum = (RestrictionSimple) sourceField.m_minimum.Clone();
					else if (sourceField.m_minimum.MergeType == MergeType.remove)
						m_minimum = null;
					else
						Debug.Assert(false);
				}
				if (sourceField.m_maximum != null)
				{
					if (sourceField.m_maximum.MergeType == MergeType.replace)
						m_maximum = (RestrictionSimple) sourceField.m_maximum.Clone();
					else if (sourceField.m_maximum.MergeType == MergeType.remove)
						m_maximum = null;
					else
						Debug.Assert(false);
				}
				if (sourceField.m_allowedSet != null)
				{
					if (sourceField.m_allowedSet.MergeType == MergeType.replace)
						m_allowedSet = (RestrictionArray) sourceField.m_allowedSet.Clone();
					else if (sourceField.m_allowedSet.MergeType == MergeType.remove)
						m_allowedSet = null;
					else
						Debug.Assert(false);
				}
				if (sourceField.m_forbiddenSet != null)
				{
					if (sourceField.m_forbiddenSet.MergeType == MergeType.replace)
						m_forbiddenSet = (RestrictionArray) sourceField.m_forbiddenSet.Clone();
					else if (sourceField.m_forbiddenSet.MergeType == MergeType.remove)
						m_forbiddenSet = null;
					else
						Debug.Assert(false);
				}
			}

			/// <summary>
			/// Restrictions become child elements, and the Type attribute comes from GetTypeName.
			/// </summary>
			public override void OnSave(XmlElement element)
			{
				base.OnSave(element);

				if (m_minimum != null)
					m_minimum.Save(element, "Minimum");
				if (m_maximum != null)
					m_maximum.Save(element, "Maximum");
				if (m_allowedSet != null)
					m_allowedSet.Save(element, "Allowed");
				if (m_forbiddenSet != null)
					m_forbiddenSet.Save(element, "Forbidden");

				XmlAttribute typeAttribute = element.OwnerDocument.CreateAttribute("Type");
				typeAttribute.Value = GetTypeName(m_type);
				element.Attributes.Append(typeAttribute);
			}

			public object Type
			{
				get { return m_type; }
			}
		}


		/// <summary>
		/// Single-valued field with an upper-case name. It is mandatory unless Mandatory is false,
		/// and it may have a default.
		/// </summary>
		public class FieldSimple : Field
		{
			protected bool m_mandatory = true;
			protected DefaultValue m_default = null;

			public FieldSimple(LegacySchema schema, Type ownerType, XmlNode description)
				: base(schema, ownerType, description)
			{
				// Skips parsing for a non-public field in public mode, as the base constructor
				// does.
				if (m_schema.Public && Public == false)
					return;

				Debug.Assert(description.Name == "Field");

				if (m_name[0] < 'A' || m_name[0] > 'Z')
				{
					throw new InvalidSchemaFormatException(
						String.Format("The field \"{0}\" has invalid name (names of fields must start with upper-case latin letter)",
						              FullName));
				}

				foreach (XmlAttribute attribute in description.Attributes)
				{
					if (attribute.Name == "Mandatory")
					{
						try
						{
							m_mandatory = (bool)LoadValue(typeof (bool), attribute.Value);
						}
						catch (InvalidValueFormatException exception)
						{
							throw new InvalidSchemaFormatException(
								string.Format("The value of attribute \"Mandatory\" of member \"{0}\" is invalid", FullName), exception);
						}
					}
				}
				foreach (XmlNode node in description.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element == null)
						continue;
					// The default is parsed with the field's type: for a structure it must be
					// empty, and for non-string built-in types it must hold text.
					if (element.Name == "Default")
						m_default = new DefaultValue(m_type, element, this);
				}
			}

			protected FieldSimple(FieldSimple source, Type ownerType) : base(source, ownerType)
			{
				m_mandatory = source.m_mandatory;
				if (source.m_default != null)
					m_default = (DefaultValue) source.m_default.Clone();
			}

			public override object Clone(Type ownerType)
			{
				return new FieldSimple(this, ownerType);
			}

			/// <summary>
			/// rootElement is null when the configuration leaves the element out. A default wins
			/// over Mandatory, so a mandatory field with a default never fails for being absent.
			/// Defaults are returned without going through TestValue.
			/// </summary>
			public override LegacyBuilderConfig.Element LoadConfigElement(LegacyBuilderConfig.Element owner, XmlElement rootElement)
			{
				if (rootElement == null)
				{
					if (m_default != null)
					{
						// A structure default expands field by field with null elements. Each
						// subfield then uses its own default, is left out if optional, or throws
						// if mandatory, and arrays come out empty.
						if (m_type is TypeStructure)
						{
							Debug.Assert(m_default.Value is TypeStructure.Default);
							LegacyBuilderConfig.ElementStructure element;
							element = new LegacyBuilderConfig.ElementStructure(owner, m_name);
							foreach (Field field in ((TypeStructure) m_type).Fields)
							{
								LegacyBuilderConfig.Element loadedElement = field.LoadConfigElement(element, null);
								if (loadedElement != null)
									element.Values.Add(loadedElement);
							}
							return element;
						}
						return new LegacyBuilderConfig.ElementSimple(owner, m_name, m_default.Value);
					}
					if (m_mandatory)
					{
						throw new InvalidConfigFormatException(
							string.Format("The mandatory element \"{0}\" is not defined", FullName));
					}
					// Returning null tells the structure loader to leave this field out.
					return null;
				}
				return base.LoadConfigElement(owner, rootElement);
			}

			public override void Merge(Member source)
			{
				base.Merge(source);
				FieldSimple sourceField = (FieldSimple) source;

				// Drops allowed constants that the field's enum object does not define. They are
				// collected first because an ArrayList cannot be changed while a foreach walks it.
				// ArrayList.Remove compares the boxed ints by value.
				if (m_type is TypeEnum && m_allowedSet != null)
				{
					TypeEnum enumType = (TypeEnum) m_type;
					ArrayList forRemoving = new ArrayList();
					foreach (int value in m_allowedSet.Value)
					{
						if (enumType.FindValue(value) == null)
							forRemoving.Add(value);
					}
					foreach (object value in forRemoving)
						m_allowedSet.Value.Remove(value);
				}

				if (sourceField.m_default != null)
				{
					if (sourceField.m_default.MergeType == MergeType.replace)
						m_default = (DefaultValue) sourceField.m_default.Clone();
					else if (sourceField.m_default.MergeType == MergeType.remove)
						m_default = null;
					else
						Debug.Assert(false);
				}
				// An optional field takes the source's flag, which is true unless the source says
				// Mandatory="false"; a mandatory field stays mandatory.
				if (m_mandatory == false)
					m_mandatory = sourceField.m_mandatory;
			}

			public override void Save(XmlElement parentElement)
			{
				XmlElement element = parentElement.OwnerDocument.CreateElement("Field");
				OnSave(element);
				if (m_description != null)
				{
					XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Description");
					attribute.Value = m_description;
					element.Attributes.Append(attribute);
				}
				parentElement.AppendChild(element);
			}

			/// <summary>
			/// Mandatory is written only when false, which matches the default of true on reload.
			/// </summary>
			public override void OnSave(XmlElement element)
			{
				base.OnSave(element);

				if (m_mandatory == false)
				{
					XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Mandatory");
					attribute.Value = "false";
					element.Attributes.Append(attribute);
				}
				if (m_default != null)
					m_default.Save(element, "Default");
			}
		}


		/// <summary>
		/// Repeated field whose items are sibling elements named after the array. The base
		/// restrictions apply to each item, and the length limits bound the item count.
		/// </summary>
		public class FieldArray : Field
		{
			protected RestrictionSimple m_minimumLength = null;
			protected RestrictionSimple m_maximumLength = null;


			public FieldArray(LegacySchema schema, Type ownerType, XmlNode description) : base(schema, ownerType, description)
			{
				if (m_schema.Public && Public == false)
					return;

				Debug.Assert(description.Name == "Array");

				// Array names start lower-case and simple field names upper-case, so the two kinds
				// never share a name within one structure.
				if (m_name[0] < 'a' || m_name[0] > 'z')
				{
					throw new InvalidSchemaFormatException(
						String.Format("The array \"{0}\" has invalid name (names of arrays must start with lower-case latin letter)",
						              FullName));
				}

				foreach (XmlNode node in description.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element == null)
						continue;
					// Length limits are always int, whatever the item type.
					if (element.Name == "MinimumLength")
						m_minimumLength = new RestrictionSimple(typeof (int), element, this);
					else if (element.Name == "MaximumLength")
						m_maximumLength = new RestrictionSimple(typeof (int), element, this);
				}
			}

			protected FieldArray(FieldArray source, Type ownerType) : base(source, ownerType)
			{
				if (source.m_minimumLength != null)
					m_minimumLength = (RestrictionSimple) source.m_minimumLength.Clone();
				if (source.m_maximumLength != null)
					m_maximumLength = (RestrictionSimple) source.m_maximumLength.Clone();
			}

			public override object Clone(Type ownerType)
			{
				return new FieldArray(this, ownerType);
			}

			/// <summary>
			/// rootElement is the element that contains the items, not an item itself. An absent
			/// container returns an empty array at once, so MinimumLength is not checked in that
			/// case.
			/// </summary>
			public override LegacyBuilderConfig.Element LoadConfigElement(LegacyBuilderConfig.Element owner, XmlElement rootElement)
			{
				LegacyBuilderConfig.ElementArray element = new LegacyBuilderConfig.ElementArray(owner, m_name);
				if (rootElement == null)
					return element;

				foreach (XmlNode node in rootElement.ChildNodes)
				{
					XmlElement childElement = node as XmlElement;
					if (childElement == null)
						continue;
					// Array sub element name is the same as array name.
					if (childElement.Name == m_name)
					{
						// Calls Field.LoadConfigElement directly, bypassing FieldSimple's handling
						// of missing elements, so each item is loaded and checked like a single
						// present value.
						LegacyBuilderConfig.Element loadedElement = base.LoadConfigElement(element, childElement);
						Debug.Assert(loadedElement != null);
						// The index is the count before adding, so items are numbered 0, 1, 2 in
						// document order.
						loadedElement.SetArrayIndex(element.Values.Count);
						element.Values.Add(loadedElement);
					}
				}

				if (m_maximumLength != null)
				{
					// Three host items with MaximumLength 2 throw "limited to maximum 2 elements
					// (requested length is 3 elements)".
					if (element.Values.Count > (int) m_maximumLength.Value)
					{
						throw new InvalidConfigFormatException(
							string.Format("The length of array \"{0}\" is limited to maximum {1} elements (requested length is {2} elements)",
							              FullName, (int) m_maximumLength.Value, element.Values.Count));
					}
				}

				if (m_minimumLength != null)
				{
					if (element.Values.Count < (int) m_minimumLength.Value)
					{
						throw new InvalidConfigFormatException(
							string.Format("The length of array \"{0}\" is limited to minimum {1} elements (requested length is {2} elements)",
							              FullName, (int) m_minimumLength.Value, element.Values.Count));
					}
				}

				return element;
			}

			/// <summary>
			/// Length limits follow the same replace and remove rules as the base restrictions.
			/// </summary>
			public override void Merge(Member source)
			{
				base.Merge(source);
				FieldArray sourceField = (FieldArray) source;

				if (sourceField.m_minimumLength != null)
				{
					if (sourceField.m_minimumLength.MergeType == MergeType.replace)
						m_minimumLength = (RestrictionSimple) sourceField.m_minimumLength.Clone();
					else if (sourceField.m_minimumLength.MergeType == MergeType.remove)
						m_minimumLength = null;
					else
						Debug.Assert(false);
				}
				if (sourceField.m_maximumLength != null)
				{
					if (sourceField.m_maximumLength.MergeType == MergeType.replace)
						m_maximumLength = (RestrictionSimple) sourceField.m_maximumLength.Clone();
					else if (sourceField.m_maximumLength.MergeType == MergeType.remove)
						m_maximumLength = null;
					else
						Debug.Assert(false);
				}
			}

			public override void Save(XmlElement parentElement)
			{
				XmlElement element = parentElement.OwnerDocument.CreateElement("Array");
				OnSave(element);
				if (m_description != null)
				{
					XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Description");
					attribute.Value = m_description;
					element.Attributes.Append(attribute);
				}
				parentElement.AppendChild(element);
			}

			public override void OnSave(XmlElement element)
			{
				base.OnSave(element);

				if (m_minimumLength != null)
					m_minimumLength.Save(element, "MinimumLength");
				if (m_maximumLength != null)
					m_maximumLength.Save(element, "MaximumLength");
			}
		}


		/// <summary>
		/// Base for defaults and restrictions: a Description plus a merge directive that defaults
		/// to replace, so an overlay value without Merge replaces the current one.
		/// </summary>
		public abstract class Value : ICloneable
		{
			protected string m_description = null;
			protected MergeType m_mergeType = MergeType.replace;


			protected Value(XmlNode description, Member field)
			{
				foreach (XmlAttribute attribute in description.Attributes)
				{
					if (attribute.Name == "Merge")
					{
						try
						{
							m_mergeType = (MergeType) LoadValue(typeof (MergeType), attribute.Value);
						}
						catch (InvalidValueFormatException exception)
						{
							throw new InvalidSchemaFormatException(
								String.Format("Unable to load merge type for value of field \"{0}\" from string \"{1}\"", field.FullName,
								              attribute.Value), exception);
						}
						// Only replace, remove and add pass this check; the merge methods act on
						// replace and remove.
						if (m_mergeType == MergeType.merge)
						{
							throw new InvalidSchemaFormatException(
								String.Format("The merge type \"merge\" for value of field \"{0}\" is not supported", field.FullName));
						}
					}
					else if (attribute.Name == "Description")
						m_description = attribute.Value;
				}
			}

			protected Value(Value source)
			{
				m_mergeType = source.m_mergeType;
				m_description = source.m_description;
			}

			public abstract object Clone();
			public abstract void OnSave(XmlElement parentElement);

			/// <summary>
			/// Writes the element under the given name: the Merge attribute unless it is replace,
			/// then the subclass content, then Description.
			/// </summary>
			public virtual void Save(XmlElement parentElement, string name)
			{
				XmlElement element = parentElement.OwnerDocument.CreateElement(name);
				if (m_mergeType != MergeType.replace)
				{
					XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Merge");
					attribute.Value = m_mergeType.ToString();
					element.Attributes.Append(attribute);
				}
				OnSave(element);
				if (m_description != null)
				{
					XmlAttribute attribute = element.OwnerDocument.CreateAttribute("Description");
					attribute.Value = m_description;
					element.Attributes.Append(attribute);
				}
				parentElement.AppendChild(element);
			}

			public MergeType MergeType
			{
				get { return m_mergeType; }
			}

			public string Description
			{
				get { return m_description; }
			}
		}


		/// <summary>
		/// Default value of a simple field, parsed with the field's type.
		/// </summary>
		public class DefaultValue : Value
		{
			private object m_value = null;


			public DefaultValue(object type, XmlElement description, Member field) : base(description, field)
			{
				// An empty element yields null text: a string default becomes "", a structure
				// default becomes the Default marker, and most other types throw.
				string valueString = GetXmlElementText(description);
				try
				{
					m_value = LoadValue(type, valueString);
				}
				catch (InvalidValueFormatException exception)
				{
					throw new InvalidSchemaFormatException(
						String.Format("Unable to load default value for field \"{0}\" of type \"{1}\" from string \"{2}\"", field.FullName,
						              type.GetType(), valueString), exception);
				}
			}

			/// <summary>
			/// Boxed value types are reused as they are; strings and the structure marker are
			/// copied through ICloneable.
			/// </summary>
			public DefaultValue(DefaultValue source) : base(source)
			{
				if (source.Value is ValueType)
				{
					m_value = source.Value;
				}
				else
					m_value = ((ICloneable) source.Value).Clone();
			}

			public override object Clone()
			{
				return new DefaultValue(this);
			}

			/// <summary>
			/// The structure marker writes no text, so the reloaded empty element gives the marker
			/// back. Other values use the invariant culture: a bool saves as "True", which
			/// LoadValue reads regardless of case, and an enum default saves as its number.
			/// </summary>
			public override void OnSave(XmlElement element)
			{
				if (!(m_value is TypeStructure.Default))
					element.InnerText = m_value == null ? string.Empty : Convert.ToString(m_value, CultureInfo.InvariantCulture);
			}

			public object Value
			{
				get { return m_value; }
			}
		}


		/// <summary>
		/// A single bound: Minimum, Maximum, or an array length limit.
		/// </summary>
		public class RestrictionSimple : Value
		{
			private object m_value;


			public RestrictionSimple(object type, XmlElement description, Field field) : base(description, field)
			{
				string valueString = GetXmlElementText(description);
				// Text is required even for string fields, so an empty <Minimum/> throws.
				if (valueString == null)
				{
					throw new InvalidSchemaFormatException(
						String.Format("Unable to load simple restrictions for field \"{0}\" of type \"{1}\"", field.FullName,
						              field.Type.GetType()));
				}
				try
				{
					m_value = LoadValue(type, valueString);
				}
				catch (InvalidValueFormatException exception)
				{
					throw new InvalidSchemaFormatException(
						String.Format("Unable to load restrictions for field \"{0}\" of type \"{1}\" from string \"{2}\"", field.FullName,
						              field.Type.GetType(), valueString), exception);
				}
			}

			/// <summary>
			/// Copies the value the same way DefaultValue's copy constructor does.
			/// </summary>
			protected RestrictionSimple(RestrictionSimple source) : base(source)
			{
				if (source.Value is ValueType)
				{
					m_value = source.Value;
				}
				else
					m_value = ((ICloneable) source.Value).Clone();
			}

			public override object Clone()
			{
				return new RestrictionSimple(this);
			}

			/// <summary>
			/// Writes invariant-culture text, which LoadValue reads back.
			/// </summary>
			public override void OnSave(XmlElement element)
			{
				element.InnerText = m_value == null ? string.Empty : Convert.ToString(m_value, CultureInfo.InvariantCulture);
			}

			public object Value
			{
				get { return m_value; }
			}
		}


		/// <summary>
		/// List of values for an Allowed or Forbidden set, one per Value child.
		/// </summary>
		public class RestrictionArray : Value
		{
			private ArrayList m_value = new ArrayList();


			public RestrictionArray(object type, XmlNode description, Field field) : base(description, field)
			{
				foreach (XmlNode node in description.ChildNodes)
				{
					XmlElement element = node as XmlElement;
					if (element == null)
						continue;

					// Only Value children are allowed. An empty Value gives "" for a string field
					// and throws for numeric, bool and date fields.
					if (element.Name == "Value")
					{
						string valueString = GetXmlElementText(element);
						try
						{
							m_value.Add(LoadValue(type, valueString));
						}
						catch (InvalidValueFormatException exception)
						{
							throw new InvalidSchemaFormatException(
								String.Format("Unable to load restrictions for field \"{0}\" of type \"{1}\" from string \"{2}\"", field.FullName,
								              field.Type.GetType(), valueString), exception);
						}
					}
					else
					{
						throw new InvalidSchemaFormatException(
							String.Format(
								"The description of element \"{0}\" has invalid format of value set (only fields with name \"Value\" are allowed)",
								field.FullName));
					}
				}
			}

			protected RestrictionArray(RestrictionArray source) : base(source)
			{
				foreach (object value in source.m_value)
				{
					if (value is ValueType)
					{
						m_value.Add(value);
					}
					else
						m_value.Add(((ICloneable) value).Clone());
				}
			}

			public override object Clone()
			{
				return new RestrictionArray(this);
			}

			/// <summary>
			/// Writes one Value child per entry, in list order.
			/// </summary>
			public override void OnSave(XmlElement element)
			{
				foreach (object value in m_value)
				{
					XmlElement childElement = element.OwnerDocument.CreateElement("Value");
          		    childElement.InnerText = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
					element.AppendChild(childElement);
				}
			}

			public ArrayList Value
			{
				get { return m_value; }
			}
		}


		/// <summary>
		/// The lower-case names are the spellings that LoadValue accepts and that ToString writes.
		/// </summary>
		public enum MergeType
		{
			merge,	// default
			replace,
			remove,
			/// <summary>
			/// Takes effect only when no member of that name exists yet.
			/// </summary>
			add,
		}


		/// <summary>
		/// Set in the constructor before parsing, and read by members through Public.
		/// </summary>
		private bool m_public = false;
		/// <summary>
		/// The single root type; nested types hang off it.
		/// </summary>
		private Type m_rootType = null;
		/// <summary>
		/// The root field, where LoadConfig starts; its Type is either a built-in type or the root
		/// type's name.
		/// </summary>
		private Field m_rootField = null;


		/// <summary>
		/// Members check this while they are constructed, to decide whether to drop non-public
		/// children.
		/// </summary>
		public bool Public
		{
			get { return m_public; }
		}

		public Type RootType
		{
			get { return m_rootType; }
		}

		public Field RootField
		{
			get { return m_rootField; }
		}
	}
}
