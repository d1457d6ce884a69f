/*
 * String-keyed registry of schema types, with an Add that keys by the type's own Name and an
 * indented text dump.
 */
using System;
using System.Collections.Generic;

namespace Interfaces.ProtectionSchema {
	class SchemaTypeMap : Dictionary<string, SchemaType> {
		public SchemaTypeMap ()
		{
		}

		public SchemaTypeMap(SchemaTypeMap copyFrom) : base (copyFrom)
		{
		}

		public override string ToString()
		{
			return ToString (0);
		}

		public string ToString (int indent)
		{
			if (Count == 0)
				return String.Empty;

			// For three types at indent 1, yields a tab, "Types (3):", a newline, then each type
			// rendered at indent 2.
			string ret = new string ('\t', indent) + string.Format ("Types ({0}):\n", Count);
			
			foreach (SchemaType s in Values) {
				ret += s.ToString(indent+1);
			}

			return ret;
		}

		public void Add (SchemaType type)
		{
			// A duplicate name throws ArgumentException.
			Add (type.Name, type);
		}
	}
}
