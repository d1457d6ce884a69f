/*
 * Loads a schema from a main file and merges an overrides file into it, then reads a groups file
 * that supplies folder layouts and enum captions, and finally tracks field changes in a dirty
 * flag. Every typed field accessor builds a SchemaPath, checks that the path starts with the root
 * field's name, and passes the rest of the path to the root field with a Create, Read or Get
 * option. With Get, a wrong root returns null, while Create and Read throw. Projects are saved and
 * loaded as XML, and a plain text overrides file assigns values to simple fields. Flags from
 * LoadSchemaOverrides apply only to folders built after that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using CommonLibrary;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Contains logic to manage (read, write) field values
	/// Contains logic to process overrides schema and groups schema
	/// </summary>
    public class Project : IFieldSelector, IDirtyFlagNotifier
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="schemaFileName">guids.xml</param>
		/// <param name="schemaOverrides">internal_templates.xml</param>
		public Project(string schemaFileName, string schemaOverrides, string groupsFileName)
		{
			m_Schema = new Schema(schemaFileName, false);
			// The merge must run before the groups file is read, because LoadEnum resolves enum
			// paths against the merged root type and fields.
			m_Schema.MergeSchema( schemaOverrides );
			LoadGroupsFile(groupsFileName);

			// Any value change reported by the root field marks the project dirty.
			RootField.FieldValueChanged += m_RootField_FieldValueChanged;
		}

        #region Properties

        /// <summary>
        /// If dirty flag enabled program should raise OnDirtyFlagChanged event when some project field is changed
        /// </summary>
        public bool DirtyFlag
        {
            get { return m_DirtyFlag;  }
            set
            {
                // While the flag is disabled, assignments are ignored entirely, so the flag keeps
                // its old value. No event fires when the value is unchanged.
                if (m_DirtyFlag == value || !m_DirtyFlagEnabled)
                    return;
                m_DirtyFlag = value;
                if (OnDirtyFlagChanged != null)
                    OnDirtyFlagChanged(m_DirtyFlag, null);
            }
        }

        public bool DirtyFlagEnabled
        {
            set { m_DirtyFlagEnabled = value; }
            get { return m_DirtyFlagEnabled; }
        }

        #endregion

        #region Events

        public event EventHandler OnDirtyFlagChanged;

        #endregion

        #region IFieldSelector Members
        public ComplexField CreateComplexField(string path)
		{
			return ProcessComplexField(path, ProcessFieldOptions.Create);
		}

		public ComplexField ReadComplexField(string path)
		{
			return ProcessComplexField(path, ProcessFieldOptions.Read);
		}

		public ComplexField GetComplexField(string path)
		{
			return ProcessComplexField(path, ProcessFieldOptions.Get);
		}

		public ArrayField GetArrayField(string path)
		{
			return ProcessArrayField(path, ProcessFieldOptions.Get);
		}

		public ArrayField ReadArrayField(string path)
		{
			return ProcessArrayField(path, ProcessFieldOptions.Read);
		}

		public ArrayField CreateArrayField(string path)
		{
			return ProcessArrayField(path, ProcessFieldOptions.Create);
		}

		public UInt64Field CreateUInt64Field(string path)
		{
			return (UInt64Field)ProcessSimpleField<UInt64>(path, ProcessFieldOptions.Create);
		}

		public StringField CreateStringField(string path)
		{
			return (StringField)ProcessSimpleField<string>(path, ProcessFieldOptions.Create);
		}

		public BooleanField CreateBooleanField(string path)
		{
			return (BooleanField)ProcessSimpleField<bool>(path, ProcessFieldOptions.Create);
		}

		public UInt32Field CreateUInt32Field(string path)
		{
			return (UInt32Field)ProcessSimpleField<UInt32>(path, ProcessFieldOptions.Create);
		}

		public EnumField CreateEnumField(string path)
		{
			return (EnumField)ProcessSimpleField<EnumValue>(path, ProcessFieldOptions.Create);
		}

		public UInt64Field ReadUInt64Field(string path)
		{
			return (UInt64Field)ProcessSimpleField<UInt64>(path, ProcessFieldOptions.Read);
		}

		public StringField ReadStringField(string path)
		{
			return (StringField)ProcessSimpleField<string>(path, ProcessFieldOptions.Read);
		}

		public BooleanField ReadBooleanField(string path)
		{
			return (BooleanField)ProcessSimpleField<bool>(path, ProcessFieldOptions.Read);
		}

		public UInt32Field ReadUInt32Field(string path)
		{
			return (UInt32Field)ProcessSimpleField<UInt32>(path, ProcessFieldOptions.Read);
		}

		public EnumField ReadEnumField(string path)
		{
			return (EnumField)ProcessSimpleField<EnumValue>(path, ProcessFieldOptions.Read);
		}

		public UInt64Field GetUInt64Field(string path)
		{
			return (UInt64Field)ProcessSimpleField<UInt64>(path, ProcessFieldOptions.Get);
		}

		public StringField GetStringField(string path)
		{
			return (StringField)ProcessSimpleField<string>(path, ProcessFieldOptions.Get);
		}

		public BooleanField GetBooleanField(string path)
		{
			return (BooleanField)ProcessSimpleField<bool>(path, ProcessFieldOptions.Get);
		}

		public UInt32Field GetUInt32Field(string path)
		{
			return (UInt32Field)ProcessSimpleField<UInt32>(path, ProcessFieldOptions.Get);
		}

		public EnumField GetEnumField(string path)
		{
			return (EnumField)ProcessSimpleField<EnumValue>(path, ProcessFieldOptions.Get);
		}

		public Field GetSimpleField(string path)
		{
			var schemaPath = new SchemaPath(path);

			// Check whether path is correct and contains on root element
			if (schemaPath.CurrentPart != RootField.Name || schemaPath.EndOfPath)
				return null;

			// Skip root field
			schemaPath.Advance();

			return RootField.GetSimpleField(schemaPath);
		}

        #endregion

        #region Implementation of public methods

        private SimpleField<T> ProcessSimpleField<T>(string path, ProcessFieldOptions options) where T : IComparable<T>
		{
			var schemaPath = new SchemaPath(path);
			// A path must name the root and at least one child; for example, a path of the root
			// name alone fails this check.
			if (schemaPath.CurrentPart != RootField.Name || schemaPath.EndOfPath)
			{
				if (options != ProcessFieldOptions.Get)
					throw new ArgumentException(String.Format("Invalid path or field was not found - '{0}'", path));
				else
					return null;
			}

			// Skip root field
			schemaPath.Advance();

			return RootField.ProcessSimpleField<T>(schemaPath, options);
		}

		private ComplexField ProcessComplexField(string path, ProcessFieldOptions options)
		{
			var schemaPath = new SchemaPath(path);
			// Check whether path is correct and contains on root element
			if (schemaPath.CurrentPart != RootField.Name)
			{
				if (options != ProcessFieldOptions.Get)
					throw new ArgumentException(String.Format("Invalid path or field was not found - '{0}'", path));
				else
					return null;
			}

			// Projects contains only 1 root element, so return it.
			if (schemaPath.EndOfPath)
				return RootField;

			// Skip root field
			schemaPath.Advance();

			return RootField.ProcessComplexField(schemaPath, options);
		}

		private ArrayField ProcessArrayField(string path, ProcessFieldOptions options)
		{
			var schemaPath = new SchemaPath(path);
			// Check whether path is correct and contains on root element
			if (schemaPath.CurrentPart != RootField.Name || schemaPath.EndOfPath)
			{
				if (options != ProcessFieldOptions.Get)
					throw new ArgumentException(String.Format("Invalid path or field was not found - '{0}'", path));
				else
					return null;
			}
			// Skip root field
			schemaPath.Advance();

			return RootField.ProcessArrayField(schemaPath, options);
		}


        /// <summary>
        /// Builds project according xml schema
        /// </summary>
		public XmlDocument BuildProject(IProcessNotifier notifier, SerializationFlags flags)
		{
			StringBuilder sb = new StringBuilder();
			// The writer must be disposed, which flushes it, before the StringBuilder is read
			// below; otherwise the XML could be incomplete.
			using (var writer = XmlWriter.Create(sb))
			{
                RootField.WriteXml(writer, notifier, flags);
			}

			XmlDocument doc = new XmlDocument();
			doc.InnerXml = sb.ToString();
			return doc;
		}

        /// <summary>
        /// Builds project using XML schema and saves it the the file
        /// </summary>
		public void BuildAndSaveProject(string filename, IProcessNotifier notifier, SerializationFlags flags)
		{
			XmlDocument xmlResult = BuildProject(notifier, flags);
			// An existing file is overwritten, not appended to, and the text is written as UTF-8.
			using (var writer = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
			{
				xmlResult.Save(writer);
			}
		}

		/// <summary>
		/// Loads project from XmlDocument
		/// </summary>
		public void LoadProject(XmlDocument doc, IProcessNotifier notifier)
		{
            // Controls are detached and values reset first, so nothing from a previous project
            // survives a partial load.
            RootField.DetachAllControls();
			RootField.Reset();
			if (doc.DocumentElement.Name != RootField.Name)
			{
				// On a root name mismatch the notifier decides whether to go on; with no notifier,
				// loading continues without asking.
				if (notifier != null && !notifier.OnMandatoryFieldWasNotFound(RootField))
					throw new OperationAbortedException();
			}
			try
			{
				RootField.LoadFromXml(doc.DocumentElement, notifier);
			}
			catch (OperationAbortedException)
			{
				// An aborted load resets the tree again, so partially loaded values are not left
				// behind.
				RootField.Reset();
				throw;
			}
		}

		/// <summary>
		/// Reads lines of the form name=value and assigns each value to the simple field at that
		/// path, converting the text according to the field's type. Any bad name or value stops the
		/// load with an InternalOverridesException, and lines already applied keep their new
		/// values.
		/// </summary>
		public void LoadOverridesFromFile(string filepath)
		{
			
			string fileText;
			string[] parameters;
			using (var stream = new StreamReader(filepath))
				fileText = stream.ReadToEnd();

			if (fileText == null)
				throw new InternalOverridesException("OverridsFileNotFound", new[] { filepath }); 

			// CR and LF are both turned into newlines and doubled ones collapsed, but only one
			// pair per run, so an empty line can still appear; such lines are skipped.
			fileText = fileText.Replace('\r', '\n');
			fileText = fileText.Replace("\n\n", "\n");
			parameters = fileText.Split('\n');

			foreach (string parameter in parameters)
			{
				if (parameter.Trim().Length == 0)
					continue;
				// Spaces and commas are trimmed from both ends of the name and of the value, so a
				// line such as "Path = 5," yields "Path" and "5".
				string strName = StringParser.GetStringWithoutEnd(parameter, '=').Trim(' ', ',');
				string strValue = StringParser.GetLastSubstring(parameter, '=').Trim(' ', ',');

				Field field = GetSimpleField(strName);
				if (field == null)
					throw new InternalOverridesException("ParameterNotFound", new[] { strName });

				// A field of any type not tested in this chain is left unchanged, and no error is
				// raised.
				if (field is BooleanField)
				{
					// Only "true" or "false" in any letter case is accepted; "1" or "yes" is
					// rejected.
					if (strValue.ToLower() != "true" && strValue.ToLower() != "false")
						throw new InternalOverridesException("ValueIsIncorrect", new[] {strValue, strName});

					BooleanField boolField = (BooleanField) field;
					boolField.Value = Convert.ToBoolean(strValue);
				}
				else if (field is EnumField)
				{
					EnumField enumField = (EnumField)field;
					Dictionary<int, EnumValue> enumMap = enumField.IndexToObjectMap;
					int ival;

					try
					{
						// Text that converts to an integer selects by constant; for example "2"
						// picks constant 2. Failure falls back to -1, so both non-numeric text and
						// a literal "-1" go to the name search below.
						ival = Convert.ToInt32(strValue);
					}
					catch (Exception) //if can't convert to number it means that value not number but string
					{
						ival = -1;
					}

					if (ival != -1)
					{
						if (!enumMap.ContainsKey(ival))
							throw new InternalOverridesException("ValueIsIncorrect", new[] { strValue, strName });
						enumField.Value = enumMap[ival];
					}
					else
					{
						bool found = false;
						foreach (EnumValue enumValue in enumMap.Values)
						{
							// Names match without regard to case, so "fast" selects a value named
							// Fast. The first match in map order wins.
							if (enumValue.String.ToLower() == strValue.ToLower())
							{
								enumField.Value = enumValue;
								found = true;
								break;
							}
						}
						if (!found)
							throw new InternalOverridesException("ValueIsIncorrect", new[] { strValue, strName });
					}
				}
				else if (field is StringField)
				{
					StringField stringField = (StringField)field;
					try
					{
						stringField.Value = strValue;
					}
					catch (ArgumentException)
					{
						// Values that the field's setter rejects with ArgumentException are
						// reported as incorrect for this parameter.
						throw new InternalOverridesException("ValueIsIncorrect", new[] { strValue, strName });
					}
				}
				else if (field is UInt32Field)
				{
					UInt32Field uintField = (UInt32Field)field;
					try
					{
                        uintField.Value = Convert.ToUInt32(strValue);
					}
					catch (ArgumentException)
					{
						throw new InternalOverridesException("ValueIsIncorrect", new[] { strValue, strName });
					}
				}
				else if (field is UInt64Field)
				{
					UInt64Field ulongField = (UInt64Field)field;
					try
					{
                        ulongField.Value = Convert.ToUInt64(strValue);
					}
					catch (ArgumentException)
					{
						throw new InternalOverridesException("ValueIsIncorrect", new[] { strValue, strName });
					}
				}
			}
		}

		#endregion

		public override string ToString()
		{
			return ToString(0);
		}

		public string ToString(int indent)
		{
			return RootType + "\n" + RootField;
		}

		#region Overrides schema

		/// <summary>
		/// Maps an element's unique name to the flags given to it in the schema overrides file. A
		/// name listed in more than one flag section gets the combined flags.
		/// </summary>
		private Dictionary<string, ElementFlags> m_Flags = new Dictionary<string, ElementFlags>();
		public void LoadSchemaOverrides(string fileName)
		{
			m_Flags.Clear();

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fileName);

			foreach (XmlNode flagNode in doc.DocumentElement.ChildNodes)
			{
				ElementFlags flags;
				try
				{
					// The element name must exactly match an ElementFlags member name. Sections
					// with any other name are skipped by the catch below.
					var o = Enum.Parse(typeof(ElementFlags), flagNode.Name);
					if( o == null )
						continue;
					flags = (ElementFlags)o;
				}
				catch
				{
					continue;
				}

				foreach (XmlNode node in flagNode.ChildNodes)
				{
					var txt = node.InnerText;
					if (m_Flags.ContainsKey(txt))
					{
						// A name that appears under two flag sections, such as one marked with
						// flag A and with flag B, ends up with A | B.
						m_Flags[txt] |= flags;
					}
					else
						m_Flags.Add(txt, flags);
				}
			}
		}
		#endregion

		#region Groups schema

		/// <summary>
		/// Group XML nodes keyed by the text of their Name child. A repeated group name makes Add
		/// throw while the groups file loads.
		/// </summary>
		private Dictionary<string, XmlNode> m_Groups = new Dictionary<string, XmlNode>();

		public ElementFolder GetFolder(string name)
		{
			if (m_Groups.ContainsKey(name))
				return BuildFolder(m_Groups[name], this);
			return null;
		}

		public ElementFolder GetFolder(string name, ComplexField field)
		{
			if (m_Groups.ContainsKey(name))
				return BuildFolder(m_Groups[name], field);
			return null;
		}

		private ComplexField RootField
		{
			get { return m_Schema.RootField; }
		}
		private ComplexType RootType
		{
			get { return m_Schema.RootType; }
		}

		private Schema m_Schema;
        private bool m_DirtyFlag;
        private bool m_DirtyFlagEnabled = true;

		/// <summary>
		/// Load groups.xml file
		/// </summary>
		private void LoadGroupsFile(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fileName);

			// Only direct Group and Enum children of the document element are read. A Group
			// without a Name child is ignored.
			XmlNodeList groupNodes = doc.DocumentElement.SelectNodes("Group");

			foreach (XmlNode groupNode in groupNodes)
			{
				XmlNode groupName = groupNode.SelectSingleNode("Name");
				if (groupName != null)
                    m_Groups.Add(groupName.InnerText, groupNode);
			}

			XmlNodeList enumNodes = doc.DocumentElement.SelectNodes("Enum");

			foreach (XmlNode enumNode in enumNodes)
				LoadEnum(enumNode);
		}
		void m_RootField_FieldValueChanged(Field sender)
		{
			DirtyFlag = true;
		}

        
        /// <summary>
        /// Applies captions from a groups-file Enum node to enum values. Only names already in the
        /// enum receive captions, and unknown names are ignored.
        /// </summary>
        private void LoadEnum(XmlNode node)
		{
			XmlNode schemaPath = node.SelectSingleNode("SchemaPath");
			string path = schemaPath.InnerText;

			// A leading "_" walks the schema types instead of looking up a field. For
			// "_Settings\Mode", the parts are Settings and Mode: the root name and unknown parts
			// are skipped, each known part moves to its field's type, and the walk stops at the
			// first enum type found. Reaching a non-complex type while parts remain throws an
			// exception.
			if (path.StartsWith("_"))
			{
				path = path.Substring(1);
				SchemaType type = RootType;
				string[] parts = path.Split('\\');
				foreach (string part in parts)
				{
					if (part == RootField.Name)
						continue;
					if (type is ComplexType)
					{
						if (!((ComplexType) type).Fields.ContainsKey(part))
							continue;
						type = ((ComplexType) type).Fields[part].Type;
						if (type is EnumType)
						{
							EnumType enumType = (EnumType)type;
							foreach (XmlNode nextNode in node.SelectNodes("Value"))
							{
								string name = nextNode.SelectSingleNode("Name").InnerText;
								if (enumType.StringToObjectMap.ContainsKey(name))
								{
								    EnumValue enumValue = enumType.StringToObjectMap[name];
                                    enumValue.Caption = Localizer.LoadText(nextNode);
								}
							}
							break;
						}
					}
					else
						throw new ArgumentException("Unable to load enum information from groups.xml");
				}
			}
			else
			{
				// Otherwise the path is resolved as a field in Get mode, so at least a path with
				// the wrong root returns null and the entry is skipped.
				EnumField enumField = GetEnumField(path);
				if (enumField != null)
				{
					foreach (XmlNode nextNode in node.SelectNodes("Value"))
					{
						string name = nextNode.SelectSingleNode("Name").InnerText;
						if (enumField.StringToObjectMap.ContainsKey(name))
						{
							EnumValue enumValue = enumField.StringToObjectMap[name];
                            enumValue.Caption = Localizer.LoadText(nextNode);
						}
					}
				}
			}
		}

		private ElementFolder BuildFolder(XmlNode folder, IFieldSelector selector)
		{
			// The wrapper is built first, and then override flags are applied to its whole tree.
			var ef = new ElementFolderWrapper(folder, selector, this);
			OverrideFolder(ef);
			return ef;
		}

		private void OverrideFolder(ElementFolder ef)
		{
			// Child folders are handled first, then this folder's elements. Matching flags replace
			// an element's flags, and elements with a null unique name are left as they are.
			foreach (var childFolder in ef.Folders)
				OverrideFolder(childFolder);
			foreach (var element in ef.Elements)
			{
				if (element.UniqueName != null && m_Flags.ContainsKey(element.UniqueName))
					element.Flags = m_Flags[element.UniqueName];
			}
		}
		#endregion
	}
}
