using System.Windows.Forms;
using ProtectionStudio.Controls;
using ProtectionStudio.Services;
using ProtectionStudio2.Controls;
using Xunit;
using F = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;

namespace ProtectionStudio.Tests.StudioPages
{
	/// <summary>
	/// Fills a TreeListPropertyView from the project's HardwareBindingOptions folder through
	/// CElementFolderVisualizer. It then edits the activation server row in place and checks that
	/// both the row's value column and the project's string field take the new value.
	/// </summary>
	public class TreeListPropertyViewTests
	{
		[Fact]
		public void ShowsAFoldersFieldsAndEditsOne()
		{
			Interfaces.ProtectionSchema.Project project = F.NewProject();
			Interfaces.ProtectionSchema.StringField field = project.GetStringField("Settings/Binding/Hardware/AutoActivation/ActivationServer");
			Form form = new Form();
			TreeListPropertyView view = new TreeListPropertyView();
			view.Columns.Add("Name", 150);
			view.Columns.Add("Value", 150);
			view.View = View.Details;
			view.Dock = DockStyle.Fill;
			form.Controls.Add(view);
			form.Show();

			view.BeginItemsChange();
			project.GetFolder("HardwareBindingOptions").VisualizeFolder(new CElementFolderVisualizer(view), new System.ComponentModel.Container());
			view.EndItemsChange();

			// The folder yields three items: a folder row first, then the activation server edit
			// row.
			Assert.Equal(3, view.Items.Count);
			Assert.IsType<TreePropertyItemFolder>(view.Items[0]);
			TreePropertyItemEdit server = (TreePropertyItemEdit)view.Items[1];
			Assert.Equal("Activation server", server.Caption);
			Assert.Equal("localhost", server.PropertyValue);

			view.SelectItem(server);
			server.PropertyControlEdit.Text = "127.0.0.1";
			// Hiding the editor commits its text to the row's value column and to the bound
			// project field.
			view.HidePropertiesIfNecessary();
			Assert.Equal("127.0.0.1", server.SubItems[1].Text);
			Assert.Equal("127.0.0.1", field.Value);
			form.Close();
		}
	}
}
