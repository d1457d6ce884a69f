using System;
using System.Windows.Forms;
using ProtectionStudio.Services.SerialNumberManagementServices;
using TeltaTix.SharedData;
using Xunit;
using F = ProtectionStudio.Tests.StudioPages.StudioPagesFixture;

namespace ProtectionStudio.Tests.StudioPages
{
	/// <summary>
	/// Opens GenerationTemplateDialog modally with one feature of mask 1 and a limit of 10
	/// activations, and drives it from its Shown event, since ShowDialog blocks until the dialog
	/// closes. One test checks that OK copies the edited values and change flags into the
	/// LicensingModel. The other checks that an activation count above the limit fails validation
	/// and that Cancel leaves the model unchanged.
	/// </summary>
	public class GenerationTemplateDialogTests
	{
		private static GenerationTemplateDialog Open(LicensingModel model, Action<GenerationTemplateDialog> user)
		{
			FeatureCollection features = new FeatureCollection();
			Feature feature = new Feature();
			feature.Name = "Export";
			feature.Mask = 1;
			features.Add(feature);
			LicensingRestrictions restrictions = new LicensingRestrictions();
			restrictions.MaxActivationsCount = 10;
			GenerationTemplateDialog dlg = new GenerationTemplateDialog(features, new System.Collections.Generic.Dictionary<int, GeoRestrictionItem>(), false);
			dlg.Restrictions = restrictions;
			dlg.Model = model;
			// user runs inside the modal loop and must close the dialog itself, otherwise
			// ShowDialog never returns.
			dlg.Shown += delegate { user(dlg); };
			dlg.ShowDialog();
			return dlg;
		}

		[Fact]
		public void OkWritesTheEditedParametersIntoTheModel()
		{
			LicensingModel model = new LicensingModel();
			GenerationTemplateDialog dlg = Open(model, delegate(GenerationTemplateDialog d)
			{
				F.Get<TextBox>(d, "editName").Text = " Gold ";
				F.Get<TabControl>(d, "tabCtrl").SelectedIndex = 3;
				F.Get<TextBox>(d, "editMaxMachines").Text = "3";
				// The test expects index 2 to map to HardwareBindingLevel.Strong. Ticking
				// ckbBindingLevel sets the BindingLevel change flag, while leaving ckbKeyType
				// unticked keeps IsTest out of the mask.
				F.Get<ComboBox>(d, "cbBindingLevel").SelectedIndex = 2;
				F.Get<CheckBox>(d, "ckbBindingLevel").Checked = true;
				F.Get<CheckBox>(d, "ckbKeyType").Checked = false;
				F.Get<CheckedListBox>(d, "clbFeatures").SetItemChecked(0, true);
				// Runs validation on every child control so that the edits are checked before OK
				// is pressed.
				d.ValidateChildren();
				F.Get<Button>(d, "btnOk").PerformClick();
			});
			Assert.Equal(DialogResult.OK, dlg.DialogResult);
			Assert.Equal("Gold", model.Name);
			Assert.Equal(3, model.SerialNumberParams.MachineCount);
			Assert.Equal(HardwareBindingLevel.Strong, model.SerialNumberParams.BindingLevel);
			Assert.NotEqual((LicensingModel.ChangeFlags)0, model.ChangeMask & LicensingModel.ChangeFlags.BindingLevel);
			Assert.Equal((LicensingModel.ChangeFlags)0, model.ChangeMask & LicensingModel.ChangeFlags.IsTest);
			// Checking the single feature, whose mask is 1, gives a FeatureMask of 1.
			Assert.Equal(1, model.SerialNumberParams.FeatureMask);
		}

		[Fact]
		public void ActivationsPastTheRestrictionAreRefusedWithTheLimitMessage()
		{
			LicensingModel model = new LicensingModel();
			int before = model.SerialNumberParams.MaxActivations;
			string message = null;
			bool valid = true;
			Open(model, delegate(GenerationTemplateDialog d)
			{
				TextBox edit = F.Get<TextBox>(d, "editMaxActivation");
				// 11 is one past the limit of 10 set on the restrictions in Open.
				edit.Text = "11";
				d.ValidateChildren();
				// The Text binding is a BindingEx, and after validation it holds whether the value
				// passed and the message for the failure.
				CommonLibrary.Gui.BindingEx binding = (CommonLibrary.Gui.BindingEx)edit.DataBindings["Text"];
				valid = binding.IsValid;
				message = binding.ErrorMessageTag;
				edit.Text = before.ToString();
				d.ValidateChildren();
				F.Get<Button>(d, "btnCancel").PerformClick();
			});
			Assert.False(valid);
			Assert.Contains("may not exceed 10", message);
			Assert.Equal(before, model.SerialNumberParams.MaxActivations);
		}
	}
}
