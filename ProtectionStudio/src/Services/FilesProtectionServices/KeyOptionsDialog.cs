/*
 * Builds a two-column table of caption and text box rows for a trial field's key limits and
 * nag-screen thresholds, and binds each box to its UInt64Field through AttachControl. Rows are
 * created when Field is assigned, so DisableControls must be set first to make the key-limit boxes
 * read-only. The nag rows are always editable. OK and Cancel only set the dialog result.
 */
using System.Windows.Forms;
using Interfaces.ProtectionSchema;
using TeltaTix.SharedData;

namespace ProtectionStudio.Services.FilesProtectionServices
{
	/// <summary>
	/// Edits the trial key limits and the nag screen thresholds of a TrialPeriod field.
	/// </summary>
	internal class KeyOptionsDialog : Form
	{
		/// <summary>
		/// Paths passed to GetUInt64Field on the assigned field; the array order is the row order
		/// in the table.
		/// </summary>
		private static readonly string[] KeyFields = { "Key/LifeTimeLimit", "Key/ExecutionTimeLimit", "Key/NumberOfRunsLimit" };
		private static readonly string[] NagFields = { "NagScreen/NumberOfDaysBeforeLifeTimeExpiration", "NagScreen/NumberOfRunsBeforeExpiration", "NagScreen/NumberOfHoursBeforeExecutionTimeExpiration" };

		/// <summary>
		/// Shared by every AttachControl call and disposed together with the dialog.
		/// </summary>
		private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
		private TableLayoutPanel m_Table = new TableLayoutPanel();
		private bool m_DisableControls = false;

		public KeyOptionsDialog(FeatureCollection features)
		{
			Text = "Trial key options";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			m_Table.ColumnCount = 2;
			m_Table.Dock = DockStyle.Fill;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Controls.AddRange(new Control[] { cancel, ok });
			Controls.Add(m_Table);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new System.Drawing.Size(420, 220);
		}

		/// <summary>
		/// Key limits are read-only while the user key is kept under the local machine.
		/// </summary>
		public bool DisableControls
		{
			set { m_DisableControls = value; }
		}

		public ComplexField Field
		{
			set
			{
				// Key-limit rows come first, enabled unless DisableControls was set to true before
				// this assignment.
				foreach (string path in KeyFields)
					AddRow(value.GetUInt64Field(path), !m_DisableControls);
				foreach (string path in NagFields)
					AddRow(value.GetUInt64Field(path), true);
			}
		}

		private void AddRow(UInt64Field field, bool enabled)
		{
			Label label = new Label();
			label.Text = field.Name;
			label.AutoSize = true;
			TextBox edit = new TextBox();
			edit.Width = 150;
			edit.Enabled = enabled;
			field.AttachControl(edit, components);
			m_Table.Controls.Add(label);
			m_Table.Controls.Add(edit);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
