/*
 * Checks the pages' server jobs end to end. Each test changes something through a service or page,
 * then reads the workspace back with a new GetWorkspaceInfoJob run on the fixture's server to see
 * what was stored.
 */
using System.Linq;
using System.Windows.Forms;
using Interfaces.ProtectionStudio.Client;
using ProtectionStudio.Services.InformationServices;
using ProtectionStudio.Services.SerialNumberManagementServices;
using ProtectionStudio.Tests.Client;
using TeltaTix.SharedData;
using Xunit;
using F = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;

namespace ProtectionStudio.Tests.StudioPages
{
	/// <summary>
	/// The pages' server jobs against the remote-server stand-in, signed in as the seed's account
	/// on its project workspace.
	/// </summary>
	public class StudioPagesServerTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture m_Fixture;

		public StudioPagesServerTests(ServerFixture fixture)
		{
			m_Fixture = fixture;
			F.SignIn(fixture.Port);
		}

		/// <summary>
		/// Each call runs a new job, so the result reflects the server's state after any earlier
		/// change.
		/// </summary>
		private GetWorkspaceInfoJob ServerInfo()
		{
			GetWorkspaceInfoJob job = new GetWorkspaceInfoJob(9002);
			m_Fixture.Server("secret").Execute(job);
			return job;
		}

		private LicensingModelsCollection ServerTemplates()
		{
			return ServerInfo().GenerationTemplates;
		}

		[Fact]
		public void SetAccountInfoStoresTheAccountsDetails()
		{
			Account account = ServerInfo().Account;
			account.UserName = "Client Renamed";
			// The account read from the server is edited and sent back as a whole object.
			new SetAccountInfoService("account").SetAccountInfo(account);
			Assert.Equal("Client Renamed", ServerInfo().Account.UserName);
		}

		[Fact]
		public void ApplySendsTheTemplateListAndTheServerStoresIt()
		{
			GenerationTemplatesEditorServicePage page = GenerationTemplatesEditorServicePageTests.Open(ServerTemplates());
			Form host = new Form();
			host.Controls.Add(page);
			host.Show();
			GenerationTemplatesEditorServicePageTests.OnNextForm<GenerationTemplateDialog>(delegate(GenerationTemplateDialog d)
			{
				F.Get<TextBox>(d, "editName").Text = "Server template";
				d.ValidateChildren();
				F.Get<Button>(d, "btnOk").PerformClick();
			});
			// The new template is added to the collection read from the server, which Apply then
			// sends.
			F.Get<Button>(page, "btnNew").PerformClick();
			// The page reports the outcome in a message box.
			GenerationTemplatesEditorServicePageTests.AnswerMessageBox("OK");
			// The OK answer is scheduled before Apply, because the message box blocks until it is
			// answered.
			F.Get<Button>(page, "btnApply").PerformClick();

			Assert.False(F.Get<Button>(page, "btnApply").Enabled);
			ListView list = F.Get<ListView>(page, "lvModelsList");
			Assert.Equal(2, list.Items.Count);
			// After a successful apply, the new row's text loses its asterisk and Apply is
			// disabled.
			Assert.DoesNotContain("*", list.Items[1].Text);
			Assert.Contains(ServerTemplates().Cast<LicensingModel>(), m => m.Name == "Server template");
			host.Close();
		}
	}
}
