using System;
using System.Windows.Forms;
using ProtectionStudio.Services.SerialNumberManagementServices;
using TeltaTix.SharedData;
using Xunit;
using F = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;

namespace ProtectionStudio.Tests.StudioPages
{
	/// <summary>
	/// Drives GenerationTemplatesEditorServicePage and the modal windows it opens. A modal dialog
	/// or message box blocks the click that opens it, so OnNextForm schedules the actions on a
	/// timer before the click, and the ticks, pumped by the modal loop, find the newly shown form.
	/// Open builds the page over a workspace with the template-service role and the given
	/// templates, which the page changes in place.
	/// </summary>
	public class GenerationTemplatesEditorServicePageTests
	{
		/// <summary>
		/// Runs user on the next form of type T that opens, while the caller's modal loop runs.
		/// </summary>
		internal static void OnNextForm<T>(Action<T> user) where T : Form
		{
			// A Windows Forms timer ticks on the UI thread, so it keeps firing every 50 ms inside
			// the modal loop that the following click starts. It stops at the first match, so user
			// runs once.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					// With T as Form, any visible modal form matches, which is how
					// AnswerMessageBox finds the message box.
					if (form is T && form.Visible && form.Modal)
					{
						timer.Stop();
						user((T)form);
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Presses the button with the given caption in the next message box.
		/// </summary>
		internal static void AnswerMessageBox(string caption)
		{
			OnNextForm<Form>(delegate(Form box)
			{
				// Captions are compared without the ampersand that marks an access key.
				foreach (Control c in box.Controls)
					if (c is Button && c.Text.Replace("&", "") == caption)
						((Button)c).PerformClick();
			});
		}

		internal static GenerationTemplatesEditorServicePage Open(LicensingModelsCollection models)
		{
			IWorkspaceDescriptor wd = F.Workspace((int)DefaultRolesId.TemplatesGenerationService);
			wd.ParseModelInfo(models);
			wd.ParseRestrictionsInfo(new LicensingRestrictions());
			GenerationTemplatesEditorServicePage page = new GenerationTemplatesEditorServicePage();
			page.Initialize(wd, false);
			return page;
		}

		[Fact]
		public void ListsAddsEditsAndRemovesTemplates()
		{
			LicensingModelsCollection models = new LicensingModelsCollection();
			LicensingModel silver = new LicensingModel();
			silver.Name = "Silver";
			models.Add(silver);
			GenerationTemplatesEditorServicePage page = Open(models);
			Form host = new Form();
			host.Controls.Add(page);
			host.Show();
			ListView list = F.Get<ListView>(page, "lvModelsList");
			Assert.Equal(1, list.Items.Count);
			Assert.StartsWith("Silver", list.Items[0].Text);

			OnNextForm<GenerationTemplateDialog>(delegate(GenerationTemplateDialog d)
			{
				F.Get<TextBox>(d, "editName").Text = "Gold";
				d.ValidateChildren();
				F.Get<Button>(d, "btnOk").PerformClick();
			});
			F.Get<Button>(page, "btnNew").PerformClick();
			// The new template is appended to the collection passed to Open, and Apply becomes
			// enabled for the pending change.
			Assert.Equal(2, models.Count);
			Assert.Equal("Gold", models[1].Name);
			Assert.True(F.Get<Button>(page, "btnApply").Enabled);

			list.Items[1].Selected = true;
			OnNextForm<GenerationTemplateDialog>(delegate(GenerationTemplateDialog d)
			{
				F.Get<TextBox>(d, "editName").Text = "Platinum";
				d.ValidateChildren();
				F.Get<Button>(d, "btnOk").PerformClick();
			});
			F.Get<Button>(page, "btnEdit").PerformClick();
			Assert.Equal("Platinum", models[1].Name);
			Assert.StartsWith("Platinum", list.Items[1].Text);

			// Delete asks for confirmation, so the Yes answer is scheduled before the click.
			AnswerMessageBox("Yes");
			F.Get<Button>(page, "btnDelete").PerformClick();
			Assert.Equal(1, models.Count);
			Assert.Equal(1, list.Items.Count);
			host.Close();
		}
	}
}
