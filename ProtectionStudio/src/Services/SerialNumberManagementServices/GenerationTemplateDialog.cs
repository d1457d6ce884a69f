/*
 * Edits a LicensingModel as a serial-number generation template in a tabbed modal dialog. The
 * caller builds it with the feature list, the catalogue of geographic restrictions and a corporate
 * flag, then sets Restrictions and after that Model. The Model setter points both binding sources
 * at the model and calls AttachControls, which loads into the controls the values that data
 * binding does not cover: key type, dates, binding level, change mask, feature bits and region
 * lists. When the dialog closes with OK, DetachControls writes those control states back into the
 * same model object. btnOk_Click can keep the dialog open by resetting DialogResult, and a
 * validation hook on the max-activations binding applies the limit from Restrictions.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using CommonLibrary;
using CommonLibrary.Gui;

using CommonLibrary.Gui.Controls;

using DataAccessLayer;
using TeltaTix.SharedData;

namespace ProtectionStudio.Services.SerialNumberManagementServices
{

	public class GenerationTemplateDialog : System.Windows.Forms.Form
	{
		private IContainer components = null;
		private System.Windows.Forms.TabControl tabCtrl;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.Label labMandatoryFields;
		private System.Windows.Forms.TextBox editComments;
		private System.Windows.Forms.Label labComments;
		private System.Windows.Forms.GroupBox gbActivationParams;
		private System.Windows.Forms.TabPage tpExpParam;
		private System.Windows.Forms.GroupBox gbGeneralParams;
		private System.Windows.Forms.Label labBindingLevel;
		private System.Windows.Forms.Label labKeyType;
		private System.Windows.Forms.ComboBox cbBindingLevel;
		private System.Windows.Forms.ComboBox cbKeyType;
		private System.Windows.Forms.CheckBox ckbBindingLevel;
		private System.Windows.Forms.CheckBox ckbKeyType;
		private System.Windows.Forms.TextBox editName;
		private System.Windows.Forms.Label labName;
		private System.Windows.Forms.GroupBox groupBox1;
		private DateTimePickerNullable dtpLDeadline;
		private DateTimePickerNullable dtpLBirthdate;
		private CheckBox chkActEndDate;
		private CheckBox chkActStartDate;
		private CheckBox ckbLicenseLifetime;
		private CheckBox ckbLBirthdate;
		private CheckBox ckbSNLifetimeChangeField;
		private CheckBox ckbLDeadline;
		private CheckBox ckbTimeBetweenReactChangeField;
		private CheckBox ckbMaxActivation;
		private TextBox editMaxActivation;
		private Label labMaxActivation;
		private TabPage tpRegionSettings;
		private CheckBox ckbRegSettings;
		private Label labAvailable;
		private Label labSelected;
		private Button btnAdd;
		private Button btnRemove;
		private ListView lvAvailable;
		private ListView lvSelected;
		private TabPage tpOther;
		private GroupBox gbRight;
		private CheckedListBox clbFeatures;
		private CheckBox ckbFeatures;
		private GroupBox gbOtherParams;
		private TextBox editUserDefinedField;
		private Label labUserDefinedField;
		private CheckBox ckbUserDefinedField;
		private CheckBox ckbExecutionTime;
		private TextBox editConOperations;
		private CheckBox ckbMaxRuns;
		private TextBox editMaxRuns;
		private Label labMaxRuns;
		private CheckBox ckbMaxMachines;
		private TextBox editMaxMachines;
		private Label labMaxMachines;
		private Label labConOperations;
		private Button btnOk;
		private Button btnCancel;
		private DayHourCtrl dhcLLifeTime;
		private DayHourCtrl dhcSNLifeTime;
		private BindingSourceEx licensingModelBindingSource;
		private BindingCollector bindingCollector;
		private BindingSourceEx serialNumberParamsBindingSource;
		private DayHourCtrl dhcTimeBetReactivation;
		private BindingSourceEx generationTemplateDialogBindingSource;
		private CheckBox ckbTimeBetweenReact;
		private CheckBox ckbSNLifetime;
		private CheckBox ckbLLifeTimeChangeField;
		/// <summary>
		/// Text binding of editMaxActivation, captured in OnBindingChange;
		/// binding_ValidateDataSourceValue rewrites its ErrorMessageTag.
		/// </summary>
		private BindingEx editMaxActivationBinding = null;
		/// <summary>
		/// Error tag the binding had when it was captured. The limit text is always appended to
		/// this saved value, so repeated failures do not stack the message.
		/// </summary>
		private string originErrorMessageTag = "";
		/// <summary>
		/// Created on the first value that exceeds the activation limit, then reused.
		/// </summary>
		private System.ComponentModel.ComponentResourceManager res = null;
		/// <summary>
		/// Catalogue passed to the constructor; AttachControls puts each entry into either the
		/// selected list or the available list.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, GeoRestrictionItem> m_AvailableRestrictions = null;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader;

		private LicensingModel m_Model = null;
		private LicensingRestrictions m_Restrictions = null;
		/// <summary>
		/// Maps each ChangeFlags bit to its change checkbox and the value controls that checkbox
		/// governs. AttachControls fills it and DetachControls reads it to rebuild ChangeMask.
		/// </summary>
		private System.Collections.Generic.Dictionary<LicensingModel.ChangeFlags, ControlsInformation> m_ChangedFields = new System.Collections.Generic.Dictionary<LicensingModel.ChangeFlags, ControlsInformation>();

		/// <summary>
		/// Re-entrancy guards for the handler pairs that keep a start/end checkbox and its nullable
		/// date picker in step.
		/// </summary>
		private bool m_SkipChangeNotificationBirthDate = false;
		private bool m_SkipChangeNotificationDeadLine = false;

		internal GenerationTemplateDialog(FeatureCollection features, System.Collections.Generic.Dictionary<int, GeoRestrictionItem> restrictions, bool corporate)
		{
			// Set before InitializeComponent so the resources applied there resolve in the
			// application's culture.
			System.Threading.Thread.CurrentThread.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			dtpLBirthdate.Value = DateTime.Today;
			dtpLDeadline.Value = DateTime.Today;
			m_AvailableRestrictions = restrictions;

			// Item i of clbFeatures stands for bit i of FeatureMask in both AttachControls and
			// DetachControls, so features must arrive in bit order.
			for( int i = 0; i < features.Count; i++ )
				clbFeatures.Items.Add( ProtectionStudio.Services.SerialNumberManagementServices.GuiManager.GetFeatureFullName( features[i] ) );

			dtpLBirthdate.NullValueString = '\'' + ResManager.NullValueString + '\'';
			dtpLDeadline.NullValueString = '\'' + ResManager.NullValueString + '\'';
			
			dhcLLifeTime.DisabledString = ResManager.NullValueString;
			dhcSNLifeTime.DisabledString = ResManager.NullValueString;
			dhcTimeBetReactivation.DisabledString = ResManager.NullValueString;
			// Registers OnBindingChange with the binding processing of editMaxActivation's Text
			// binding, so the validation hook can be attached.
			serialNumberParamsBindingSource.NotifyBindingProcessing( editMaxActivation.DataBindings["Text"], new System.EventHandler( OnBindingChange ) );
			// Both date checkboxes start unchecked in the designer. Running the handlers here
			// makes both pickers null and disables them until the user opts in.
			chkActStartDate_CheckedChanged(null, null);
			chkActEndDate_CheckedChanged(null, null);

			if( corporate )
				labUserDefinedField.Text = ResManager.GetString( "UserDefinedFieldCaption" );
		}
		/// <summary>
		/// Keeps the binding and its current error tag, and subscribes the range check to it.
		/// </summary>
		void OnBindingChange(object sender, System.EventArgs args)
		{
			editMaxActivationBinding = (BindingEx)sender;
			originErrorMessageTag = editMaxActivationBinding.ErrorMessageTag;
			editMaxActivationBinding.ValidateDataSourceValue += new CommonLibrary.Gui.BindingEx.OnValidateValue( binding_ValidateDataSourceValue );
		}
		/// <summary>
		/// Throwing ArgumentException rejects the value. A value of zero or less restores the saved
		/// tag. A value above the limit gets the formatted limit text added after a blank line;
		/// with MaxActivationsCount 10, an entry of 12 fails and 10 passes. The boxed value must be
		/// an int for the casts to succeed, and m_Restrictions must already be set.
		/// </summary>
		void binding_ValidateDataSourceValue( NullableRef<object> value )
		{
			if( !value.HasValue ) throw new ArgumentException( "No value specified" );
			
			if( (int)value.Value <= 0 )
			{
				editMaxActivationBinding.ErrorMessageTag = originErrorMessageTag;
				throw new ArgumentException( "Invalid value specified" );
			}
			
			if( (int)value.Value > m_Restrictions.MaxActivationsCount)
			{
				if ( res == null )
					res = new ComponentResourceManager( typeof( GenerationTemplateDialog ) );
				editMaxActivationBinding.ErrorMessageTag = originErrorMessageTag + ("\n\n" + string.Format( res.GetString( "MaxActivationsCountLimit" ), m_Restrictions.MaxActivationsCount ));
				throw new ArgumentException( "Max Activations Count Limit" );
			}
		}

		#region Properties

		/// <summary>
		/// Must be set before Model. AttachControls reads HiddenFields and DisabledFields, and the
		/// validation and OK checks read the limits.
		/// </summary>
		public TeltaTix.SharedData.LicensingRestrictions Restrictions
		{
			set
			{
				m_Restrictions = value;
			}
		}

		/// <summary>
		/// Assign only once per dialog. AttachControls adds fixed keys to m_ChangedFields, and
		/// Dictionary.Add throws on a repeated key.
		/// </summary>
		public LicensingModel Model
		{
			set
			{
				m_Model = value;

				licensingModelBindingSource.DataSource = m_Model;
				serialNumberParamsBindingSource.DataSource = m_Model.SerialNumberParams;

				AttachControls();
			}
		}

		private void AttachControls()
		{
			// common fields
			cbKeyType.SelectedIndex = m_Model.SerialNumberParams.IsTest ? 1 : 0;

			// A null date leaves the picker at the value the constructor set. Whether a picker
			// counts as null is decided by the start/end checkboxes.
			if( m_Model.SerialNumberParams.LicenseBirthDate.IsNotNull)
				dtpLBirthdate.Value = m_Model.SerialNumberParams.LicenseBirthDate.ToDateTime();
			if( m_Model.SerialNumberParams.LicenseDeadline.IsNotNull)
				dtpLDeadline.Value = m_Model.SerialNumberParams.LicenseDeadline.ToDateTime();

			// Combo index follows the enum order Light, Medium, Strong, ExtraStrong. Any other
			// level leaves the selection unchanged. This order must match the switch in
			// DetachControls.
			switch( m_Model.SerialNumberParams.BindingLevel )
			{
				case HardwareBindingLevel.Light:
					cbBindingLevel.SelectedIndex = 0;
					break;
				case HardwareBindingLevel.Medium:
					cbBindingLevel.SelectedIndex = 1;
					break;
				case HardwareBindingLevel.Strong:
					cbBindingLevel.SelectedIndex = 2;
					break;
				case HardwareBindingLevel.ExtraStrong:
					cbBindingLevel.SelectedIndex = 3;
					break;
			}


			// service info
			// 0
			m_ChangedFields.Add( LicensingModel.ChangeFlags.BindingLevel, new ControlsInformation( 
				ckbBindingLevel, new System.Windows.Forms.Control[] { cbBindingLevel } ) );
			// 1
			m_ChangedFields.Add( LicensingModel.ChangeFlags.ExecutionTime, new ControlsInformation( 
				ckbExecutionTime, new System.Windows.Forms.Control[] { editConOperations } ) );
			// 2
			m_ChangedFields.Add( LicensingModel.ChangeFlags.FeatureMask, new ControlsInformation( 
				ckbFeatures, new System.Windows.Forms.Control[] { clbFeatures } ) );
			// 3
			m_ChangedFields.Add( LicensingModel.ChangeFlags.GeoRestrictions, new ControlsInformation( 
				ckbRegSettings, new System.Windows.Forms.Control[] { lvAvailable, lvSelected } ) );
			// 4
			m_ChangedFields.Add( LicensingModel.ChangeFlags.IsTest, new ControlsInformation( 
				ckbKeyType, new System.Windows.Forms.Control[] { cbKeyType } ) );
			
			// license info
			// 5
			m_ChangedFields.Add( LicensingModel.ChangeFlags.LicenseBirthDate, new ControlsInformation( 
				ckbLBirthdate, new System.Windows.Forms.Control[] { dtpLBirthdate, chkActStartDate } ) );
			// 6
			m_ChangedFields.Add( LicensingModel.ChangeFlags.LicenseDeadline, new ControlsInformation( 
				ckbLDeadline, new System.Windows.Forms.Control[] { dtpLDeadline, chkActEndDate } ) );
			// 7
			m_ChangedFields.Add( LicensingModel.ChangeFlags.LicenseLifetimeMinutes, new ControlsInformation( 
				ckbLLifeTimeChangeField, new System.Windows.Forms.Control[] { ckbLicenseLifetime } ) );
			// 8
			m_ChangedFields.Add( LicensingModel.ChangeFlags.MachineCount, new ControlsInformation( 
				ckbMaxMachines, new System.Windows.Forms.Control[] { editMaxMachines } ) );
			// 9
			m_ChangedFields.Add( LicensingModel.ChangeFlags.MaxActivations, new ControlsInformation( 
				ckbMaxActivation, new System.Windows.Forms.Control[] { editMaxActivation } ) );
			// 10
			m_ChangedFields.Add( LicensingModel.ChangeFlags.RunCount, new ControlsInformation( 
				ckbMaxRuns, new System.Windows.Forms.Control[] { editMaxRuns } ) );
			// 11
			m_ChangedFields.Add( LicensingModel.ChangeFlags.SnLifetimeMinutes, new ControlsInformation( 
				ckbSNLifetimeChangeField, new System.Windows.Forms.Control[] { ckbSNLifetime } ) );
			// 12
			m_ChangedFields.Add( LicensingModel.ChangeFlags.TimeBetweenReactivationsMinutes, new ControlsInformation( 
				ckbTimeBetweenReactChangeField, new System.Windows.Forms.Control[] { dhcTimeBetReactivation } ) );
			
			// other
			// 13
			m_ChangedFields.Add( LicensingModel.ChangeFlags.UserDefinedValue, new ControlsInformation( 
				ckbUserDefinedField, new System.Windows.Forms.Control[] { editUserDefinedField } ) );

			// A change checkbox is checked when its bit is set in ChangeMask; for example,
			// BindingLevel | RunCount checks only ckbBindingLevel and ckbMaxRuns.
			foreach( System.Collections.Generic.KeyValuePair<LicensingModel.ChangeFlags, ControlsInformation> pair in m_ChangedFields )
			{
				pair.Value.CheckBox.Checked = 
					( (m_Model.ChangeMask & pair.Key) != 0 );
			}

			// A hidden flag hides only the change checkbox. A disabled flag disables the checkbox
			// and every control it governs.
			foreach( System.Collections.Generic.KeyValuePair<LicensingModel.ChangeFlags, ControlsInformation> pair in m_ChangedFields )
			{
				if( (pair.Key & m_Restrictions.HiddenFields) != 0 )
				{
					pair.Value.CheckBox.Visible = false;
				}
				if( (pair.Key & m_Restrictions.DisabledFields) != 0 )
				{
					pair.Value.CheckBox.Enabled = false;
					foreach( Control ctrl in pair.Value.Controls )
					{
						ctrl.Enabled = false;	
					}
				}
			}
			
			// Item i is checked when bit 2^i is set; FeatureMask 5 (binary 101) checks items 0 and
			// 2.
			for( int i = 0; i < clbFeatures.Items.Count; i++ )
			{
				if( (m_Model.SerialNumberParams.FeatureMask & (uint)( Math.Pow( 2, i ) ) ) != 0 )
					clbFeatures.SetItemChecked( i, true );
			}

			// Existing restrictions are keyed by location id, or by region id when fkGeoLocation
			// is 1. Two restrictions with the same key make Add throw.
			System.Collections.Generic.Dictionary<int, GeoRestriction> selected = new System.Collections.Generic.Dictionary<int, GeoRestriction>();

			foreach( GeoRestriction geoRestriction in m_Model.SerialNumberParams.GeoRestrictions )
			{
				if( geoRestriction.fkGeoLocation != 1 )
					selected.Add( geoRestriction.fkGeoLocation,  geoRestriction );
				else
					selected.Add( geoRestriction.fkGeoRegion, geoRestriction );
			}

			lvSelected.BeginUpdate();
			lvAvailable.BeginUpdate();
			// The Tag type records where an item came from. Selected items hold the model's own
			// GeoRestriction, and available items hold the catalogue GeoRestrictionItem.
			// DetachControls relies on this to tell additions from removals.
			foreach(GeoRestrictionItem geoRestriction in m_AvailableRestrictions.Values)
			{
				ListViewItem itm = new ListViewItem( geoRestriction.FullName );
				if( selected.ContainsKey( geoRestriction.Id ) )
				{
					lvSelected.Items.Add(itm);
					itm.Tag = selected[geoRestriction.Id];
				}
				else
				{
					lvAvailable.Items.Add(itm);
					itm.Tag = geoRestriction;
				}
			}
			// Widens the single column to fit the longest name, which matters because the headers
			// are hidden.
			lvSelected.Columns[0].AutoResize( ColumnHeaderAutoResizeStyle.ColumnContent );
			lvAvailable.Columns[0].AutoResize( ColumnHeaderAutoResizeStyle.ColumnContent );

			lvSelected.EndUpdate();
			lvAvailable.EndUpdate();

		}

		/// <summary>
		/// Runs only from OnClosing with DialogResult OK. Fields covered by data binding are
		/// written by the bindings themselves, not here.
		/// </summary>
		private void DetachControls()
		{
			m_Model.SerialNumberParams.IsTest = ( cbKeyType.SelectedIndex == 1 );
			if( dtpLBirthdate.ValueIsNull )
				m_Model.SerialNumberParams.LicenseBirthDate = UtcDate.Null;
			else
				m_Model.SerialNumberParams.LicenseBirthDate = UtcDate.FromUtcTime( dtpLBirthdate.Value );
			
			if( dtpLDeadline.ValueIsNull )
				m_Model.SerialNumberParams.LicenseDeadline = UtcDate.Null;
			else
				m_Model.SerialNumberParams.LicenseDeadline = UtcDate.FromUtcTime( dtpLDeadline.Value );

			// A selection outside 0..3, such as -1 when nothing is selected, leaves BindingLevel
			// unchanged.
			switch( cbBindingLevel.SelectedIndex )
			{
				case 0:
					m_Model.SerialNumberParams.BindingLevel = HardwareBindingLevel.Light;
					break;
				case 1:
					m_Model.SerialNumberParams.BindingLevel = HardwareBindingLevel.Medium;
					break;
				case 2:
					m_Model.SerialNumberParams.BindingLevel = HardwareBindingLevel.Strong;
					break;
				case 3:
					m_Model.SerialNumberParams.BindingLevel = HardwareBindingLevel.ExtraStrong;
					break;
			}

			// The mask is rebuilt from scratch from the change checkboxes and is assigned only
			// when it differs from the current one.
			LicensingModel.ChangeFlags newMask = 0;
			foreach( System.Collections.Generic.KeyValuePair<LicensingModel.ChangeFlags, ControlsInformation> pair in m_ChangedFields )
			{
				if( pair.Value.CheckBox.Checked )
					newMask = ( newMask | pair.Key );
			}
			if( newMask != m_Model.ChangeMask )
				m_Model.ChangeMask = newMask;


			// Inverse of the mapping in AttachControls; checked items 0 and 2 give 1 | 4 = 5.
			int newFeatureMask = 0;
			foreach( int index in clbFeatures.CheckedIndices )
			{
				newFeatureMask = ( newFeatureMask | (int)( Math.Pow( 2, index ) ) );
			}
			if( newFeatureMask != m_Model.SerialNumberParams.FeatureMask )
				m_Model.SerialNumberParams.FeatureMask = newFeatureMask;


			// An available item tagged with a GeoRestriction came from the model and was moved
			// back, so it is removed from the model.
			foreach(ListViewItem itm in lvAvailable.Items)
			{
				if(itm.Tag is GeoRestriction)
				{
					m_Model.SerialNumberParams.GeoRestrictions.Remove( itm.Tag as GeoRestriction );
				}
			}

			// A selected item tagged with a catalogue entry was newly added, so a new
			// GeoRestriction is created with that entry's Id as fkGeoLocation. Items that never
			// moved are left as they are.
			foreach(ListViewItem itm in lvSelected.Items)
			{
				if(itm.Tag is GeoRestrictionItem)
				{
					GeoRestrictionItem location = (GeoRestrictionItem)(itm.Tag);
					GeoRestriction restriction = new GeoRestriction();
					restriction.fkGeoLocation = location.Id;
					m_Model.SerialNumberParams.GeoRestrictions.Add( restriction );
				}
			}

			// Trims only space characters; tabs and line breaks stay.
			m_Model.Name = m_Model.Name.Trim( new char[] { ' ' } );
		}




		#endregion

		/// <summary>
		/// The base handler runs first, then control state is copied into the model only for OK. A
		/// closing vetoed by btnOk_Click has DialogResult None and skips the copy.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing (e);

			if ( DialogResult == DialogResult.OK )
				DetachControls();
		}

		#region Form's Event Handlers

		protected override void OnActivated(EventArgs e)
		{
			// the problem is in the cases when DayHourCtrl is not displayed
			// since it contains code to define total value at it's constructor/OnLoad
			// that's why let's define flags here
			base.OnActivated(e);

			// A zero total unchecks the enabling checkbox. Its CheckedChanged handler then
			// disables the matching DayHourCtrl. This runs on every activation, not only the
			// first.
			if( dhcLLifeTime.TotalTimePerMinutes == 0 )
				ckbLicenseLifetime.Checked = false;
			if( dhcSNLifeTime.TotalTimePerMinutes == 0 )
				ckbSNLifetime.Checked = false;
			if( dhcTimeBetReactivation.TotalTimePerMinutes == 0 )
				ckbTimeBetweenReact.Checked = false;
		}




		/// <summary>
		/// btnOk closes with OK through its DialogResult. This handler checks its conditions in
		/// order, shows only the first failure, and keeps the dialog open by setting DialogResult
		/// to None.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			string errorText;
			string errorTitle;
			// An enabled start date must be later than today; with today as the 10th, a start date
			// of the 10th is rejected.
			if( dtpLBirthdate.Enabled && dtpLBirthdate.Value <= System.DateTime.Today )
			{
				errorText = ResManager.GetString("LicenceBithDateErrorText");
				errorTitle = ResManager.GetString("LicenceBithDateErrorTitle");
			}
			else if( dtpLDeadline.Enabled && dtpLDeadline.Value <= System.DateTime.Today )
			{
				errorText = ResManager.GetString("LicenceDeadLineErrorText");
				errorTitle = ResManager.GetString("LicenceDeadLineErrorTitle");
			}
			else if( cbKeyType.SelectedIndex == 1 && !ckbKeyType.Checked )
			{
				// Applies only to a test key whose key-type change box is unchecked. With
				// TestSnLifetimeMinutes 1440, a serial lifetime of 2880 minutes fails.
				uint maxTestKeyLifeTimeM = (uint)(m_Restrictions.TestSnLifetimeMinutes);
				uint testKeyLifeTimeM = (uint)(dhcSNLifeTime.TotalTimePerMinutes);
				if( testKeyLifeTimeM > maxTestKeyLifeTimeM )
				{
					errorText = ResManager.GetString("TestSNLifetimeErrorText");
					errorTitle = ResManager.GetString("TestSNLifetimeErrorTitle");
				}
				else
				{
					return;
				}
			}
			else
			{
				return;
			}

			// Index 1 is tpExpParam in the designer's tab order, where the date and lifetime
			// controls are.
			tabCtrl.SelectedIndex = 1;
			System.Windows.Forms.MessageBox.Show( errorText, errorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error );
			DialogResult = DialogResult.None;
		}
		#endregion
		
		#region Check Boxes Event Handlers
		/// <summary>
		/// Setting ValueIsNull can raise ValueIsNullChanged, whose handler sets Checked again. The
		/// flag turns that nested call into a no-op.
		/// </summary>
		private void chkActStartDate_CheckedChanged(object sender, EventArgs e)
		{
			dtpLBirthdate.Enabled = true;
			if( !m_SkipChangeNotificationBirthDate )
			{
				m_SkipChangeNotificationBirthDate = true;
				dtpLBirthdate.ValueIsNull = !chkActStartDate.Checked;
				dtpLBirthdate.Enabled = chkActStartDate.Checked;
				m_SkipChangeNotificationBirthDate = false;
			}
		}

		/// <summary>
		/// Reverse direction: clearing the picker unchecks the box and disables the picker, guarded
		/// by the same flag.
		/// </summary>
		private void dtpLBirthdate_ValueIsNullChanged(object sender, EventArgs e)
		{
			if( !m_SkipChangeNotificationBirthDate )
			{
				m_SkipChangeNotificationBirthDate = true;
				chkActStartDate.Checked = !dtpLBirthdate.ValueIsNull;
				dtpLBirthdate.Enabled = chkActStartDate.Checked;
				m_SkipChangeNotificationBirthDate = false;
			}
		}

		/// <summary>
		/// Same pairing as the start date, using the deadline's own guard flag.
		/// </summary>
		private void chkActEndDate_CheckedChanged(object sender, System.EventArgs e)
		{
			dtpLDeadline.Enabled = true;
			if( !m_SkipChangeNotificationDeadLine )
			{
				m_SkipChangeNotificationDeadLine = true;
				dtpLDeadline.ValueIsNull = !chkActEndDate.Checked;
				dtpLDeadline.Enabled = chkActEndDate.Checked;
				m_SkipChangeNotificationDeadLine = false;
			}
		}

		/// <summary>
		/// Reverse direction for the deadline picker.
		/// </summary>
		private void dtpLDeadline_ValueIsNullChanged(object sender, System.EventArgs e)
		{
			if( !m_SkipChangeNotificationDeadLine )
			{
				m_SkipChangeNotificationDeadLine = true;
				chkActEndDate.Checked = !dtpLDeadline.ValueIsNull;
				dtpLDeadline.Enabled = chkActEndDate.Checked;
				m_SkipChangeNotificationDeadLine = false;
			}
		}
		/// <summary>
		/// Each enabling checkbox turns its DayHourCtrl on or off; OnActivated relies on this.
		/// </summary>
		private void ckbTimeBetweenReact_CheckedChanged(object sender, System.EventArgs e)
		{
			dhcTimeBetReactivation.Enabled = ckbTimeBetweenReact.Checked;
		}
		private void ckbSNLifetime_CheckedChanged(object sender, System.EventArgs e)
		{
			dhcSNLifeTime.Enabled = ckbSNLifetime.Checked;
		}
		private void ckbLicenseLifetime_CheckedChanged(object sender, System.EventArgs e)
		{
			dhcLLifeTime.Enabled = ckbLicenseLifetime.Checked;
		}

		#endregion

		/// <summary>
		/// Moves the selected regions back to the available list; DetachControls later reads their
		/// Tag to remove them from the model.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			TransferItems( lvSelected, lvAvailable );
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			TransferItems( lvAvailable, lvSelected );
		}

		#region List View Mouse Handlers
		/// <summary>
		/// Double-click moves every selected item, the same as the Remove button.
		/// </summary>
		private void lvSelected_MouseDoubleClick( object sender, MouseEventArgs e )
		{
			btnRemove_Click( null, null );
		}

		private void lvAvailable_MouseDoubleClick( object sender, MouseEventArgs e )
		{
			btnAdd_Click( null, null );
		}
		#endregion
		
		/// <summary>
		/// Moves the selected items from source to dest while keeping their Tags. An empty
		/// selection returns before BeginUpdate, so the update calls are always paired.
		/// </summary>
		private static void TransferItems( System.Windows.Forms.ListView source, System.Windows.Forms.ListView dest )
		{
			if( source.SelectedItems.Count == 0 )
				return;

			source.BeginUpdate();
			dest.BeginUpdate();

			try
			{
				// The selection is copied first because removing items changes SelectedItems
				// during the loop.
				ListViewItem[] selectedItems = new ListViewItem[source.SelectedItems.Count];
				source.SelectedItems.CopyTo( selectedItems, 0 );
				
				foreach( ListViewItem itm in selectedItems )
					itm.Remove();
				
				dest.Items.AddRange( selectedItems );

				dest.Columns[0].AutoResize( ColumnHeaderAutoResizeStyle.ColumnContent );
			}
			finally
			{
				source.EndUpdate();
				dest.EndUpdate();
			}
		}

		/// <summary>
		/// Designer-generated layout. MaxActivations, Name and the time controls push values to the
		/// data source on validation, while MachineCount updates on every property change.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( GenerationTemplateDialog ) );
			this.tabCtrl = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.labMandatoryFields = new System.Windows.Forms.Label();
			this.editComments = new System.Windows.Forms.TextBox();
			this.licensingModelBindingSource = new CommonLibrary.Gui.BindingSourceEx( this.components );
			this.labComments = new System.Windows.Forms.Label();
			this.gbActivationParams = new System.Windows.Forms.GroupBox();
			this.ckbTimeBetweenReact = new System.Windows.Forms.CheckBox();
			this.dhcTimeBetReactivation = new CommonLibrary.Gui.Controls.DayHourCtrl();
			this.serialNumberParamsBindingSource = new CommonLibrary.Gui.BindingSourceEx( this.components );
			this.ckbTimeBetweenReactChangeField = new System.Windows.Forms.CheckBox();
			this.ckbMaxActivation = new System.Windows.Forms.CheckBox();
			this.editMaxActivation = new System.Windows.Forms.TextBox();
			this.labMaxActivation = new System.Windows.Forms.Label();
			this.gbGeneralParams = new System.Windows.Forms.GroupBox();
			this.labBindingLevel = new System.Windows.Forms.Label();
			this.labKeyType = new System.Windows.Forms.Label();
			this.cbBindingLevel = new System.Windows.Forms.ComboBox();
			this.cbKeyType = new System.Windows.Forms.ComboBox();
			this.ckbBindingLevel = new System.Windows.Forms.CheckBox();
			this.ckbKeyType = new System.Windows.Forms.CheckBox();
			this.editName = new System.Windows.Forms.TextBox();
			this.labName = new System.Windows.Forms.Label();
			this.tpExpParam = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ckbSNLifetime = new System.Windows.Forms.CheckBox();
			this.ckbLLifeTimeChangeField = new System.Windows.Forms.CheckBox();
			this.dhcLLifeTime = new CommonLibrary.Gui.Controls.DayHourCtrl();
			this.dhcSNLifeTime = new CommonLibrary.Gui.Controls.DayHourCtrl();
			this.dtpLDeadline = new CommonLibrary.Gui.Controls.DateTimePickerNullable();
			this.dtpLBirthdate = new CommonLibrary.Gui.Controls.DateTimePickerNullable();
			this.chkActEndDate = new System.Windows.Forms.CheckBox();
			this.chkActStartDate = new System.Windows.Forms.CheckBox();
			this.ckbLicenseLifetime = new System.Windows.Forms.CheckBox();
			this.ckbLBirthdate = new System.Windows.Forms.CheckBox();
			this.ckbSNLifetimeChangeField = new System.Windows.Forms.CheckBox();
			this.ckbLDeadline = new System.Windows.Forms.CheckBox();
			this.tpRegionSettings = new System.Windows.Forms.TabPage();
			this.ckbRegSettings = new System.Windows.Forms.CheckBox();
			this.labAvailable = new System.Windows.Forms.Label();
			this.labSelected = new System.Windows.Forms.Label();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lvAvailable = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.lvSelected = new System.Windows.Forms.ListView();
			this.columnHeader = new System.Windows.Forms.ColumnHeader();
			this.tpOther = new System.Windows.Forms.TabPage();
			this.gbRight = new System.Windows.Forms.GroupBox();
			this.clbFeatures = new System.Windows.Forms.CheckedListBox();
			this.ckbFeatures = new System.Windows.Forms.CheckBox();
			this.gbOtherParams = new System.Windows.Forms.GroupBox();
			this.editUserDefinedField = new System.Windows.Forms.TextBox();
			this.labUserDefinedField = new System.Windows.Forms.Label();
			this.ckbUserDefinedField = new System.Windows.Forms.CheckBox();
			this.ckbExecutionTime = new System.Windows.Forms.CheckBox();
			this.editConOperations = new System.Windows.Forms.TextBox();
			this.ckbMaxRuns = new System.Windows.Forms.CheckBox();
			this.editMaxRuns = new System.Windows.Forms.TextBox();
			this.labMaxRuns = new System.Windows.Forms.Label();
			this.ckbMaxMachines = new System.Windows.Forms.CheckBox();
			this.editMaxMachines = new System.Windows.Forms.TextBox();
			this.labMaxMachines = new System.Windows.Forms.Label();
			this.labConOperations = new System.Windows.Forms.Label();
			this.generationTemplateDialogBindingSource = new CommonLibrary.Gui.BindingSourceEx( this.components );
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.bindingCollector = new CommonLibrary.Gui.BindingCollector( this.components );
			this.tabCtrl.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.licensingModelBindingSource)).BeginInit();
			this.gbActivationParams.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.serialNumberParamsBindingSource)).BeginInit();
			this.gbGeneralParams.SuspendLayout();
			this.tpExpParam.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tpRegionSettings.SuspendLayout();
			this.tpOther.SuspendLayout();
			this.gbRight.SuspendLayout();
			this.gbOtherParams.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.generationTemplateDialogBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingCollector)).BeginInit();
			this.SuspendLayout();
			// 
			// tabCtrl
			// 
			resources.ApplyResources( this.tabCtrl, "tabCtrl" );
			this.tabCtrl.Controls.Add( this.tpGeneral );
			this.tabCtrl.Controls.Add( this.tpExpParam );
			this.tabCtrl.Controls.Add( this.tpRegionSettings );
			this.tabCtrl.Controls.Add( this.tpOther );
			this.tabCtrl.Name = "tabCtrl";
			this.tabCtrl.SelectedIndex = 0;
			// 
			// tpGeneral
			// 
			resources.ApplyResources( this.tpGeneral, "tpGeneral" );
			this.tpGeneral.BackColor = System.Drawing.SystemColors.Control;
			this.tpGeneral.Controls.Add( this.labMandatoryFields );
			this.tpGeneral.Controls.Add( this.editComments );
			this.tpGeneral.Controls.Add( this.labComments );
			this.tpGeneral.Controls.Add( this.gbActivationParams );
			this.tpGeneral.Controls.Add( this.gbGeneralParams );
			this.tpGeneral.Name = "tpGeneral";
			// 
			// labMandatoryFields
			// 
			resources.ApplyResources( this.labMandatoryFields, "labMandatoryFields" );
			this.labMandatoryFields.Name = "labMandatoryFields";
			// 
			// editComments
			// 
			this.editComments.AcceptsReturn = true;
			resources.ApplyResources( this.editComments, "editComments" );
			this.editComments.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.licensingModelBindingSource, "Comments", true ) );
			this.editComments.Name = "editComments";
			// 
			// licensingModelBindingSource
			// 
			this.licensingModelBindingSource.DataSource = typeof( TeltaTix.SharedData.LicensingModel );
			// 
			// labComments
			// 
			resources.ApplyResources( this.labComments, "labComments" );
			this.labComments.Name = "labComments";
			// 
			// gbActivationParams
			// 
			resources.ApplyResources( this.gbActivationParams, "gbActivationParams" );
			this.gbActivationParams.Controls.Add( this.ckbTimeBetweenReact );
			this.gbActivationParams.Controls.Add( this.dhcTimeBetReactivation );
			this.gbActivationParams.Controls.Add( this.ckbTimeBetweenReactChangeField );
			this.gbActivationParams.Controls.Add( this.ckbMaxActivation );
			this.gbActivationParams.Controls.Add( this.editMaxActivation );
			this.gbActivationParams.Controls.Add( this.labMaxActivation );
			this.gbActivationParams.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbActivationParams.Name = "gbActivationParams";
			this.gbActivationParams.TabStop = false;
			// 
			// ckbTimeBetweenReact
			// 
			resources.ApplyResources( this.ckbTimeBetweenReact, "ckbTimeBetweenReact" );
			this.ckbTimeBetweenReact.Checked = true;
			this.ckbTimeBetweenReact.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckbTimeBetweenReact.Name = "ckbTimeBetweenReact";
			this.ckbTimeBetweenReact.UseVisualStyleBackColor = true;
			this.ckbTimeBetweenReact.CheckedChanged += new System.EventHandler( this.ckbTimeBetweenReact_CheckedChanged );
			// 
			// dhcTimeBetReactivation
			// 
			resources.ApplyResources( this.dhcTimeBetReactivation, "dhcTimeBetReactivation" );
			this.dhcTimeBetReactivation.DataBindings.Add( new System.Windows.Forms.Binding( "TotalTimePerMinutes", this.serialNumberParamsBindingSource, "TimeBetweenReactivationsMinutes", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0" ) );
			this.dhcTimeBetReactivation.Name = "dhcTimeBetReactivation";
			this.dhcTimeBetReactivation.TotalTimePerMinutes = ((ulong)(0u));
			// 
			// serialNumberParamsBindingSource
			// 
			this.serialNumberParamsBindingSource.DataSource = typeof( TeltaTix.SharedData.SerialNumberParams );
			// 
			// ckbTimeBetweenReactChangeField
			// 
			resources.ApplyResources( this.ckbTimeBetweenReactChangeField, "ckbTimeBetweenReactChangeField" );
			this.ckbTimeBetweenReactChangeField.Name = "ckbTimeBetweenReactChangeField";
			// 
			// ckbMaxActivation
			// 
			resources.ApplyResources( this.ckbMaxActivation, "ckbMaxActivation" );
			this.ckbMaxActivation.Name = "ckbMaxActivation";
			// 
			// editMaxActivation
			// 
			resources.ApplyResources( this.editMaxActivation, "editMaxActivation" );
			this.editMaxActivation.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.serialNumberParamsBindingSource, "MaxActivations", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "|r" ) );
			this.editMaxActivation.Name = "editMaxActivation";
			// 
			// labMaxActivation
			// 
			resources.ApplyResources( this.labMaxActivation, "labMaxActivation" );
			this.labMaxActivation.Name = "labMaxActivation";
			// 
			// gbGeneralParams
			// 
			resources.ApplyResources( this.gbGeneralParams, "gbGeneralParams" );
			this.gbGeneralParams.Controls.Add( this.labBindingLevel );
			this.gbGeneralParams.Controls.Add( this.labKeyType );
			this.gbGeneralParams.Controls.Add( this.cbBindingLevel );
			this.gbGeneralParams.Controls.Add( this.cbKeyType );
			this.gbGeneralParams.Controls.Add( this.ckbBindingLevel );
			this.gbGeneralParams.Controls.Add( this.ckbKeyType );
			this.gbGeneralParams.Controls.Add( this.editName );
			this.gbGeneralParams.Controls.Add( this.labName );
			this.gbGeneralParams.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbGeneralParams.Name = "gbGeneralParams";
			this.gbGeneralParams.TabStop = false;
			// 
			// labBindingLevel
			// 
			resources.ApplyResources( this.labBindingLevel, "labBindingLevel" );
			this.labBindingLevel.Name = "labBindingLevel";
			// 
			// labKeyType
			// 
			resources.ApplyResources( this.labKeyType, "labKeyType" );
			this.labKeyType.Name = "labKeyType";
			// 
			// cbBindingLevel
			// 
			resources.ApplyResources( this.cbBindingLevel, "cbBindingLevel" );
			this.cbBindingLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBindingLevel.Items.AddRange( new object[] {
            resources.GetString("cbBindingLevel.Items"),
            resources.GetString("cbBindingLevel.Items1"),
            resources.GetString("cbBindingLevel.Items2"),
            resources.GetString("cbBindingLevel.Items3") } );
			this.cbBindingLevel.Name = "cbBindingLevel";
			// 
			// cbKeyType
			// 
			resources.ApplyResources( this.cbKeyType, "cbKeyType" );
			this.cbKeyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbKeyType.Items.AddRange( new object[] {
            resources.GetString("cbKeyType.Items"),
            resources.GetString("cbKeyType.Items1")} );
			this.cbKeyType.Name = "cbKeyType";
			// 
			// ckbBindingLevel
			// 
			resources.ApplyResources( this.ckbBindingLevel, "ckbBindingLevel" );
			this.ckbBindingLevel.Name = "ckbBindingLevel";
			// 
			// ckbKeyType
			// 
			resources.ApplyResources( this.ckbKeyType, "ckbKeyType" );
			this.ckbKeyType.Name = "ckbKeyType";
			// 
			// editName
			// 
			resources.ApplyResources( this.editName, "editName" );
			this.editName.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.licensingModelBindingSource, "Name", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "|r" ) );
			this.editName.Name = "editName";
			// 
			// labName
			// 
			resources.ApplyResources( this.labName, "labName" );
			this.labName.Name = "labName";
			// 
			// tpExpParam
			// 
			resources.ApplyResources( this.tpExpParam, "tpExpParam" );
			this.tpExpParam.BackColor = System.Drawing.SystemColors.Control;
			this.tpExpParam.Controls.Add( this.groupBox1 );
			this.tpExpParam.Name = "tpExpParam";
			// 
			// groupBox1
			// 
			resources.ApplyResources( this.groupBox1, "groupBox1" );
			this.groupBox1.Controls.Add( this.ckbSNLifetime );
			this.groupBox1.Controls.Add( this.ckbLLifeTimeChangeField );
			this.groupBox1.Controls.Add( this.dhcLLifeTime );
			this.groupBox1.Controls.Add( this.dhcSNLifeTime );
			this.groupBox1.Controls.Add( this.dtpLDeadline );
			this.groupBox1.Controls.Add( this.dtpLBirthdate );
			this.groupBox1.Controls.Add( this.chkActEndDate );
			this.groupBox1.Controls.Add( this.chkActStartDate );
			this.groupBox1.Controls.Add( this.ckbLicenseLifetime );
			this.groupBox1.Controls.Add( this.ckbLBirthdate );
			this.groupBox1.Controls.Add( this.ckbSNLifetimeChangeField );
			this.groupBox1.Controls.Add( this.ckbLDeadline );
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ckbSNLifetime
			// 
			resources.ApplyResources( this.ckbSNLifetime, "ckbSNLifetime" );
			this.ckbSNLifetime.Checked = true;
			this.ckbSNLifetime.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckbSNLifetime.Name = "ckbSNLifetime";
			this.ckbSNLifetime.UseVisualStyleBackColor = true;
			this.ckbSNLifetime.CheckedChanged += new System.EventHandler( this.ckbSNLifetime_CheckedChanged );
			// 
			// ckbLLifeTimeChangeField
			// 
			resources.ApplyResources( this.ckbLLifeTimeChangeField, "ckbLLifeTimeChangeField" );
			this.ckbLLifeTimeChangeField.Name = "ckbLLifeTimeChangeField";
			this.ckbLLifeTimeChangeField.UseVisualStyleBackColor = true;
			// 
			// dhcLLifeTime
			// 
			resources.ApplyResources( this.dhcLLifeTime, "dhcLLifeTime" );
			this.dhcLLifeTime.DataBindings.Add( new System.Windows.Forms.Binding( "TotalTimePerMinutes", this.serialNumberParamsBindingSource, "LicenseLifetimeMinutes", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0" ) );
			this.dhcLLifeTime.Name = "dhcLLifeTime";
			this.dhcLLifeTime.TotalTimePerMinutes = ((ulong)(0u));
			// 
			// dhcSNLifeTime
			// 
			resources.ApplyResources( this.dhcSNLifeTime, "dhcSNLifeTime" );
			this.dhcSNLifeTime.DataBindings.Add( new System.Windows.Forms.Binding( "TotalTimePerMinutes", this.serialNumberParamsBindingSource, "SnLifetimeMinutes", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0" ) );
			this.dhcSNLifeTime.Name = "dhcSNLifeTime";
			this.dhcSNLifeTime.TotalTimePerMinutes = ((ulong)(0u));
			// 
			// dtpLDeadline
			// 
			resources.ApplyResources( this.dtpLDeadline, "dtpLDeadline" );
			this.dtpLDeadline.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpLDeadline.Name = "dtpLDeadline";
			this.dtpLDeadline.NullValueString = "";
			this.dtpLDeadline.Value = new System.DateTime( 2007, 2, 14, 0, 0, 0, 0 );
			this.dtpLDeadline.ValueUnsafe = ((object)(new System.DateTime( ((long)(0)) )));
			this.dtpLDeadline.ValueIsNullChanged += new System.EventHandler( this.dtpLDeadline_ValueIsNullChanged );
			// 
			// dtpLBirthdate
			// 
			resources.ApplyResources( this.dtpLBirthdate, "dtpLBirthdate" );
			this.dtpLBirthdate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpLBirthdate.Name = "dtpLBirthdate";
			this.dtpLBirthdate.NullValueString = "";
			this.dtpLBirthdate.Value = new System.DateTime( 2007, 2, 14, 0, 0, 0, 0 );
			this.dtpLBirthdate.ValueUnsafe = ((object)(new System.DateTime( ((long)(0)) )));
			this.dtpLBirthdate.ValueIsNullChanged += new System.EventHandler( this.dtpLBirthdate_ValueIsNullChanged );
			// 
			// chkActEndDate
			// 
			resources.ApplyResources( this.chkActEndDate, "chkActEndDate" );
			this.chkActEndDate.Name = "chkActEndDate";
			this.chkActEndDate.CheckedChanged += new System.EventHandler( this.chkActEndDate_CheckedChanged );
			// 
			// chkActStartDate
			// 
			resources.ApplyResources( this.chkActStartDate, "chkActStartDate" );
			this.chkActStartDate.Name = "chkActStartDate";
			this.chkActStartDate.CheckedChanged += new System.EventHandler( this.chkActStartDate_CheckedChanged );
			// 
			// ckbLicenseLifetime
			// 
			resources.ApplyResources( this.ckbLicenseLifetime, "ckbLicenseLifetime" );
			this.ckbLicenseLifetime.Checked = true;
			this.ckbLicenseLifetime.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckbLicenseLifetime.Name = "ckbLicenseLifetime";
			this.ckbLicenseLifetime.CheckedChanged += new System.EventHandler( this.ckbLicenseLifetime_CheckedChanged );
			// 
			// ckbLBirthdate
			// 
			resources.ApplyResources( this.ckbLBirthdate, "ckbLBirthdate" );
			this.ckbLBirthdate.Name = "ckbLBirthdate";
			// 
			// ckbSNLifetimeChangeField
			// 
			resources.ApplyResources( this.ckbSNLifetimeChangeField, "ckbSNLifetimeChangeField" );
			this.ckbSNLifetimeChangeField.Name = "ckbSNLifetimeChangeField";
			// 
			// ckbLDeadline
			// 
			resources.ApplyResources( this.ckbLDeadline, "ckbLDeadline" );
			this.ckbLDeadline.Name = "ckbLDeadline";
			// 
			// tpRegionSettings
			// 
			resources.ApplyResources( this.tpRegionSettings, "tpRegionSettings" );
			this.tpRegionSettings.BackColor = System.Drawing.SystemColors.Control;
			this.tpRegionSettings.Controls.Add( this.ckbRegSettings );
			this.tpRegionSettings.Controls.Add( this.labAvailable );
			this.tpRegionSettings.Controls.Add( this.labSelected );
			this.tpRegionSettings.Controls.Add( this.btnAdd );
			this.tpRegionSettings.Controls.Add( this.btnRemove );
			this.tpRegionSettings.Controls.Add( this.lvAvailable );
			this.tpRegionSettings.Controls.Add( this.lvSelected );
			this.tpRegionSettings.Name = "tpRegionSettings";
			// 
			// ckbRegSettings
			// 
			resources.ApplyResources( this.ckbRegSettings, "ckbRegSettings" );
			this.ckbRegSettings.BackColor = System.Drawing.SystemColors.Control;
			this.ckbRegSettings.Name = "ckbRegSettings";
			this.ckbRegSettings.UseVisualStyleBackColor = false;
			// 
			// labAvailable
			// 
			resources.ApplyResources( this.labAvailable, "labAvailable" );
			this.labAvailable.Name = "labAvailable";
			// 
			// labSelected
			// 
			resources.ApplyResources( this.labSelected, "labSelected" );
			this.labSelected.Name = "labSelected";
			// 
			// btnAdd
			// 
			resources.ApplyResources( this.btnAdd, "btnAdd" );
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Click += new System.EventHandler( this.btnAdd_Click );
			// 
			// btnRemove
			// 
			resources.ApplyResources( this.btnRemove, "btnRemove" );
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Click += new System.EventHandler( this.btnRemove_Click );
			// 
			// lvAvailable
			// 
			resources.ApplyResources( this.lvAvailable, "lvAvailable" );
			this.lvAvailable.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2} );
			this.lvAvailable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvAvailable.HideSelection = false;
			this.lvAvailable.Name = "lvAvailable";
			this.lvAvailable.ShowItemToolTips = true;
			this.lvAvailable.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvAvailable.UseCompatibleStateImageBehavior = false;
			this.lvAvailable.View = System.Windows.Forms.View.Details;
			this.lvAvailable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.lvAvailable_MouseDoubleClick );
			// 
			// columnHeader2
			// 
			resources.ApplyResources( this.columnHeader2, "columnHeader2" );
			// 
			// lvSelected
			// 
			resources.ApplyResources( this.lvSelected, "lvSelected" );
			this.lvSelected.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader} );
			this.lvSelected.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvSelected.HideSelection = false;
			this.lvSelected.Name = "lvSelected";
			this.lvSelected.ShowItemToolTips = true;
			this.lvSelected.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvSelected.UseCompatibleStateImageBehavior = false;
			this.lvSelected.View = System.Windows.Forms.View.Details;
			this.lvSelected.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.lvSelected_MouseDoubleClick );
			// 
			// columnHeader
			// 
			resources.ApplyResources( this.columnHeader, "columnHeader" );
			// 
			// tpOther
			// 
			resources.ApplyResources( this.tpOther, "tpOther" );
			this.tpOther.BackColor = System.Drawing.SystemColors.Control;
			this.tpOther.Controls.Add( this.gbRight );
			this.tpOther.Controls.Add( this.gbOtherParams );
			this.tpOther.Name = "tpOther";
			// 
			// gbRight
			// 
			resources.ApplyResources( this.gbRight, "gbRight" );
			this.gbRight.Controls.Add( this.clbFeatures );
			this.gbRight.Controls.Add( this.ckbFeatures );
			this.gbRight.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbRight.Name = "gbRight";
			this.gbRight.TabStop = false;
			// 
			// clbFeatures
			// 
			resources.ApplyResources( this.clbFeatures, "clbFeatures" );
			this.clbFeatures.CheckOnClick = true;
			this.clbFeatures.Name = "clbFeatures";
			// 
			// ckbFeatures
			// 
			resources.ApplyResources( this.ckbFeatures, "ckbFeatures" );
			this.ckbFeatures.Name = "ckbFeatures";
			// 
			// gbOtherParams
			// 
			resources.ApplyResources( this.gbOtherParams, "gbOtherParams" );
			this.gbOtherParams.Controls.Add( this.editUserDefinedField );
			this.gbOtherParams.Controls.Add( this.labUserDefinedField );
			this.gbOtherParams.Controls.Add( this.ckbUserDefinedField );
			this.gbOtherParams.Controls.Add( this.ckbExecutionTime );
			this.gbOtherParams.Controls.Add( this.editConOperations );
			this.gbOtherParams.Controls.Add( this.ckbMaxRuns );
			this.gbOtherParams.Controls.Add( this.editMaxRuns );
			this.gbOtherParams.Controls.Add( this.labMaxRuns );
			this.gbOtherParams.Controls.Add( this.ckbMaxMachines );
			this.gbOtherParams.Controls.Add( this.editMaxMachines );
			this.gbOtherParams.Controls.Add( this.labMaxMachines );
			this.gbOtherParams.Controls.Add( this.labConOperations );
			this.gbOtherParams.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbOtherParams.Name = "gbOtherParams";
			this.gbOtherParams.TabStop = false;
			// 
			// editUserDefinedField
			// 
			this.editUserDefinedField.AcceptsReturn = true;
			resources.ApplyResources( this.editUserDefinedField, "editUserDefinedField" );
			this.editUserDefinedField.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.serialNumberParamsBindingSource, "UserDefinedValue", true ) );
			this.editUserDefinedField.Name = "editUserDefinedField";
			// 
			// labUserDefinedField
			// 
			resources.ApplyResources( this.labUserDefinedField, "labUserDefinedField" );
			this.labUserDefinedField.Name = "labUserDefinedField";
			// 
			// ckbUserDefinedField
			// 
			resources.ApplyResources( this.ckbUserDefinedField, "ckbUserDefinedField" );
			this.ckbUserDefinedField.Name = "ckbUserDefinedField";
			// 
			// ckbExecutionTime
			// 
			resources.ApplyResources( this.ckbExecutionTime, "ckbExecutionTime" );
			this.ckbExecutionTime.Name = "ckbExecutionTime";
			// 
			// editConOperations
			// 
			resources.ApplyResources( this.editConOperations, "editConOperations" );
			this.editConOperations.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.serialNumberParamsBindingSource, "ExecutionTimeMinutes", true ) );
			this.editConOperations.Name = "editConOperations";
			// 
			// ckbMaxRuns
			// 
			resources.ApplyResources( this.ckbMaxRuns, "ckbMaxRuns" );
			this.ckbMaxRuns.Name = "ckbMaxRuns";
			// 
			// editMaxRuns
			// 
			resources.ApplyResources( this.editMaxRuns, "editMaxRuns" );
			this.editMaxRuns.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.serialNumberParamsBindingSource, "RunCount", true ) );
			this.editMaxRuns.Name = "editMaxRuns";
			// 
			// labMaxRuns
			// 
			resources.ApplyResources( this.labMaxRuns, "labMaxRuns" );
			this.labMaxRuns.Name = "labMaxRuns";
			// 
			// ckbMaxMachines
			// 
			resources.ApplyResources( this.ckbMaxMachines, "ckbMaxMachines" );
			this.ckbMaxMachines.Name = "ckbMaxMachines";
			// 
			// editMaxMachines
			// 
			resources.ApplyResources( this.editMaxMachines, "editMaxMachines" );
			this.editMaxMachines.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this.serialNumberParamsBindingSource, "MachineCount", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged ) );
			this.editMaxMachines.Name = "editMaxMachines";
			// 
			// labMaxMachines
			// 
			resources.ApplyResources( this.labMaxMachines, "labMaxMachines" );
			this.labMaxMachines.Name = "labMaxMachines";
			// 
			// labConOperations
			// 
			resources.ApplyResources( this.labConOperations, "labConOperations" );
			this.labConOperations.Name = "labConOperations";
			// 
			// generationTemplateDialogBindingSource
			// 
			this.generationTemplateDialogBindingSource.DataSource = typeof( GenerationTemplateDialog );
			// 
			// btnOk
			// 
			resources.ApplyResources( this.btnOk, "btnOk" );
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler( this.btnOk_Click );
			// 
			// btnCancel
			// 
			resources.ApplyResources( this.btnCancel, "btnCancel" );
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// bindingCollector
			// 
			this.bindingCollector.HostingControl = this;
			// 
			// GenerationTemplateDialog
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add( this.btnOk );
			this.Controls.Add( this.btnCancel );
			this.Controls.Add( this.tabCtrl );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GenerationTemplateDialog";
			this.ShowInTaskbar = false;
			this.tabCtrl.ResumeLayout( false );
			this.tpGeneral.ResumeLayout( false );
			this.tpGeneral.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.licensingModelBindingSource)).EndInit();
			this.gbActivationParams.ResumeLayout( false );
			this.gbActivationParams.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.serialNumberParamsBindingSource)).EndInit();
			this.gbGeneralParams.ResumeLayout( false );
			this.gbGeneralParams.PerformLayout();
			this.tpExpParam.ResumeLayout( false );
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.tpRegionSettings.ResumeLayout( false );
			this.tpOther.ResumeLayout( false );
			this.gbRight.ResumeLayout( false );
			this.gbOtherParams.ResumeLayout( false );
			this.gbOtherParams.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.generationTemplateDialogBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingCollector)).EndInit();
			this.ResumeLayout( false );

		}

		/// <summary>
		/// The components container holds the binding sources and the binding collector, so
		/// disposing it releases them.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
