using System.Windows.Forms;
using Interfaces.ProtectionSchema;
using ProtectionStudio.Services.FilesProtectionServices;
using Xunit;
using F = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;

namespace ProtectionStudio.Tests.StudioPages
{
	/// <summary>
	/// Opens ActivationPagePropertiesDialog modally on a fresh project's AutoActivation field and
	/// edits its text boxes from the Shown handler. It checks that OK writes the trimmed entries
	/// into the field and stores a blank entry as null.
	/// </summary>
	public class ActivationPagePropertiesDialogTests
	{
		[Fact]
		public void OkReturnsTheEditedPagesAndBlankAsNull()
		{
			F.Workspace();
			ComplexField field = F.NewProject().GetComplexField("Settings/Binding/Hardware/AutoActivation");
			field.GetStringField("DeactivationPage").Value = "old";
			ActivationPagePropertiesDialog dlg = new ActivationPagePropertiesDialog();
			dlg.ManualField = field;
			dlg.Shown += delegate
			{
				Assert.Equal("old", F.Get<TextBox>(dlg, "eDeactivation").Text);
				// Surrounding spaces are trimmed on OK, and a lone space becomes a null field
				// rather than an empty string.
				F.Get<TextBox>(dlg, "eActivation").Text = " http://localhost/activate ";
				F.Get<TextBox>(dlg, "eDeactivation").Text = " ";
				F.Get<Button>(dlg, "btnOK").PerformClick();
			};
			Assert.Equal(DialogResult.OK, dlg.ShowDialog());
			Assert.Equal("http://localhost/activate", field.GetStringField("ActivationPage").Value);
			Assert.True(field.GetStringField("DeactivationPage").IsNull);
		}
	}
}
