/*
 * Builds one merged settings schema from a list of override schemas, then uses it to check and
 * patch user configuration XML documents. The constructor merges the schemas with either the
 * Schema or the LegacySchema merger, writes simple overrides into Default children of the merged
 * schema, and keeps the result that XmlSchema exposes. Later calls resolve slash-separated setting
 * paths against that result through GetNode. ValidateAndOverrideUserConfig drops server settings,
 * can load the config into a LegacySchema, merges the INI-style internal overrides and applies
 * caller overrides around them. When a work directory is set, each intermediate document is
 * written there as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Errors;
using CommonLibrary;

namespace Interfaces.ProtectionSchema
{
public class ProtectionSchema
{
	private string m_Workdir;
	private bool m_UseLegacySchemaParser;
	private string m_InternalOverrides;

	private XmlDocument m_ResultSchema;
	public ProtectionSchema(string workdir, SimpleOverrideCollection simpleOverrides, ICollection<OverrideSchema> schemas, bool useLegacySchemaParser, string internalOverrides)
	{
		m_Workdir = workdir;
		if (workdir != null)
			Directory.CreateDirectory(workdir);
		// A null value becomes an empty string.
		m_InternalOverrides = internalOverrides ?? string.Empty;
		m_UseLegacySchemaParser = useLegacySchemaParser;
		if (schemas.Count > 0)
		{
			if (m_UseLegacySchemaParser)
				MergeLegacySchemas(schemas);
			else
				MergeSchemas(schemas);
			// This must follow the merge, because GetNode resolves paths through XmlSchema, which
			// returns m_ResultSchema.
			ApplySchemaOverrides(simpleOverrides);
			Save(m_ResultSchema, ".result.overriden.schema");
		}
		else
		{
			// With no schemas, a minimal schema holds only a Settings field of an empty TSettings
			// type, so only the path "Settings" itself resolves.
			m_ResultSchema = new XmlDocument();
			m_ResultSchema.InnerXml = "<Schema><Type Name=\"TSettings\"/><Field Name=\"Settings\" Type=\"TSettings\" /></Schema>";
		}
	}

	public XmlDocument XmlSchema
	{
		get { return m_ResultSchema; }
	}

	public XmlDocument LoadUserConfig(string userConfigFilename)
	{
		XmlDocument userConfig = new XmlDocument();
		// Loads the file and dumps a copy before returning it.
		userConfig.Load(userConfigFilename);
		Save(userConfig, "userconfig");
		return userConfig;
	}

	/// <summary>
	/// Writes every pair without consulting the schema. A null value, or a key not starting with
	/// "Settings", throws ArgumentException; pairs written before that point stay changed.
	/// </summary>
	public XmlDocument OverrideUserConfig(XmlDocument userConfig, SimpleOverrideCollection overrides)
	{
		foreach (KeyValuePair<string, string> p in overrides)
		{
			if (p.Value == null || !p.Key.StartsWith("Settings"))
				throw new ArgumentException();

			XmlHelper.SetInnerText(userConfig, p.Key, p.Value);
		}

		return userConfig;
	}

	public XmlDocument ValidateAndOverrideUserConfig(XmlDocument userConfig, SimpleOverrideCollection overrides, bool isDiscOperations)
	{
		SimpleOverrideCollection additionalOverrides = new SimpleOverrideCollection();
		foreach (KeyValuePair<string, string> p in overrides)
		{
			if (p.Value == null || !p.Key.StartsWith("Settings"))
				throw new ArgumentException();

			// Keys the schema knows are written now. Unknown keys are held back and written after
			// the internal overrides, so those values are the last ones set.
			XmlNode configNode = GetNode(p.Key);
			if (configNode != null)
				XmlHelper.SetInnerText(userConfig, p.Key, p.Value);
			else
				additionalOverrides.Add(p.Key, p.Value);
		}

		// Any user-supplied ServerSettings section is removed; only the merges and overrides later
		// in this method can put one back.
		XmlNode serverSettingsNode = userConfig.SelectSingleNode("Settings/ServerSettings");
		if (serverSettingsNode != null)
			serverSettingsNode.ParentNode.RemoveChild(serverSettingsNode);

		if (m_UseLegacySchemaParser && !isDiscOperations)
		{
			// The legacy load is skipped for disc operations.
			LegacySchema legacySchema = new LegacySchema(m_ResultSchema, false);
			legacySchema.LoadConfig(userConfig);
		}

		if (isDiscOperations)
			ApplyDiscInternalOverrides(userConfig);
		else
			ApplyInternalOverrides(userConfig);

		//apply additional overrides after internal overrides
		foreach (KeyValuePair<string, string> p in additionalOverrides)
		{
			XmlHelper.SetInnerText(userConfig, p.Key, p.Value);
		}

		Save(userConfig, ".result.userconfig");

		return userConfig;
	}

	/// <summary>
	/// Converts the INI-style internal overrides to XML and merges their Settings section into the
	/// config root unchecked; without a Settings section nothing changes.
	/// </summary>
	private void ApplyInternalOverrides(XmlDocument userConfig)
	{

		if (m_InternalOverrides != null)
		{
			XmlDocument overrides = IniToXmlConvertor.Convert(m_InternalOverrides);
			if (overrides.DocumentElement.SelectSingleNode("Settings") != null)
			{
				//do not validate internal overrides!
				LegacyBuilderConfig.MergeXml(userConfig.DocumentElement, overrides.DocumentElement["Settings"]);
			}
		}
	}

	/// <summary>
	/// Works like ApplyInternalOverrides but merges only the Settings sections that have a
	/// Cd/Extraction or UserKey/Recoding path beneath them.
	/// </summary>
	private void ApplyDiscInternalOverrides(XmlDocument userConfig)
	{
		if (m_InternalOverrides != null)
		{
			XmlDocument overrides = IniToXmlConvertor.Convert(m_InternalOverrides);
			if (overrides.DocumentElement.SelectSingleNode("Settings") != null)
			{
				// Removals are collected first because removing children while enumerating the
				// same child list would disturb the loop.
				List<XmlNode> nodesToRemove = new List<XmlNode>();
				string extractionChild = "Cd/Extraction";
				string recodingChild = "UserKey/Recoding";
				//remove all sections that has no "Cd/Extraction" or "UserKey/Recoding" children
				foreach (XmlNode nd in overrides.DocumentElement["Settings"])
				{
					// For example, a section Drive holding Cd/Extraction is kept, while a section
					// Net holding only Port is removed.
					if (nd.SelectSingleNode(extractionChild) == null && nd.SelectSingleNode(recodingChild) == null)
						nodesToRemove.Add(nd);
				}
				foreach (XmlNode nd in nodesToRemove)
				{
					overrides.DocumentElement["Settings"].RemoveChild(nd);
				}
				LegacyBuilderConfig.MergeXml(userConfig.DocumentElement, overrides.DocumentElement["Settings"]);
			}
		}
	}

	/// <summary>
	/// Parses each schema body in order and merges it into the first one. Only the first gets true
	/// as the second constructor argument. An empty sequence throws ArgumentException.
	/// </summary>
	private void MergeSchemas(IEnumerable<OverrideSchema> schemas)
	{
		int pos = 0;
		Schema resultSchema = null;
		foreach (OverrideSchema schema in schemas)
		{
			Schema schem = new Schema(new StringBuilder(schema.Body.InnerXml), pos == 0);
			// Dump names follow input position, for example "schema.0.Base" and then "merge.0-1".
			Save(schem.SchemaBody, "schema." + pos + "." + schema.Name);
			if (resultSchema == null)
				resultSchema = schem;
			else
			{
				resultSchema.MergeSchema(schem);
				Save(resultSchema.SchemaBody, "merge." + (pos - 1) + "-" + pos);
			}

			pos++;
		}

		if (resultSchema == null)
			throw new ArgumentException();

		m_ResultSchema = resultSchema.SchemaBody;
	}

	/// <summary>
	/// Writes a dump only when a work directory was given.
	/// </summary>
	private void Save(XmlDocument doc, string name)
	{
		if (m_Workdir != null)
			doc.Save(m_Workdir + name + ".xml");
	}

	/// <summary>
	/// For each override key that resolves to a schema node, sets the text of that node's Default
	/// child, creating the child if it is missing. Keys that do not resolve are skipped.
	/// </summary>
	private void ApplySchemaOverrides(SimpleOverrideCollection simpleOverrides)
	{
		foreach (KeyValuePair<string, string> item in simpleOverrides)
		{
			XmlNode node = GetNode(item.Key);
			if (node == null)
				continue;

			XmlNode defaultNode = node.SelectSingleNode("Default");
			if (defaultNode == null)
			{
				XmlElement elem = XmlSchema.CreateElement("Default");
				node.AppendChild(elem);
				defaultNode = elem;
			}
			defaultNode.InnerText = item.Value;
		}
	}

	/// <summary>
	/// Resolves a data path such as "Settings/Port" through the type system. For "Settings" it
	/// finds the root Field with Type="TSettings" and continues in the root Type named TSettings;
	/// there it finds Port and returns the node at "TSettings/Port". Every child visited must have
	/// a Name attribute, and every non-final match must also have a Type attribute. It returns null
	/// if a segment is not found.
	/// </summary>
	private XmlNode GetNode(string pathString)
	{
		XmlNode startNode = XmlSchema.DocumentElement;
		string[] path = pathString.Split('/');
		string curPath = string.Empty;
		int index = 0;
		foreach (string childName in path)
		{
			bool found = false;

			foreach (XmlNode childNode in startNode.ChildNodes)
			{
				string nodeName = childNode.Attributes["Name"].Value;
				if (nodeName != path[index])
					continue;

				found = true;

				string lastPath = curPath;
				// Non-final segments step into the field's Type; the final segment keeps its own
				// name, so the field itself is returned.
				string typeName = index == path.Length - 1 ? nodeName : childNode.Attributes["Type"].Value;
				curPath = curPath == string.Empty ? typeName : curPath + '/' + typeName;
				startNode = GetNode(XmlSchema, curPath);
				if (startNode == null)
				{
					// If the type is not nested at curPath, the search moves outward. From scope
					// "A/B" with type T it tries "A/T" and then a root-level "T".
					int lastSplitPos = lastPath.LastIndexOf('/');
					while (lastSplitPos != -1)
					{
						lastPath = lastPath.Substring(0, lastSplitPos);
						string currentTypeName = lastPath + '/' + childNode.Attributes["Type"].Value;
						startNode = GetNode(XmlSchema, currentTypeName);
						if (startNode != null)
						{
							curPath = currentTypeName;
							break;
						}
						lastSplitPos = lastPath.LastIndexOf('/');
					}
					if (startNode == null)
					{
						string rootTypeName = childNode.Attributes["Type"].Value;
						startNode = GetNode(XmlSchema, rootTypeName);
						if (startNode != null)
							curPath = rootTypeName;
					}
				}
				break;
			}

			if (!found || startNode == null)
				return null;

			index++;
		}
		return startNode;
	}

	/// <summary>
	/// Walks Name attributes from the root element one segment at a time, with no type resolution.
	/// </summary>
	private XmlNode GetNode(XmlDocument schema, string pathString)
	{
		XmlNode startNode = schema.DocumentElement;
		string[] path = pathString.Split('/');
		foreach (string childName in path)
		{
			bool found = false;

			foreach (XmlNode childNode in startNode.ChildNodes)
			{
				string typename = childNode.Attributes["Name"].Value;
				if (typename != childName)
					continue;

				found = true;
				startNode = childNode;
				break;
			}

			if (!found)
				return null;
		}
		return startNode;
	}

	/// <summary>
	/// Maps slash-separated setting paths to their text values.
	/// </summary>
	public class SimpleOverrideCollection : Dictionary<string, string>
	{
		public SimpleOverrideCollection()
		{
		}

		public SimpleOverrideCollection(IDictionary<string, string> coll)
			: base(coll)
		{
		}
	}

	/// <summary>
	/// Detaches every Schema/Overrides node, merges the remaining bodies that still contain a Type,
	/// marks the result with apo, then applies the detached overrides in input order. This changes
	/// the callers' Body documents.
	/// </summary>
	private void MergeLegacySchemas(IEnumerable<OverrideSchema> schemas)
	{
		int pos = 0;
		List<XmlNode> overrides = new List<XmlNode>();
		LegacySchema resultSchema = null;
		foreach (OverrideSchema schema in schemas)
		{
			XmlDocument doc = schema.Body;
			XmlNode overrideNode = doc.SelectSingleNode("Schema/Overrides");
			if (overrideNode != null)
			{
				overrides.Add(overrideNode);
				// Detaching matters for GetPath: the Overrides element becomes the top ancestor,
				// so omitting the first ancestor leaves only named nodes.
				doc.DocumentElement.RemoveChild(overrideNode);
			}
			if (doc.DocumentElement != null &&
				doc.DocumentElement.ChildNodes != null &&
				doc.DocumentElement.ChildNodes.Count != 0 &&
				doc.SelectSingleNode("Schema/Type") != null)
			{
				LegacySchema schem = new LegacySchema(doc, pos == 0);
				Save(schem, "schema." + pos + "." + schema.Name);
				if (resultSchema == null)
					resultSchema = schem;
				else
				{
					resultSchema.Merge(schem);
					Save(resultSchema, "merge." + (pos - 1) + "-" + pos);
				}
			}
			// pos counts skipped schemas too, so dump numbers match input positions.
			pos++;
		}

		if (resultSchema == null)
			throw new ArgumentException();
		Save(resultSchema, ".result.schema");
		m_ResultSchema = resultSchema.GetXml();
		// Marking comes before the overrides, so an override can set apo to another value on
		// chosen nodes.
		ApplyApo(m_ResultSchema.DocumentElement);
		foreach (XmlNode ovr in overrides)
			ApplyOverrides(m_ResultSchema, ovr);
	}

	/// <summary>
	/// Recursively adds apo="true" to every Type and Field element below start.
	/// </summary>
	private void ApplyApo(XmlNode start)
	{
		XmlNodeList l = start.SelectNodes("Type");
		foreach (XmlNode n in l)
		{
			XmlAttribute apoAttr = n.OwnerDocument.CreateAttribute("apo");
			apoAttr.Value = "true";
			n.Attributes.Append(apoAttr);
			ApplyApo(n);
		}
		l = start.SelectNodes("Field");
		foreach (XmlNode n in l)
		{
			XmlAttribute apoAttr = n.OwnerDocument.CreateAttribute("apo");
			apoAttr.Value = "true";
			n.Attributes.Append(apoAttr);
			ApplyApo(n);
		}
	}

	/// <summary>
	/// Resolves each top-level override child by its Name path and applies it to the matching
	/// schema node. Children with no match are ignored.
	/// </summary>
	private void ApplyOverrides(XmlDocument schema, XmlNode overrides)
	{
		foreach (XmlNode n in overrides.ChildNodes)
		{
			string path = GetPath(n);
			XmlNode targetNode = GetNode(schema, path);
			if (targetNode != null)
				ApplyNodeRestrictions(schema, targetNode, n);
		}
	}

	/// <summary>
	/// Copies every attribute onto the target, overwriting attributes it already has. For example,
	/// an override Type TSettings holding Field Port Default="1" gives schema node TSettings/Port a
	/// Default attribute of "1".
	/// </summary>
	private void ApplyNodeRestrictions(XmlDocument schema, XmlNode targetNode, XmlNode nodeRestrictions)
	{
		if (nodeRestrictions.Attributes != null)
		{
			foreach (XmlAttribute attr in nodeRestrictions.Attributes)
			{
				if (targetNode.Attributes[attr.Name] != null)
					targetNode.Attributes[attr.Name].Value = attr.Value;
				else
				{
					XmlAttribute newAttr = targetNode.OwnerDocument.CreateAttribute(attr.Name);
					newAttr.Value = attr.Value;
					targetNode.Attributes.Append(newAttr);
				}
			}
		}

		foreach (XmlNode n in nodeRestrictions.ChildNodes)
		{
			// Children are resolved by their full path from the root, not relative to targetNode.
			string path = GetPath(n);
			XmlNode targetChild = GetNode(schema, path);
			if (targetChild != null)
				ApplyNodeRestrictions(schema, targetChild, n);
		}
	}

	/// <summary>
	/// Joins the Name attributes of the ancestors and the node itself with "/", skipping the
	/// topmost element. For example, Overrides &gt; A &gt; B gives "A/B".
	/// </summary>
	private string GetPath(XmlNode baseNode)
	{
		string baseString = "";
		bool omitFirst = true;
		XmlNodeList nl = baseNode.SelectNodes("ancestor-or-self::*");
		foreach (XmlNode n in nl)
		{
			if (omitFirst)
				omitFirst = false;
			else
			{
				if (baseString != string.Empty)
					baseString += "/";
				baseString += n.Attributes["Name"].Value;
			}
		}
		return baseString;
	}

	private void Save(LegacySchema schema, string name)
	{
		// Serializes the merged XML again for each dump.
		if (m_Workdir != null)
			schema.GetXml().Save(m_Workdir + name + ".xml");
	}

}
}
