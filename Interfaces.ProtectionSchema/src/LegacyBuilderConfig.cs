using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;
namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Small config interface which loads settings described by the legacy protection schemas.
	/// </summary>
	internal class LegacyBuilderConfig
	{
		static LegacyBuilderConfig m_instance;
		LegacyBuilderConfig.Element		m_root = null;
		
		/// <summary>
		/// Initialize the config object
		/// </summary>
		/// <param name="settingsPath">Path to the folder with the schemas and the Profiles folder</param>
		/// <param name="configName">Path to the config file</param>
		public static void Initialize(string settingsPath, string configName)
		{
			// The merged document starts as an empty Settings root so every layer, including the
			// first, merges into it the same way.
			XmlDocument secondConfigDoc = new XmlDocument();
			XmlDocument tempConfig = new XmlDocument();
			secondConfigDoc.LoadXml("<Settings/>");
			// First pass merges only Defaults, the main file and Overrides; its sole purpose is to
			// read the profile lists, so the named profiles are not yet applied.
			tempConfig.Load(settingsPath + @"Profiles\Defaults.xml");
			LegacyBuilderConfig.MergeXml(secondConfigDoc.DocumentElement, tempConfig.DocumentElement);
			tempConfig.Load(configName);
			LegacyBuilderConfig.MergeXml(secondConfigDoc.DocumentElement, tempConfig.DocumentElement);
			tempConfig.Load(settingsPath + @"Profiles\Overrides.xml");
			LegacyBuilderConfig.MergeXml(secondConfigDoc.DocumentElement, tempConfig.DocumentElement);
			tempConfig = new XmlDocument();
			tempConfig.Load(settingsPath + @"ProfileSchema.xml");
			// ProfileSchema only needs to describe the profile lists, since this first load is
			// used just to read Base.Profiles and Base.OverrideProfiles.
			LegacySchema schema = new LegacySchema(tempConfig, false);
			
			// Get and Length below go through m_instance, so it must be set from the first pass
			// before the profile lists can be read.
			m_instance = schema.LoadConfig(secondConfigDoc);
			
			// Generate configuration from the Schema
			ArrayList configQueue = new ArrayList();
			// Layer order decides precedence because later merges overwrite text: Defaults, base
			// profiles, the main file, override profiles, then Overrides last.
			configQueue.Add(settingsPath + @"Profiles\Defaults.xml");
			// Profile names are file names relative to the Profiles folder; zero entries simply
			// add no layer.
			int numberOfItems = Length("Base.Profiles.profile");
			for (int i = 0; i < numberOfItems; i++)
				configQueue.Add(settingsPath + @"Profiles\" + (string)Get("Base.Profiles.profile[" + i + "]"));
			
			configQueue.Add(configName);
			numberOfItems = Length("Base.OverrideProfiles.profile");
			for (int i = 0; i < numberOfItems; i++)
				configQueue.Add(settingsPath + @"Profiles\" + (string)Get("Base.OverrideProfiles.profile[" + i + "]"));
			
			configQueue.Add(settingsPath + @"Profiles\Overrides.xml");
			XmlDocument newConfig = new XmlDocument();
			newConfig.LoadXml("<Settings/>");
			foreach (string fileName in configQueue)
			{
				// A fresh document per file, because ImportNode copies nodes out of it into
				// newConfig.
				XmlDocument temp = new XmlDocument();
				temp.Load(fileName);
				LegacyBuilderConfig.MergeXml(newConfig.DocumentElement, temp.DocumentElement);
			}
			
			tempConfig = new XmlDocument();
			tempConfig.Load(settingsPath + @"ConfigSchema.xml");
			schema = new LegacySchema(tempConfig, false);
			// The second load replaces the instance from the first pass, so lookups after
			// Initialize see only the ConfigSchema tree.
			m_instance = schema.LoadConfig(newConfig);
		}
		
		
		
		/// <summary>
		/// Free everything
		/// </summary>
		public static void Uninitialize()
		{
			m_instance = null;
		}
      
		/// <summary>
		/// Access a settings value
		/// </summary>
		/// <param name="path">Settings path</param>
		/// <returns>Retrieved settings value</returns>
		public static object Get(string path)
		{
			if (Instance.m_root == null)
				throw new InvalidOperationException("The config is not initialized");
			// Element paths start with a separator, so the leading "." lets the root structure
			// parse the first member name, e.g. "Base.Profiles" becomes ".Base.Profiles".
			return Instance.m_root.Get("." + path);
		}
      
		
		/// <summary>
		/// Get length of an array in the settings
		/// </summary>
		/// <param name="path">Array path</param>
		/// <returns>Array length</returns>
		public static int Length(string path)
		{
			if (Instance.m_root == null)
				throw new InvalidOperationException("The config is not initialized");
			return Instance.m_root.Length("." + path);
		}
      
		/// <summary>
		/// Check if a given config element exists
		/// </summary>
		/// <param name="path">Settings path</param>
		public static bool Valid(string path)
		{
			if (Instance.m_root == null)
				throw new InvalidOperationException("The config is not initialized");
			return Instance.m_root.Valid("." + path);
		}
      
		/// <summary>
		/// Check if configuration system was initialized
		/// </summary>
		public static bool Valid()
		{
			// Unlike the other accessors this never throws, so it can be called before Initialize.
			if (m_instance == null || m_instance.m_root == null)
				return false;
			return true;
		}

		/// <summary>
		/// Merge two XML trees. Attributes are not merged at all
		/// </summary>
		/// <remarks>
		/// This operation may contain side-effects if trainling elements are present
		/// </remarks>
		/// <param name="target">Target subtree into which the source subtree will be merged</param>
		/// <param name="source">Source subtree</param>
		/// <exception cref="InvalidPathException">Thrown when a text element is assigned to a subtree</exception>
		public static void MergeXml(XmlElement target, XmlElement source)
		{
			// Callers pass elements with the same name; the recursion below only pairs children of
			// matching names.
			Debug.Assert(target.Name == source.Name);

			string targetText = LegacySchema.GetXmlElementText(target);
			string sourceText = LegacySchema.GetXmlElementText(source);
			// A source with text overwrites the target's text; a source with no text leaves target
			// text as it is.
			if (sourceText != null)
			{
				// There was an attempt on combining structs
				if (targetText == null && target.InnerText != null)
					throw new InvalidPathException(string.Format("Assigning a text element to the \"{0}\" subtree is not allowed", target.Name));
				// Setting InnerText replaces all existing child nodes of the target.
				target.InnerText = sourceText;
			}

			// Collect element names to calculate the array indices
			Hashtable nameCounters = new Hashtable();
			// The counter is keyed by the child's name, so each array counts its own items.
			foreach (XmlNode child in source.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element == null)
					continue;
				else if (element.Name == null || element.Name.Length == 0)
					continue;

				// Allow multiple 'same-named' base tags for the struct structure
				if (!nameCounters.Contains(element.Name))	
					nameCounters.Add(element.Name, 0);
                XmlElement targetElement = null;

				// Names beginning with a lowercase letter are treated as array items and are
				// matched by position: the n-th source child goes to the (n+1)-th same-named
				// target child, XPath being 1-based.
				if (element.Name[0] >= 'a' && element.Name[0] <= 'z')
				{
					// it is an array
					int index = (int) nameCounters[element.Name];
					// If the target has fewer items of that name, SelectSingleNode returns null
					// and the item is appended below.
					targetElement = (XmlElement) target.SelectSingleNode(element.Name + "[" + (index + 1) + "]");
				}
				else
				{
					foreach (XmlNode node in target.ChildNodes)
					{
						XmlElement targetChild = node as XmlElement;
						if (targetChild == null)
							continue;
						else if (targetChild.Name != element.Name)
							continue;
						// This branch runs only for names that do not start with a lowercase
						// letter, so the Name-child matching here is never reached.
						if (element.Name[0] >= 'a' && element.Name[0] <= 'z')
						{
							string nameSrc = GetValueOfNameChild(element);
							string nameTarget = GetValueOfNameChild(targetChild);
							if (nameSrc == null || nameSrc != nameTarget)
								continue;
							targetElement = targetChild;
							break;
						}
						else
						{
							// it is a struct
							targetElement = targetChild;
							break;
						}
					}
				}
				// insert it or merge it
				if (targetElement == null)
				{
					// ImportNode with deep copy is required because the source node belongs to a
					// different XmlDocument.
					target.AppendChild(target.OwnerDocument.ImportNode(element, true));
				}
				else
				{
					MergeXml(targetElement, element);
				}

				// Incremented only for element children with a name; text and comment nodes
				// returned earlier by continue.
				nameCounters[element.Name] = ((int)nameCounters[element.Name]) + 1;
			}
		}

		/// <summary>
		/// Returns the text of the single Name child element, or null when there is none or when it
		/// occurs more than once.
		/// </summary>
		private static string GetValueOfNameChild(XmlNode element)
		{
			bool	nameFound = false;
			string	value = null;
			foreach (XmlNode child in element.ChildNodes)
			{
				XmlElement	childAsElement = child as XmlElement;
				if (childAsElement == null)
					continue;
				if (childAsElement.Name == "Name")
				{
					if (nameFound)
						// Name has already found and now is duplicate
						return null;
					value = LegacySchema.GetXmlElementText(childAsElement);
					nameFound = true;
				}
			}
			return value;
		}

		/// <summary>
		/// Get the config object
		/// </summary>
		private static LegacyBuilderConfig Instance
		{
			get
			{
				if (m_instance == null)
					throw new InvalidOperationException("Unable to access configuration settings before initialization");
				return m_instance;
			}
		}

		/// <summary>
		/// Access to the config root
		/// </summary>
		public LegacyBuilderConfig.Element Root
		{
			get { return m_root; }
			set { m_root = value; }
		}

		/// <summary>
		/// An exception for invalid path in the config
		/// </summary>
		public class InvalidPathException : Exception
		{
			/// <summary>
			/// Create the exception with empty message
			/// </summary>
			public InvalidPathException()
			{

			}
            
			/// <summary>
			/// Creates the exception with a message
			/// </summary>
			/// <param name="message">Exception message</param>
			public InvalidPathException(string message) : base(message)
			{
				
			}
            
			/// <summary>
			/// Creates the exception with a message and inner exception
			/// </summary>
			/// <param name="message">Exception message</param>
			/// <param name="innerException">Nested exception</param>
			public InvalidPathException(string message, Exception innerException) : base(message, innerException)
			{
				
			}
		}
      
		/// <summary>
		/// An exception which is thrown in case getting not existing array element
		/// </summary>
		public class InvalidArrayIndexException : Exception
		{
			/// <summary>
			/// Create the exception with empty message
			/// </summary>
			public InvalidArrayIndexException()
			{

			}
            
			/// <summary>
			/// Creates the exception with a message
			/// </summary>
			/// <param name="message">Exception message</param>
			public InvalidArrayIndexException(string message) : base(message)
			{
				
			}
            
			/// <summary>
			/// Creates the exception with a message and inner exception
			/// </summary>
			/// <param name="message">Exception message</param>
			/// <param name="innerException">Nested exception</param>
			public InvalidArrayIndexException(string message, Exception innerException) : base(message, innerException)
			{
				
			}
		}

		/// <summary>
		/// An abstract class which represents a generic element in the config tree
		/// </summary>
		public abstract class Element
		{
			/// <summary>
			/// Both sentinels are negative so they never collide with a real array index.
			/// </summary>
			protected const int	invalidPath = -1;
			protected const int	invalidIndex = -2;
			protected LegacyBuilderConfig.Element		m_owner;
			protected string							m_name;
			/// <summary>
			/// Stays invalidPath unless the element is an array item, which decides whether Name
			/// and FullName carry an index.
			/// </summary>
			protected int								m_index = invalidPath;


			/// <summary>
			/// Constructs simple element
			/// </summary>
			/// <param name="owner">Owner of the element</param>
			/// <param name="name">Name of the element</param>
			public Element(LegacyBuilderConfig.Element owner, string name)
			{
				m_owner = owner;
				m_name  = name;
			}

			public abstract object Get(string path);
			public abstract int Length(string path);
			public abstract bool Valid(string path);

			/// <summary>
			/// Assign the index to an array element
			/// </summary>
			/// <param name="index">Index of the element in the array</param>
			public void SetArrayIndex(int index)
			{
				// Assure this stuff is only performed once
				Debug.Assert(m_index == invalidPath);
				// Only items owned by an ElementArray get an index.
				Debug.Assert(m_owner is LegacyBuilderConfig.ElementArray);
				m_index = index;
			}

			/// <summary>
			/// Return the name of the element (array indexed if needed)
			/// </summary>
			public string Name
			{
				get 
				{ 
					if (m_index == invalidPath)
						return m_name; 
					else
						return m_name + "[" + m_index + "]"; 
				}
			}

			/// <summary>
			/// Return the full name of an element (Path.To.You.ElementName)
			/// </summary>
			public string FullName
			{
				get
				{
					if (m_owner == null)
						return m_name;
					else
					{
						if (m_index == invalidPath)
							return m_owner.FullName + "." + m_name;
						else 
							return m_owner.FullName + "[" + m_index + "]";
					}
				}
			}
		}

		/// <summary>
		/// An element which represents a value
		/// </summary>
		public class ElementSimple : LegacyBuilderConfig.Element
		{
			object	m_value;

			/// <summary>
			/// Creates the simple element (represents a value)
			/// </summary>
			/// <param name="owner">Owner of the element</param>
			/// <param name="elementName">Name of the element</param>
			/// <param name="elementValue">Value of the element</param>
			public ElementSimple(LegacyBuilderConfig.Element owner, string elementName, object elementValue) : base(owner, elementName)
			{
				m_value = elementValue;
			}

			/// <summary>
			/// Get the value of the element
			/// </summary>
			/// <param name="path">Subpath (should be null or empty string)</param>
			/// <returns>Value of the element</returns>
			public override object Get(string path)
			{
				// A simple element is a leaf, so any remaining subpath means the path went too
				// deep.
				if (path != null && path.Length != 0)
					throw new InvalidPathException(string.Format("Unable to resolve subpath \"{0}\" relative to the simple element \"{1}\"", path, FullName));
				return m_value;
			}


			/// <summary>
			/// Get the length of the element
			/// </summary>
			/// <param name="path">Should be null or empty string</param>
			/// <returns>Throws InvalidPathException cause the length can not be resolved</returns>
			public override int Length(string path)
			{
				if (path != null && path.Length != 0)
					throw new InvalidPathException(string.Format("Unable to resolve subpath \"{0}\" relative to the simple element \"{1}\"", path, FullName));
				// Always throws: a simple element has no length even with an empty path.
				throw new InvalidPathException(string.Format("Unable to get the length of non-array element \"{0}\"", FullName));
			}

			/// <summary>
			/// Check path validity. Function returns true if path == "", so it is the only valid path to the simple element
			/// </summary>
			/// <param name="path">Path to element</param>
			/// <returns>Returns true if the path is valid</returns>
			public override bool Valid(string path)
			{
				// A null path is invalid here, while Get and Length accept null.
				return path == "" ? true : false;
			}
		}


		/// <summary>
		/// An element which represents an array (list) of other elements
		/// </summary>
		public class ElementArray : LegacyBuilderConfig.Element
		{
			/// <summary>
			/// Enumerate array elements
			/// </summary>
			public ArrayList Values
			{
				get
				{ 
					return m_values; 
				}
			}

			/// <summary>
			/// Create the array element
			/// </summary>
			/// <param name="owner">Owner of the element</param>
			/// <param name="name">Name of the element</param>
			public ElementArray(LegacyBuilderConfig.Element owner, string name) : base(owner, name)
			{
			}

            private ArrayList m_values = new ArrayList();
			/// <summary>
			/// Array parser, e.g. "[12]" with breaking to pieces
			/// </summary>
			/// <param name="path">Path starting with the array index</param>
			/// <param name="subpath">Subpath (remainder)</param>
			/// <returns>Index from the "[Index]" element</returns>
			private int Parse(string path, out string subpath)
			{
				subpath = "";
				int index = 0, i;
				if (path.Length == 0)
					return invalidPath;
				if (path[0] != '[')
					return invalidPath;
				index = 0;
				for (i = 1; i < path.Length; i++)
				{
					if (!char.IsDigit(path[i]))
						break;
					// Digits accumulate in decimal with no overflow check, e.g. "[12]" gives
					// 1*10+2 = 12.
					index = index * 10 + path[i] - '0';
				}
				// A path that ends inside the brackets, like "[3", has no closing bracket and is
				// rejected.
				if (i == path.Length)
					return invalidPath;
				// The range check runs before the ']' check, so "[9x" on a short array reports a
				// bad index rather than a bad path.
				if (m_values.Count <= index)
					return invalidIndex;
				if (path[i] != ']')
					return invalidPath;
				// The remainder starts after ']', e.g. "[1].Name" leaves ".Name".
				subpath = path.Remove(0, i + 1);
				return index;
			}

			/// <summary>
			/// Get the value of the element
			/// </summary>
			/// <param name="path">Subpath (should be in format "[index].Path.To.Simple.Element" or similar)</param>
			/// <returns>Value of the element</returns>
			public override object Get(string path)
			{
				// glue it together
				string subpath;
				int index = Parse(path, out subpath);
				if (index == invalidPath)
				{
					throw new InvalidPathException(string.Format("Unable to resolve subpath \"{0}\" relative to the element \"{1}\"", path, FullName));
				}
				if (index == invalidIndex)
				{
					// Out-of-range indices throw InvalidArrayIndexException so callers can tell
					// them apart from malformed paths.
					throw new InvalidArrayIndexException(string.Format("Unable to resolve subpath \"{0}\" relative to the element \"{1}\"", path, FullName));
				}
				return ((LegacyBuilderConfig.Element)m_values[index]).Get(subpath);
			}

			/// <summary>
			/// Get the length of the array
			/// </summary>
			/// <param name="path">Should be an empty or null string to return the length of the array</param>
			/// <returns>Length of the array</returns>
			public override int Length(string path)
			{
				if (path != null && path.Length != 0)
				{
					string subpath;
					int index = Parse(path, out subpath);
					if (index == invalidPath)
					{
						throw new InvalidPathException(string.Format("Unable to resolve subpath \"{0}\" relative to the element \"{1}\"", path, FullName));
					}
					if (index == invalidIndex)
					{
						throw new InvalidArrayIndexException(string.Format("Unable to resolve subpath \"{0}\" relative to the element \"{1}\"", path, FullName));
					}
					return ((LegacyBuilderConfig.Element)m_values[index]).Length(subpath);
				}
				else
				{
					// An empty or null path means the length of this array itself; otherwise the
					// call is forwarded to the indexed item.
					return m_values.Count;
				}

			}

			/// <summary>
			/// Check path validity
			/// </summary>
			/// <param name="path">Path to be checked</param>
			/// <returns>True if path is valid and pointing to a valid element</returns>
			public override bool Valid(string path)
			{
				if (path == "")
					return true;
				string subpath;
				int index = Parse(path, out subpath);
				if (index == invalidIndex || index == invalidPath)
					return false;
				return ((LegacyBuilderConfig.Element)m_values[index]).Valid(subpath);
			}
		}

		/// <summary>
		/// An element which represents a structure. It can contain a number of elements (both simple and struct)
		/// </summary>
		public class ElementStructure : LegacyBuilderConfig.Element
		{
			/// <summary>
			/// Array of values with a unique index
			/// </summary>
			private ArrayList m_values = new ArrayList(); 

			/// <summary>
			/// Creates the struct definition
			/// </summary>
			/// <param name="owner">Owner of the element</param>
			/// <param name="name">Name of the element</param>
			/// <remarks>
			/// Constructor follows the logic of creating subelements. You can assign an array index later by calling SetArrayIndex function
			/// </remarks>
			public ElementStructure(LegacyBuilderConfig.Element owner, string name) : base(owner, name)
			{
			}

			/// <summary>
			/// Structure parser
			/// </summary>
			/// <param name="path">Path starting with the member name</param>
			/// <param name="subpath">Subpath (remainder)</param>
			/// <returns>Index of the element if found (or -1 if it isn't found)</returns>
			private int Parse(string path, out string subpath)
			{
				subpath = "";
				if (path.Length == 0)
					return invalidPath;
				// Both '.' and '/' are accepted as member separators.
				if (path[0] != '.' && path[0] != '/')
					return invalidPath;
				string name = "";
				int i;
				for (i = 1; i < path.Length; i++)
				{
					// Member names stop at the first character that is not a letter, digit or
					// underscore, e.g. ".Base.Profiles" reads "Base" and leaves ".Profiles".
					if (!char.IsLetterOrDigit(path[i]) && path[i] != '_')
						break;
					name += path[i];
				}
				// Members are found by Name, so indexed children must be looked up with their
				// "[n]" suffix.
				int index = GetValueIndexByName(name);
				subpath = path.Remove(0, i);
				return index;
			}

			/// <summary>
			/// Get configuration value by its path
			/// </summary>
			/// <param name="path">Path to the configuration value (value exact or value of an element in the struct</param>
			/// <returns>Value of the configuration item</returns>
			public override object Get(string path)
			{
				string subpath;
				int index = Parse(path, out subpath);
				if (index == invalidPath)
				{
					throw new InvalidPathException(string.Format("Unable to resolve subpath \"{0}\" relative to the element \"{1}\"", path, FullName));
				}
				return ((LegacyBuilderConfig.Element)m_values[index]).Get(subpath);
			}
			
			/// <summary>
			/// Get the length of an array
			/// </summary>
			/// <param name="path">Path to the array</param>
			/// <returns>Length of the array</returns>
			public override int Length(string path)
			{
				string subpath;
				int index = Parse(path, out subpath);
				if (index == invalidPath)
				{
					throw new InvalidPathException(string.Format("Unable to resolve subpath \"{0}\" relative to the element \"{1}\"", path, FullName));
				}
				return ((LegacyBuilderConfig.Element)m_values[index]).Length(subpath);
			}

			/// <summary>
			/// Check path validity
			/// </summary>
			/// <param name="path">Path to be checked</param>
			/// <returns>True if path is valid and pointing to a valid element</returns>
			public override bool Valid(string path)
			{
				if (path == "")
					return true;
				string subpath;
				int index = Parse(path, out subpath);
				if (index == invalidPath)
					return false;
				return ((LegacyBuilderConfig.Element)m_values[index]).Valid(subpath);
			}

			/// <summary>
			/// Returns the element list
			/// </summary>
			public ArrayList Values
			{
				get
				{ 
					return m_values; 
				}
			}

			/// <summary>
			/// Get element index by its key
			/// </summary>
			/// <param name="name">Name of the key</param>
			/// <returns>Index or invalidPath (-1)</returns>
			public int GetValueIndexByName(string name)
			{
				// Linear search; the first member with a matching name wins.
				for (int i = 0; i < m_values.Count; i++)
					if (((LegacyBuilderConfig.Element)m_values[i]).Name == name)
						return i;

				return invalidPath;
			}
		}
	}
}
