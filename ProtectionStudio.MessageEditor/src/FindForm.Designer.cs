namespace ProtectionStudio.MessageEditor
{
	partial class FindForm
	{
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindForm));
			this.btnFind = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tbWhatFind = new System.Windows.Forms.TextBox();
			this.lblWhatFind = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnFind
			// 
			resources.ApplyResources(this.btnFind, "btnFind");
			this.btnFind.Name = "btnFind";
			this.btnFind.TabStop = false;
			this.btnFind.UseVisualStyleBackColor = true;
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tbWhatFind
			// 
			resources.ApplyResources(this.tbWhatFind, "tbWhatFind");
			this.tbWhatFind.Name = "tbWhatFind";
			this.tbWhatFind.TextChanged += new System.EventHandler(this.tbWhatFind_TextChanged);
			// 
			// lblWhatFind
			// 
			resources.ApplyResources(this.lblWhatFind, "lblWhatFind");
			this.lblWhatFind.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblWhatFind.Name = "lblWhatFind";
			this.lblWhatFind.UseCompatibleTextRendering = true;
			// 
			// FindForm
			// 
			this.AcceptButton = this.btnFind;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.lblWhatFind);
			this.Controls.Add(this.tbWhatFind);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnFind);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindForm";
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FindForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox tbWhatFind;
		private System.Windows.Forms.Label lblWhatFind;
	}
}
