/*
 * Dialog for editing four string entries of a ComplexField: the activation page, the deactivation
 * page and the displayed form of each. The caller assigns ManualField, whose setter copies each
 * non-null entry into its text box. Pressing OK writes the trimmed text back into that same field
 * object and marks blank entries as null. Layout and captions come from resources, and the
 * constructor hides the deactivation group when the workspace schema name contains "ASProtect".
 */
#region Using directives

using System;
using System.Text;
using System.Windows.Forms;
using Interfaces.ProtectionSchema;
using System.Threading;
#endregion

namespace ProtectionStudio.Services.FilesProtectionServices
{
	public class ActivationPagePropertiesDialog : Form
	{
		private GroupBox gbActivationParams;
		private TextBox eActivation;
		private Label labActivation;
		private TextBox eActivationDisplayed;
		private Label labActivationDisplaed;
		private GroupBox gbDeactivationParams;
		private TextBox eDeactivationDisplayed;
		private Label lavDeactivationDisplayed;
		private TextBox eDeactivation;
		private Label labDeactivation;
		private Button btnCancel;
		private Button btnOK;
		/// <summary>
		/// Set only through ManualField; btnOK_Click reads it without a null check, so ManualField
		/// must be assigned before the dialog can be confirmed.
		/// </summary>
		private ComplexField m_Field;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationPagePropertiesDialog));
			this.gbActivationParams = new System.Windows.Forms.GroupBox();
			this.eActivationDisplayed = new System.Windows.Forms.TextBox();
			this.labActivationDisplaed = new System.Windows.Forms.Label();
			this.eActivation = new System.Windows.Forms.TextBox();
			this.labActivation = new System.Windows.Forms.Label();
			this.gbDeactivationParams = new System.Windows.Forms.GroupBox();
			this.eDeactivationDisplayed = new System.Windows.Forms.TextBox();
			this.lavDeactivationDisplayed = new System.Windows.Forms.Label();
			this.eDeactivation = new System.Windows.Forms.TextBox();
			this.labDeactivation = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbActivationParams.SuspendLayout();
			this.gbDeactivationParams.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbActivationParams
			// 
			resources.ApplyResources(this.gbActivationParams, "gbActivationParams");
			this.gbActivationParams.Controls.Add(this.eActivationDisplayed);
			this.gbActivationParams.Controls.Add(this.labActivationDisplaed);
			this.gbActivationParams.Controls.Add(this.eActivation);
			this.gbActivationParams.Controls.Add(this.labActivation);
			this.gbActivationParams.Name = "gbActivationParams";
			this.gbActivationParams.TabStop = false;
			// 
			// eActivationDisplayed
			// 
			resources.ApplyResources(this.eActivationDisplayed, "eActivationDisplayed");
			this.eActivationDisplayed.Name = "eActivationDisplayed";
			// 
			// labActivationDisplaed
			// 
			resources.ApplyResources(this.labActivationDisplaed, "labActivationDisplaed");
			this.labActivationDisplaed.Name = "labActivationDisplaed";
			// 
			// eActivation
			// 
			resources.ApplyResources(this.eActivation, "eActivation");
			this.eActivation.Name = "eActivation";
			// 
			// labActivation
			// 
			resources.ApplyResources(this.labActivation, "labActivation");
			this.labActivation.Name = "labActivation";
			// 
			// gbDeactivationParams
			// 
			resources.ApplyResources(this.gbDeactivationParams, "gbDeactivationParams");
			this.gbDeactivationParams.Controls.Add(this.eDeactivationDisplayed);
			this.gbDeactivationParams.Controls.Add(this.lavDeactivationDisplayed);
			this.gbDeactivationParams.Controls.Add(this.eDeactivation);
			this.gbDeactivationParams.Controls.Add(this.labDeactivation);
			this.gbDeactivationParams.Name = "gbDeactivationParams";
			this.gbDeactivationParams.TabStop = false;
			// 
			// eDeactivationDisplayed
			// 
			resources.ApplyResources(this.eDeactivationDisplayed, "eDeactivationDisplayed");
			this.eDeactivationDisplayed.Name = "eDeactivationDisplayed";
			// 
			// lavDeactivationDisplayed
			// 
			resources.ApplyResources(this.lavDeactivationDisplayed, "lavDeactivationDisplayed");
			this.lavDeactivationDisplayed.Name = "lavDeactivationDisplayed";
			// 
			// eDeactivation
			// 
			resources.ApplyResources(this.eDeactivation, "eDeactivation");
			this.eDeactivation.Name = "eDeactivation";
			// 
			// labDeactivation
			// 
			resources.ApplyResources(this.labDeactivation, "labDeactivation");
			this.labDeactivation.Name = "labDeactivation";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ActivationPagePropertiesDialog
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.gbDeactivationParams);
			this.Controls.Add(this.gbActivationParams);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActivationPagePropertiesDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.gbActivationParams.ResumeLayout(false);
			this.gbActivationParams.PerformLayout();
			this.gbDeactivationParams.ResumeLayout(false);
			this.gbDeactivationParams.PerformLayout();
			this.ResumeLayout(false);
		}
		private System.ComponentModel.IContainer components = null;

		public ActivationPagePropertiesDialog()
		{
			// The UI culture is switched before InitializeComponent so that ApplyResources loads
			// captions for Application.CurrentCulture.
			Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
			
			InitializeComponent();
			// For these schemas the deactivation group is hidden, the form is shortened and a
			// separate title resource is used. Hidden boxes still keep whatever ManualField
			// loaded, and OK writes that back.
			if (Controller.WorkspaceDescriptor.SchemaName.Contains("ASProtect"))
			{
				gbDeactivationParams.Visible = false;
				this.Height = 165;
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationPagePropertiesDialog));
				this.Text = resources.GetString("$this.Text_asp");
			}
			
		}

		public ComplexField ManualField
		{
			set
			{
				// Entries that are null leave their text box at its designer value instead of
				// clearing it.
				m_Field = value;
				StringField field = m_Field.GetStringField("ActivationPage");
				if (!field.IsNull)
					eActivation.Text = field.Value;

				field = m_Field.GetStringField("ActivationPageDisplayed");
				if (!field.IsNull)
					eActivationDisplayed.Text = field.Value;

				field = m_Field.GetStringField("DeactivationPage");
				if (!field.IsNull)
					eDeactivation.Text = field.Value;

				field = m_Field.GetStringField("DeactivationPageDisplayed");
				if (!field.IsNull)
					eDeactivationDisplayed.Text = field.Value;
			}
		}

		/// <summary>
		/// Runs before the dialog closes with DialogResult.OK, which btnOK carries. The edits go
		/// straight into m_Field, so nothing is written when the dialog is cancelled.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Only space characters are trimmed, so a box holding just a tab is stored as a tab.
			string str = eActivation.Text.Trim(' ');
			if (str != string.Empty)
				m_Field.GetStringField("ActivationPage").Value = str;
			else
				m_Field.GetStringField("ActivationPage").IsNull = true;

			str = eActivationDisplayed.Text.Trim(' ');
			if (str != string.Empty)
				m_Field.GetStringField("ActivationPageDisplayed").Value = str;
			else
				m_Field.GetStringField("ActivationPageDisplayed").IsNull = true;
			
			str = eDeactivation.Text.Trim(' ');
			if (str != string.Empty)
				m_Field.GetStringField("DeactivationPage").Value = str;
			else
				m_Field.GetStringField("DeactivationPage").IsNull = true;

			str = eDeactivationDisplayed.Text.Trim(' ');
			if (str != string.Empty)
				m_Field.GetStringField("DeactivationPageDisplayed").Value = str;
			else
				m_Field.GetStringField("DeactivationPageDisplayed").IsNull = true;
		}

	}
}
