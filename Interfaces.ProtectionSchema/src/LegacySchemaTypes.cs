/*
 * Four concrete simple types turn schema text into typed values and create the matching field
 * descriptor for a schema node. Each pairs a name passed to SimpleType with a ParseValue rule and
 * a CreateDescriptor factory.
 */
using System;
using System.Xml;

namespace Interfaces.ProtectionSchema
{
	internal class StringType : SimpleType
	{
		public StringType() : base("String")
		{
		}

		internal override object ParseValue(string source)
		{
			return source;
		}

		internal override FieldDescriptor CreateDescriptor(XmlNode node)
		{
			return new StringFieldDescriptor(node, this);
		}
	}

	internal class BooleanType : SimpleType
	{
		public BooleanType() : base("Boolean")
		{
		}

		internal override object ParseValue(string source)
		{
			// "1" and "0" are checked before bool.Parse, which also accepts "true" or "false" in
			// any letter case; other text throws FormatException.
			if (source == "1")
				return true;
			if (source == "0")
				return false;
			return bool.Parse(source);
		}

		internal override FieldDescriptor CreateDescriptor(XmlNode node)
		{
			return new BooleanFieldDescriptor(node, this);
		}
	}

	internal class UInt32Type : SimpleType
	{
		public UInt32Type() : base("UInt32")
		{
		}

		internal override object ParseValue(string source)
		{
			// Only a lowercase "0x" prefix selects hex, so "0x1F" gives 31, while "0X1F" reaches
			// uint.Parse and throws.
			if (source.StartsWith("0x"))
				return uint.Parse(source.Substring(2), System.Globalization.NumberStyles.HexNumber);
			return uint.Parse(source);
		}

		internal override FieldDescriptor CreateDescriptor(XmlNode node)
		{
			return new UInt32FieldDescriptor(node, this);
		}
	}

	internal class UInt64Type : SimpleType
	{
		public UInt64Type() : base("UInt64")
		{
		}

		internal override object ParseValue(string source)
		{
			// Same prefix rule as UInt32Type; values above ulong.MaxValue throw OverflowException.
			if (source.StartsWith("0x"))
				return ulong.Parse(source.Substring(2), System.Globalization.NumberStyles.HexNumber);
			return ulong.Parse(source);
		}

		internal override FieldDescriptor CreateDescriptor(XmlNode node)
		{
			return new UInt64FieldDescriptor(node, this);
		}
	}
}
