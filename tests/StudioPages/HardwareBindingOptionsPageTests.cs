using System.IO;
using System.Windows.Forms;
using CommonLibrary.Gui.Controls;
using Interfaces.ProtectionSchema;
using ProtectionStudio.Services.FilesProtectionServices;
using Xunit;
using F = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;

namespace ProtectionStudio.Tests.StudioPages
{
	/// <summary>
	/// Loads HardwareBindingOptionsPage for a fresh test-schema project under the developer role.
	/// It checks that a checkbox change reaches the project and survives a save and reload. It also
	/// checks that enabling the page with no trial limit is reported as an error until a run limit
	/// is set.
	/// </summary>
	public class HardwareBindingOptionsPageTests
	{
		private static HardwareBindingOptionsPage Load(Project project)
		{
			HardwareBindingOptionsPage page = new HardwareBindingOptionsPage();
			page.Initialize(F.Workspace((int)RoleId.Developer), false);
			page.LoadProject(new F.ProjectDescriptor(project));
			return page;
		}

		[Fact]
		public void ShowsTheBindingSettingsAndSavesAChangeWithTheProject()
		{
			Project project = F.NewProject();
			HardwareBindingOptionsPage page = Load(project);
			ListViewGrid objects = F.Get<ListViewGrid>(page, "lvObjectParams");
			Assert.Equal("30", objects.Items[2].SubItems[1].Text);
			Assert.True(page.ServiceVisible);

			// Only the checkbox is ticked; no apply step runs before the project is saved.
			F.Get<CheckBox>(page, "ckbDemoMode").Checked = true;
			string file = Path.GetTempFileName();
			project.BuildAndSaveProject(file, null, SerializationFlags.None);

			Project reloaded = F.NewProject();
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.Load(file);
			// A second fresh project reads the value from the saved XML, so the assertion shows it
			// came from the file.
			reloaded.LoadProject(doc, null);
			Assert.True(reloaded.GetBooleanField("Settings/Binding/Hardware/DemoMode").Value);
			File.Delete(file);
		}

		[Fact]
		public void ATrialWithoutAnyLimitIsReported()
		{
			Project project = F.NewProject();
			HardwareBindingOptionsPage page = Load(project);
			F.Get<CheckBox>(page, "ckbEnabled").Checked = true;

			ErrorInformation[] errors = page.CheckForErrors(ServiceType.ProtectFiles);
			Assert.Contains(errors, e => e.Severity == Severity.Error && e.Page == PageType.HardwareBindingOptions);
			// A run limit of 5 alone is enough to clear the error.
			project.GetUInt64Field("Settings/Binding/Hardware/TrialPeriod/Key/NumberOfRunsLimit").Value = 5;
			Assert.Empty(page.CheckForErrors(ServiceType.ProtectFiles));
		}
	}
}
