/*
 * Named collection types: a string-keyed field map and a plain field list.
 */
using System.Collections.Generic;

namespace Interfaces.ProtectionSchema {
	public class FieldMap : Dictionary<string, Field> {
		public FieldMap ()
		{
		}
	}

	public class FieldCollection : List<Field> {
		public FieldCollection ()
		{
		}
	}
}
