/*
 * Builds an XML override schema from a string of quoted name/value pairs and two parameter config
 * files. When Body is first read, Parameter entries are read from common.xml and the named schema
 * file and merged, with the schema file winning. Each merged entry becomes a CustomParameter, and
 * the user's values are applied to them. Each parameter's selected schema fragment is then merged
 * into one tree inside a Schema document, which is cached. Merging matches Type and Field nodes by
 * Name, copies attributes, marks matched source nodes with a "merged" attribute and moves
 * unmatched source nodes into the target.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Windows.Forms;
using CommonLibrary;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Schema contain user overrides
	/// </summary>
	public class UserOverridesSchema : OverrideSchema
	{
		/// <summary>
		/// Only stores the inputs; nothing is read from disk until Body is first read. Paths join
		/// folder and file with a backslash: folder cfg and name Main give cfg\common.xml and
		/// cfg\Main.xml.
		/// </summary>
		public UserOverridesSchema(string userOverridesOptions, string configsLocationFolder, string schemaName)
			:base(".UserOverrides")
		{
			m_UserOverridesOptions = userOverridesOptions;
			m_CommonPath = string.Format(@"{0}\common.xml", configsLocationFolder);
			m_SchemaPath = string.Format(@"{0}\{1}.xml", configsLocationFolder, schemaName);
		}

		/// <summary>
		/// Load config files and fill the parameters
		/// </summary>
		public void LoadConfigFile(string commonFilename, string specialFilename)
		{

			// __________ Load frame kinds, common protection schema __________

			Dictionary<string, FieldsCollection> commonParameter = new Dictionary<string, FieldsCollection>();
			// A missing file counts as having no parameters, so either file may be absent.
			if (File.Exists(commonFilename))
				commonParameter = LoadParameters(commonFilename);

			// __________ Load frame kinds, special protection schema __________

			Dictionary<string, FieldsCollection> specialParameter = new Dictionary<string, FieldsCollection>();
			if (File.Exists(specialFilename))
				specialParameter = LoadParameters(specialFilename);

			// __________ Merge parameter tables    __________

			Dictionary<string, FieldsCollection> mergedParameters = MergeParameterTables(commonParameter, specialParameter);

			// __________ Fill prameters             __________

			foreach (FieldsCollection fields in mergedParameters.Values)
			{
				// Appends without clearing m_Parameters; Body calls this only once because its
				// document is cached.
				m_Parameters.Add(new CustomParameter(fields));
			}
		}


		private void SetParameters(string userOverrides)
		{
			// With no options string every parameter keeps its default value.
			if (userOverrides == null || userOverrides.Length == 0)
			{
				return;
			}

			Dictionary<string, string> valuesTable = new Dictionary<string, string>();

			// Each match is a run of quotes, non-quote text, then a run of quotes. Consecutive
			// matches pair as name then value: 'Mode' 'Fast' 'Level' '3' gives Mode=Fast and
			// Level=3.
			Regex re = new Regex(@"[']+[^']*[']+", RegexOptions.Compiled);
			MatchCollection mc = re.Matches(userOverrides);
			// The string must hold an even number of quoted tokens; with an odd count the last
			// mc[i + 1] is past the end and throws.
			for (int i = 0; i < mc.Count; i += 2)
			{
				string parname = mc[i].Value.Trim(new char[] { '\'' });
				string parvalue = mc[i + 1].Value.Trim(new char[] { '\'' });

				// Pairs with an empty name or value are skipped; for a repeated name the last
				// value wins.
				if (parname != null && parname.Length != 0 && parvalue != null && parvalue.Length != 0)
					valuesTable[parname] = parvalue;
			}

			// Parameters absent from the string keep their default, and names matching no
			// parameter are ignored.
			foreach (CustomParameter param in m_Parameters)
			{
				if (valuesTable.ContainsKey(param.Name))
				{
					param.Value = valuesTable[param.Name];
					param.Normalize();
				}
			}
		}




		private string GetUserOverrides()
		{
			XmlNode root = null;
			// With no parameters root stays null and the result is an empty Schema element.
			if (m_Parameters.Count > 0)
			{
				XmlNode schema = m_Parameters[0].Schema;
				root = schema.OwnerDocument.CreateElement(schema.Name);
				// The wrapper Type appears with the same Name in both trees, so RecursiveMerge
				// matches it first and descends into it; it is stripped again after the loop.
				root.InnerXml = @"<Type Name=""SpecialTypeForStartRecursiveMerge""><Type Name=""TSettings""/><Field Name=""Settings"" Type=""TSettings""/></Type>";

				string parameter = null;
				try
				{
					foreach (CustomParameter pr in m_Parameters)
					{
						parameter = pr.Name;
						XmlNode schemaNode = root.OwnerDocument.CreateElement("temp");
						// Schema is rebuilt on each read from the parameter's current value, so
						// each parameter contributes the fragment for the value chosen by the
						// user.
						schemaNode.InnerXml = @"<Type Name=""SpecialTypeForStartRecursiveMerge"">" + pr.Schema.InnerXml + "</Type>";
						RecursiveMerge(root, schemaNode);
					}
				}
				catch (Exception ex)
				{
					// The message names the parameter whose fragment was being merged when the
					// failure happened.
					throw new ApplicationException("Schema merging error. Bad schemas for parameter with name '" + parameter + "' in your schema config. " + ex.Message);
				}
				root.InnerXml = root.ChildNodes[0].InnerXml;
			}

			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Schema></Schema>");
			if (root != null)
				doc.DocumentElement.InnerXml = root.InnerXml;

			return XmlHelper.DecorateXml(doc.OuterXml);
		}

		/// <summary>
		/// Each Parameter element becomes an entry keyed by its Name child's text. A Values child
		/// becomes a map from each value's Name text to its Schema node, and other children are
		/// stored as inner text under their element name. A duplicate Parameter name, or a repeated
		/// child element name, makes Add throw.
		/// </summary>
		private Dictionary<string, FieldsCollection> LoadParameters(string filename)
		{
			Dictionary<string, FieldsCollection> res = new Dictionary<string, FieldsCollection>();

			XmlDocument document = new XmlDocument();
			document.Load(filename);

			foreach (XmlNode parameter in document.DocumentElement.SelectNodes("Parameter"))
			{
				FieldsCollection collection = new FieldsCollection();

				foreach (XmlNode config in parameter.ChildNodes)
				{
					if (config.Name == "Values")
					{
						ValuesCollection valuesCollection = new ValuesCollection();
						foreach (XmlNode valueParameter in config.ChildNodes)
						{
							valuesCollection.Add(valueParameter.SelectSingleNode("Name").InnerText, valueParameter.SelectSingleNode("Schema"));
						}

						collection.Add(config.Name, valuesCollection);
					}
					else
					{
						collection.Add(config.Name, config.InnerText);
					}
				}
				res.Add(parameter.SelectSingleNode("Name").InnerText, collection);
			}

			return res;
		}

		private Dictionary<string, FieldsCollection> MergeParameterTables(IDictionary<string, FieldsCollection> common, IDictionary<string, FieldsCollection> special)
		{
			// The result starts from the special table only, so parameters found only in the
			// common file are dropped. For example, common {A, B} and special {B, C} give {B
			// merged, C}.
			Dictionary<string, FieldsCollection> res = new Dictionary<string, FieldsCollection>(special);
			foreach (string name in special.Keys)
			{
				if (!common.ContainsKey(name))
					continue;

				// The common entry is changed in place and becomes the result entry for this name.
				FieldsCollection specialFields = special[name];    // from
				FieldsCollection commonFields = common[name];      // to
				foreach (KeyValuePair<string, object> field in specialFields)
				{
					// Values are merged per value name: special values add or replace entries and
					// common-only values remain.
					if (field.Key == "Values") // merge not all values collection
					{
						ValuesCollection specialVC = (ValuesCollection)specialFields["Values"];
						ValuesCollection commonVC = new ValuesCollection();
						if (commonFields.ContainsKey("Values"))
							commonVC = (ValuesCollection)commonFields["Values"];
						foreach (string name2 in specialVC.Keys)
						{
							commonVC[name2] = specialVC[name2];
						}
						commonFields["Values"] = commonVC;
					}
					else
					{
						commonFields[field.Key] = specialFields[field.Key];
					}
				}
				res[name] = commonFields;
			}
			return res;
		}

		/// <summary>
		/// Merges the source node with its base node, template node and its subordinate nodes.
		/// </summary>
		/// <param name="to">Node to merge into.</param>
		/// <param name="from">Node to merge.</param>
		private void RecursiveMerge(XmlNode to, XmlNode from)
		{
			foreach (XmlNode targetChild in to.ChildNodes)
			{
				if (targetChild.Name == "Type" || targetChild.Name == "Field")
				{
					// Every Type and Field child must carry a Name attribute, or reading Value
					// throws. The source node is looked up by that Name, which may be a
					// '/'-separated path.
					XmlNode node = GetNode(from, targetChild.Attributes["Name"].Value);

					if (node == null) { continue; }

					MergeAttributes(targetChild, node);
					RecursiveMerge(targetChild, node);
					// Marking the source node keeps CopyNotMergedNodes from also moving it into
					// the target.
					ApplyMergedAttribute(node);
				}
				else if (targetChild.Name == "Overrides")
				{
					// Merge Overrides
					XmlNode node = from.SelectSingleNode("Overrides");
					if (node != null)
					{
						// Both Overrides nodes get a temporary Name, and the target's is removed
						// once its children are merged.
						ApplyNameAttribute(targetChild);
						ApplyNameAttribute(node);

						RecursiveMerge(targetChild, node);

						targetChild.Attributes.Remove(targetChild.Attributes["Name"]);

						ApplyMergedAttribute(node);
					}
				}
			}

			// Runs after all matches, so only source children that matched nothing are moved into
			// the target.
			CopyNotMergedNodes(to, from);
		}

		/// <summary>
		/// Giving schema and pathString to search return the node with the pathString succesion
		/// if failed null returned
		/// </summary>
		/// <param name="schema">the document to search</param>
		/// <param name="pathString">the path of the node seperated with '/'</param>
		private XmlNode GetNode(XmlNode schema, string pathString)
		{
			XmlNode retNode = schema;

			// Each segment is matched against a Name attribute one level deeper, and the first
			// match wins. For "A/B" a child named A is found first, then a child of it named B; a
			// missing segment gives null.
			foreach (string pathNode in pathString.Split('/'))
			{
				bool found = false;
				foreach (XmlNode node in retNode.ChildNodes)
				{
					if (node.Attributes["Name"] != null && node.Attributes["Name"].Value == pathNode)
					{
						found = true;
						retNode = node;
						break;
					}
				}
				if (!found)
				{
					retNode = null;
					break;
				}
			}

			return retNode;
		}


		private void CopyNotMergedNodes(XmlNode to, XmlNode from)
		{
			// AppendChild moves each node out of from, which shifts from.ChildNodes during the
			// foreach and can skip siblings. The outer loop therefore repeats until a pass moves
			// nothing.
			while (true)
			{
				bool atLeastOnceCopied = false;
				if (from.ChildNodes != null)
				{
					foreach (XmlNode childNode in from.ChildNodes)
					{
						XmlAttribute mergedAttr = childNode.Attributes["merged"];
						if (mergedAttr == null)
						{
							to.AppendChild(childNode);
							atLeastOnceCopied = true;
						}
					}
				}
				if (!atLeastOnceCopied)
					break;
			}
		}

		/// <summary>
		/// Appent special "Name" attribute to target node
		/// </summary>
		private void ApplyNameAttribute(XmlNode target)
		{
			XmlAttribute nameAttribute = target.OwnerDocument.CreateAttribute("Name");
			nameAttribute.Value = "Overrides";
			target.Attributes.Append(nameAttribute);
		}

		/// <summary>
		/// Appent special "Merged" attribute to target node
		/// </summary>
		private void ApplyMergedAttribute(XmlNode target)
		{
			XmlAttribute mergedAttribute = target.OwnerDocument.CreateAttribute("merged");
			mergedAttribute.Value = "true";
			target.Attributes.Append(mergedAttribute);
		}

		/// <summary>
		/// Merges the attributes of the template node to the source node.
		/// </summary>
		private void MergeAttributes(XmlNode node, XmlNode target)
		{
			// The second argument's attributes overwrite or are added to the first; attributes
			// only on the first are kept.
			foreach (XmlAttribute attr in target.Attributes)
			{
				if (node.Attributes[attr.Name] != null)
				{
					node.Attributes[attr.Name].Value = attr.Value;
				}
				else
				{
					XmlAttribute newAttribute = target.OwnerDocument.CreateAttribute(attr.Name);
					newAttribute.Value = attr.Value;
					node.Attributes.Append(newAttribute);
				}
			}
		}

		/// <summary>
		/// Dictionary for fields of parameter
		/// </summary>
		private class FieldsCollection : Dictionary<string, object>
		{

		}

		internal class ValuesCollection : Dictionary<string, XmlNode>
		{

		}

		/// <summary>
		/// One user override parameter
		/// </summary>
		private class CustomParameter
		{
			internal CustomParameter(IDictionary<string, object> fields)
			{
				// Name, Default, Values and Type entries are required; a missing key makes the
				// indexer throw.
				m_Name = (string)fields["Name"];
				string defaultId = (string)fields["Default"];
				ValuesCollection valuesCollection = (ValuesCollection)fields["Values"];
				foreach (KeyValuePair<string, XmlNode> keyValue in valuesCollection)
				{
					m_Values.Add(keyValue);

					// The Default text must equal one of the value keys, or construction fails
					// below.
					if (defaultId == keyValue.Key)
					{
						m_DefaultValue = keyValue.Key;
					}
				}
				if (m_DefaultValue == null)
					throw new ApplicationException("Default value \"" + defaultId + "\" not found");
				m_Value = m_DefaultValue;

				// Only the type name is checked here; the three types are not handled differently.
				switch ((string)fields["Type"])
				{
					case "Int":
					case "String":
					case "Boolean":
						break;
					default:
						throw new ApplicationException("Parameter type not supported:\"" + fields["Type"] + "\"");
				}
			}

			public string Name
			{
				get { return m_Name; }
			}

			public string Value
			{
				set { m_Value = value; }
			}

			/// <summary>
			/// An entry whose key equals the current value is used. An entry with an empty key
			/// serves as a template for values with no entry of their own.
			/// </summary>
			public XmlNode Schema
			{
				get
				{
					XmlNode defaultValue = null;
					XmlNode resultValue = null;

					for (int i = 0; i < m_Values.Count; i++)
					{
						if (m_Values[i].Key == m_Value)
						{
							resultValue = m_Values[i].Value.Clone();
						}
						if (m_Values[i].Key.Length == 0)
						{
							defaultValue = m_Values[i].Value;
						}
					}

					if (resultValue == null && defaultValue == null)
						throw new ApplicationException("Invalid value set for '" + m_Name + "' user override");

					// A matched entry with empty content falls back to the template when there is
					// one.
					if (resultValue != null && resultValue.InnerXml.Length == 0 && defaultValue != null)
						resultValue = defaultValue;

					if (resultValue == null)
						resultValue = defaultValue;

					if (resultValue == defaultValue)
					{
						XmlDocument doc = resultValue.OwnerDocument;
						XmlNode newValue = doc.CreateElement(resultValue.Name);
						string newInnerXml = resultValue.InnerXml;
						// The template gets the value substituted for "@@". For value 5 with
						// template content <X D="@@"/>, the result holds <X D="5"/>.
						newValue.InnerXml = newInnerXml.Replace("@@", m_Value);
						resultValue = newValue;
					}

					return resultValue;
				}
			}

			/// <summary>
			/// Records the applied user value as the parameter's default.
			/// </summary>
			public void Normalize()
			{
				m_DefaultValue = m_Value;
			}

			private string m_Name = string.Empty;
			private string m_Value;
			private string m_DefaultValue;

			/// <summary>
			/// Keeps the file's order; an empty key marks the template entry.
			/// </summary>
			private List<KeyValuePair<string, XmlNode>> m_Values = new List<KeyValuePair<string, XmlNode>>();
		}

		public override XmlDocument Body
		{
			get
			{
				// The document is created even when there are no options, so later reads return
				// the same empty document without loading files.
				if (m_UserOverrides == null)
				{
					m_UserOverrides = new XmlDocument();

					if (m_UserOverridesOptions != null && m_UserOverridesOptions != string.Empty)
					{
						// load config files
						LoadConfigFile(m_CommonPath, m_SchemaPath);

						// set parameters
						SetParameters(m_UserOverridesOptions);

						// get result schema
						m_UserOverrides.InnerXml = GetUserOverrides();
					}
				}
				return m_UserOverrides;
			}
		}

		private string m_UserOverridesOptions = null;
		private XmlDocument m_UserOverrides = null;
		List<CustomParameter> m_Parameters = new List<CustomParameter>();
		private string m_CommonPath = string.Empty;
		private string m_SchemaPath = string.Empty;

	}
}
