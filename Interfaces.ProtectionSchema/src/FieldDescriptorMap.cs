using System.Collections.Generic;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Collection of field descriptors indexed by their name
	/// </summary>
	public class FieldDescriptorMap : Dictionary<string, FieldDescriptor>
	{
		/// <summary>
		/// Get the string representation
		/// </summary>
		public override string ToString()
		{
			return ToString(0);
		}

		/// <summary>
		/// Get the string representation
		/// </summary>
		/// <param name="indent">Indentation size</param>
		public string ToString(int indent)
		{
			// An empty map contributes nothing, not even a header line.
			if (Count == 0)
				return string.Empty;
			string res = new string('\t', indent) + string.Format("Fields ({0}):\n", Count);
			foreach (FieldDescriptor descr in Values)
				res += descr.ToString(indent + 1);
			return res;
		}
	}
}
