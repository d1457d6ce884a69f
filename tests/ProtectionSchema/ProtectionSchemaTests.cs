/*
 * Exercises the schema library on small XML inputs. A Project is built from a schema, an internal
 * overrides file and a groups file, then loaded with a project document, changed, saved and
 * reloaded. Other tests cover field constraints and enum numbering, a line-based overrides file,
 * localized captions, ProtectionSchema merging user override schemas and applying simple and
 * sectioned overrides, and the static LegacyBuilderConfig and LegacySchema. Each instance gets a
 * fresh temp folder, which Dispose deletes recursively. The constructor sets the static localizer
 * language to 1033, which one test changes before building its project.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Interfaces.ProtectionSchema;
using Xunit;

namespace ProtectionStudio.Tests.ProtectionSchema
{
    /// <summary>
    /// The schema library's jobs through its own classes, on small schema, project, groups and
    /// config files written by each test into its own folder.
    /// </summary>
    public class ProtectionSchemaTests : IDisposable
    {
        /// <summary>
        /// Defines TSettings with a nested type TNet: Host is an optional string, and Port is a
        /// UInt32 with default 80 and range 1 to 1000. It also has an enum EMode (Fast 1, Safe 2),
        /// Mode defaulting to Fast, Enabled defaulting to true, and a string array Item with
        /// maximum length 3. The root field Settings makes every path start with Settings/.
        /// </summary>
        const string SchemaXml =
            "<Schema><Type Name=\"TSettings\">" +
            "<Enum Name=\"EMode\"><Value Name=\"Fast\" Constant=\"1\"/><Value Name=\"Safe\" Constant=\"2\"/></Enum>" +
            "<Type Name=\"TNet\"><Field Name=\"Host\" Type=\"String\" Mandatory=\"false\"/>" +
            "<Field Name=\"Port\" Type=\"UInt32\"><Default>80</Default><Minimum>1</Minimum><Maximum>1000</Maximum></Field></Type>" +
            "<Field Name=\"Net\" Type=\"TNet\"/>" +
            "<Field Name=\"Mode\" Type=\"EMode\"><Default>Fast</Default></Field>" +
            "<Field Name=\"Enabled\" Type=\"Boolean\"><Default>true</Default></Field>" +
            "<Array Name=\"Item\" Type=\"String\"><MaximumLength>3</MaximumLength></Array>" +
            "</Type><Field Name=\"Settings\" Type=\"TSettings\"/></Schema>";

        /// <summary>
        /// Lowers Port's maximum to 500 and changes nothing else. TrySetValue(600) failing with
        /// MaximumValue, although 600 is below the schema's 1000, shows that this file applies.
        /// </summary>
        const string OverridesXml =
            "<Schema><Type Name=\"TSettings\"><Type Name=\"TNet\">" +
            "<Field Name=\"Port\" Type=\"UInt32\"><Maximum>500</Maximum></Field></Type></Type>" +
            "<Field Name=\"Settings\" Type=\"TSettings\"/></Schema>";

        /// <summary>
        /// Folder Main has captions for 1033 and 1031, plus one element bound to Settings/Net/Port.
        /// The Enum block gives EMode's Safe the 1033 caption Careful and no 1031 caption.
        /// </summary>
        const string GroupsXml =
            "<Groups><Group><Name>Main</Name><Caption><l1033>Main</l1033><l1031>Haupt</l1031></Caption>" +
            "<Element><Name>Port</Name><Caption><l1033>Port</l1033></Caption><SchemaPath>Settings/Net/Port</SchemaPath></Element></Group>" +
            "<Enum><SchemaPath>Settings/Mode</SchemaPath><Value><Name>Safe</Name><l1033>Careful</l1033></Value></Enum></Groups>";

        /// <summary>
        /// A new GUID in N format (32 hex digits) gives each test instance its own folder, so
        /// instances never share or overwrite each other's files.
        /// </summary>
        readonly string m_Dir = Path.Combine(Path.GetTempPath(), "schema-" + Guid.NewGuid().ToString("N"));

        public ProtectionSchemaTests()
        {
            Directory.CreateDirectory(m_Dir);
            DefaultLocalizerImpl.CurrentLanguage = new CultureInfo(1033);
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        /// <summary>
        /// Creates any subfolders named in name, for example cfg for cfg/plain.xml. It overwrites
        /// an existing file and returns the full path.
        /// </summary>
        string Write(string name, string text)
        {
            string path = Path.Combine(m_Dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        Project NewProject()
        {
            // Rewrites the same three files on each call, so the reloaded project in the first
            // test is built from the same inputs as the original.
            return new Project(Write("schema.xml", SchemaXml), Write("internal_templates.xml", OverridesXml), Write("groups.xml", GroupsXml));
        }

        static XmlDocument Doc(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        [Fact]
        public void ProjectLoadsFieldsAndSavesThemBack()
        {
            Project project = NewProject();
            // The document has no Enabled element, so Enabled reads its schema default of true.
            // Item gets two entries, within the maximum length of 3.
            project.LoadProject(Doc("<Settings><Net><Host>h</Host><Port>42</Port></Net><Mode>Safe</Mode><Item>a</Item><Item>b</Item></Settings>"), null);

            Assert.Equal(42u, project.ReadUInt32Field("Settings/Net/Port").Value);
            Assert.Equal("h", project.ReadStringField("Settings/Net/Host").Value);
            Assert.Equal("Safe", project.ReadEnumField("Settings/Mode").Value.String);
            Assert.True(project.ReadBooleanField("Settings/Enabled").Value);
            Assert.Equal(2, project.ReadArrayField("Settings/Item").Count);
            // Clearing the flag after loading isolates the Port assignment as the change that sets
            // it again.
            project.DirtyFlag = false;
            project.ReadUInt32Field("Settings/Net/Port").Value = 43;
            Assert.True(project.DirtyFlag);
            string path = Path.Combine(m_Dir, "project.xml");
            project.BuildAndSaveProject(path, null, SerializationFlags.None);

            Project reloaded = NewProject();
            XmlDocument saved = new XmlDocument();
            saved.Load(path);
            // Loads the saved file into a second project, so the asserts below read what
            // BuildAndSaveProject wrote rather than the first project's memory.
            reloaded.LoadProject(saved, null);
            Assert.Equal(43u, reloaded.ReadUInt32Field("Settings/Net/Port").Value);
            Assert.Equal("b", ((StringField)reloaded.ReadArrayField("Settings/Item")[1]).Value);
            // GetStringField returns null for an unknown path, whereas Read*Field throws
            // ArgumentException for one, as the next test shows.
            Assert.Null(reloaded.GetStringField("Settings/Nothing"));
        }

        [Fact]
        public void FieldConstraintsComeFromTheSchemaAndItsOverrides()
        {
            Project project = NewProject();
            UInt32Field port = project.ReadUInt32Field("Settings/Net/Port");

            // No project document has been loaded, so Port holds its schema default of 80.
            Assert.Equal(80u, port.Value);
            // 600 exceeds the overridden maximum of 500, and 0 is below the minimum of 1.
            // TrySetValue reports the failed constraint instead of throwing, whereas the Value
            // setter throws ArgumentException. In both cases Port keeps 80.
            Assert.Equal(FailedConstraint.MaximumValue, port.TrySetValue(600));
            Assert.Equal(FailedConstraint.MinimumValue, port.TrySetValue(0));
            Assert.Throws<ArgumentException>(() => port.Value = 600);
            Assert.Equal(80u, port.Value);
            Assert.Throws<ArgumentException>(() => project.ReadUInt32Field("Settings/Net/Nothing"));

            // a value without a constant follows the one before it
            Project implicitSafe = new Project(Write("implicit.xml", SchemaXml.Replace("Safe\" Constant=\"2\"", "Safe\"")), Write("internal_templates.xml", OverridesXml), Write("groups.xml", GroupsXml));
            // Fast is 1, so Safe without a constant becomes 2 and is found under key 2 of
            // IndexToObjectMap.
            Assert.Equal("Safe", implicitSafe.ReadEnumField("Settings/Mode").IndexToObjectMap[2].String);
        }

        [Fact]
        public void OverridesFileSetsFieldsByPath()
        {
            Project project = NewProject();
            // Each line holds path=value. The enum text safe, written in lower case, matches Safe
            // with constant 2, and false sets the boolean.
            project.LoadOverridesFromFile(Write("overrides.txt", "Settings/Net/Port=7\nSettings/Mode=safe\nSettings/Enabled=false"));

            Assert.Equal(7u, project.ReadUInt32Field("Settings/Net/Port").Value);
            Assert.Equal(2, project.ReadEnumField("Settings/Mode").Value.Constant);
            Assert.False(project.ReadBooleanField("Settings/Enabled").Value);
            // A trailing newline leaves an empty final line, which must be accepted while the line
            // before it still applies (Port becomes 9).
            project.LoadOverridesFromFile(Write("ending.txt", "Settings/Net/Port=9\n"));
            Assert.Equal(9u, project.ReadUInt32Field("Settings/Net/Port").Value);
            // An unknown path and an enum name that is not in EMode both raise
            // InternalOverridesException.
            Assert.Throws<InternalOverridesException>(() => project.LoadOverridesFromFile(Write("bad.txt", "Settings/Nothing=1")));
            Assert.Throws<InternalOverridesException>(() => project.LoadOverridesFromFile(Write("bad2.txt", "Settings/Mode=Slow")));
        }

        [Fact]
        public void LocalizerGivesFolderAndEnumCaptionsInTheCurrentLanguage()
        {
            // This is set before the project is built. Main then reads Haupt, while the Port
            // element and Safe have only 1033 texts, and the test expects those texts.
            DefaultLocalizerImpl.CurrentLanguage = new CultureInfo(1031);
            Project project = NewProject();
            ElementFolder folder = project.GetFolder("Main");

            Assert.Equal("Haupt", folder.Caption);
            Assert.Equal("Port", folder.Elements[0].Caption);
            // Same means the folder element holds the very field instance the project returns for
            // that path, so a change made through either is seen by both.
            Assert.Same(project.ReadUInt32Field("Settings/Net/Port"), folder.Elements[0].Field);
            Assert.Equal("Careful", project.ReadEnumField("Settings/Mode").StringToObjectMap["Safe"].Caption);
            Assert.Null(project.GetFolder("Other"));
        }

        [Fact]
        public void ProtectionSchemaMergesUserOverridesAndAppliesInternalOverrides()
        {
            string cfg = Path.Combine(m_Dir, "cfg");
            Write("cfg/common.xml", "<Parameters/>");
            Write("cfg/plain.xml",
                "<Parameters><Parameter><Name>Level</Name><Type>Int</Type><Default>1</Default><Values>" +
                "<Value><Name>1</Name><Schema/></Value>" +
                "<Value><Name></Name><Schema><Type Name=\"TSettings\"><Type Name=\"TNet\"><Field Name=\"Port\" Type=\"UInt32\"><Default>@@</Default></Field></Type></Type></Schema></Value>" +
                "</Values></Parameter></Parameters>");
            List<OverrideSchema> schemas = new List<OverrideSchema>();
            // The first schema keeps only its public members.
            schemas.Add(new OverrideSchema("base", Doc(SchemaXml.Replace(" Name=", " Public=\"true\" Name="))));
            // The last argument, plain, matches cfg/plain.xml written above. The folder path is
            // passed with backslash separators.
            schemas.Add(new UserOverridesSchema("'Level' '300'", cfg.Replace('/', '\\'), "plain"));
            var simple = new Interfaces.ProtectionSchema.ProtectionSchema.SimpleOverrideCollection();
            simple.Add("Settings/Net/Host", "example");

            // The last argument is sectioned text: a [path] line sets the prefix for the key =
            // value lines under it, and a line starting with ; is skipped. Port gets 9 and Mode
            // gets Safe.
            var schema = new Interfaces.ProtectionSchema.ProtectionSchema(null, simple, schemas, false, "[Settings/Net]\nPort = 9\n; note\n[Settings]\nMode=Safe");

            XmlNode net = schema.XmlSchema.SelectSingleNode("Schema/Type/Type[@Name='TNet']");
            Assert.Equal("300", net.SelectSingleNode("Field[@Name='Port']/Default").InnerText);
            Assert.Equal("example", net.SelectSingleNode("Field[@Name='Host']/Default").InnerText);

            var user = new Interfaces.ProtectionSchema.ProtectionSchema.SimpleOverrideCollection();
            user.Add("Settings/Net/Host", "h2");
            user.Add("Settings/Extra/Key", "x");
            // The user config sets Port to 1, yet the result holds 9, so the sectioned overrides
            // win. Host takes h2 from the user overrides, Extra/Key is created although the schema
            // lacks it, and ServerSettings is removed.
            XmlDocument config = schema.ValidateAndOverrideUserConfig(Doc("<Settings><Net><Port>1</Port></Net><ServerSettings/></Settings>"), user, false);
            Assert.Equal("9", config.SelectSingleNode("Settings/Net/Port").InnerText);
            Assert.Equal("h2", config.SelectSingleNode("Settings/Net/Host").InnerText);
            Assert.Equal("Safe", config.SelectSingleNode("Settings/Mode").InnerText);
            Assert.Equal("x", config.SelectSingleNode("Settings/Extra/Key").InnerText);
            Assert.Null(config.SelectSingleNode("Settings/ServerSettings"));
        }

        /// <summary>
        /// TBase is non-strict and holds two string-array profile lists. TNet gives Port a maximum
        /// of 1000 and Host a default of local.
        /// </summary>
        const string LegacyConfigSchema =
            "<Schema><Type Name=\"TSettings\">" +
            "<Type Name=\"TBase\" Strict=\"false\"><Type Name=\"TProfiles\"><Array Name=\"profile\" Type=\"String\"/></Type>" +
            "<Field Name=\"Profiles\" Type=\"TProfiles\"><Default/></Field><Field Name=\"OverrideProfiles\" Type=\"TProfiles\"><Default/></Field></Type>" +
            "<Type Name=\"TNet\"><Field Name=\"Port\" Type=\"UInt32\"><Maximum>1000</Maximum></Field><Field Name=\"Host\" Type=\"String\"><Default>local</Default></Field></Type>" +
            "<Field Name=\"Base\" Type=\"TBase\"><Default/></Field><Field Name=\"Net\" Type=\"TNet\"/>" +
            "</Type><Field Name=\"Settings\" Type=\"TSettings\"/></Schema>";

        [Fact]
        public void LegacyBuilderConfigMergesProfilesAndGetsValues()
        {
            // Defaults gives Port 1, and fast.xml gives Port 2 and Host p. The project lists
            // fast.xml and sets Port 3. The result, Port 3 and Host p, shows the project beating
            // the profile, and the profile beating the Host default.
            Write("Profiles/Defaults.xml", "<Settings><Net><Port>1</Port></Net></Settings>");
            Write("Profiles/fast.xml", "<Settings><Net><Port>2</Port><Host>p</Host></Net></Settings>");
            Write("Profiles/Overrides.xml", "<Settings/>");
            Write("ProfileSchema.xml", "<Schema><Type Name=\"TSettings\" Strict=\"false\"><Type Name=\"TBase\" Strict=\"false\"><Type Name=\"TProfiles\"><Array Name=\"profile\" Type=\"String\"/></Type>" +
                "<Field Name=\"Profiles\" Type=\"TProfiles\"><Default/></Field><Field Name=\"OverrideProfiles\" Type=\"TProfiles\"><Default/></Field></Type><Field Name=\"Base\" Type=\"TBase\"><Default/></Field></Type><Field Name=\"Settings\" Type=\"TSettings\"/></Schema>");
            Write("ConfigSchema.xml", LegacyConfigSchema);
            string config = Write("project.xml", "<Settings><Base><Profiles><profile>fast.xml</profile></Profiles></Base><Net><Port>3</Port></Net></Settings>");

            // The folder is passed with a trailing backslash. LegacyBuilderConfig is static, so
            // Uninitialize runs in finally, and afterwards Valid() reports false.
            LegacyBuilderConfig.Initialize(m_Dir + "\\", config);
            try
            {
                // Paths are dotted and leave out the Settings root.
                Assert.Equal(3u, LegacyBuilderConfig.Get("Net.Port"));
                Assert.Equal("p", LegacyBuilderConfig.Get("Net.Host"));
                Assert.Equal(1, LegacyBuilderConfig.Length("Base.Profiles.profile"));
                Assert.False(LegacyBuilderConfig.Valid("Net.Nothing"));
            }
            finally
            {
                LegacyBuilderConfig.Uninitialize();
            }
            Assert.False(LegacyBuilderConfig.Valid());
        }

        [Fact]
        public void LegacySchemaMergesSavesAndValidatesConfigs()
        {
            LegacySchema schema = new LegacySchema(Doc(LegacyConfigSchema), false);
            // The merge lowers Port's maximum from 1000 to 10. The schema is then saved and read
            // back, so the checks below test the saved file.
            schema.Merge(new LegacySchema(Doc("<Schema><Type Name=\"TSettings\"><Type Name=\"TNet\"><Field Name=\"Port\" Type=\"UInt32\"><Maximum>10</Maximum></Field></Type></Type><Field Name=\"Settings\" Type=\"TSettings\"/></Schema>"), false));
            string path = Path.Combine(m_Dir, "merged.xml");
            schema.Save(path);

            LegacySchema saved = new LegacySchema(Doc(File.ReadAllText(path)), false);
            LegacyBuilderConfig config = saved.LoadConfig(Doc("<Settings><Net><Port>9</Port></Net></Settings>"));
            Assert.NotNull(config);
            // 11 is above the merged maximum of 10. Odd is not declared in TNet, which is not
            // marked non-strict, so both configs are rejected.
            Assert.Throws<LegacySchema.InvalidConfigFormatException>(() => saved.LoadConfig(Doc("<Settings><Net><Port>11</Port></Net></Settings>")));
            Assert.Throws<LegacySchema.InvalidConfigFormatException>(() => saved.LoadConfig(Doc("<Settings><Net><Port>1</Port><Odd/></Net></Settings>")));
        }
    }
}
