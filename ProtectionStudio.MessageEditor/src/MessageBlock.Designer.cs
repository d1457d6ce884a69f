namespace ProtectionStudio.MessageEditor
{
	partial class MessageBlock
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cbTodo = new System.Windows.Forms.CheckBox();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.tbMessage = new RichTextBoxEx();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// cbTodo
			// 
			this.cbTodo.AutoSize = true;
			this.cbTodo.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbTodo.Location = new System.Drawing.Point(6, 4);
			this.cbTodo.Name = "cbTodo";
			this.cbTodo.Size = new System.Drawing.Size(51, 17);
			this.cbTodo.TabIndex = 1;
			this.cbTodo.Text = "Todo";
			this.cbTodo.UseVisualStyleBackColor = true;
			this.cbTodo.CheckedChanged += new System.EventHandler(this.cbTodo_CheckedChanged);
			// 
			// lblLanguage
			// 
			this.lblLanguage.AutoSize = true;
			this.lblLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblLanguage.Location = new System.Drawing.Point(63, 5);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(41, 13);
			this.lblLanguage.TabIndex = 2;
			this.lblLanguage.Text = "English";
			// 
			// tbMessage
			// 
			this.tbMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tbMessage.HideSelection = false;
			this.tbMessage.Location = new System.Drawing.Point(6, 27);
			this.tbMessage.Name = "tbMessage";
			this.tbMessage.Size = new System.Drawing.Size(431, 113);
			this.tbMessage.TabIndex = 3;
			this.tbMessage.Text = "";
			this.tbMessage.Validating += new System.ComponentModel.CancelEventHandler(this.tbMessage_Validating);
			this.tbMessage.TextChanged += new System.EventHandler(this.tbMessage_TextChanged);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// MessageBlock
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tbMessage);
			this.Controls.Add(this.lblLanguage);
			this.Controls.Add(this.cbTodo);
			this.Name = "MessageBlock";
			this.Size = new System.Drawing.Size(440, 154);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		private System.Windows.Forms.CheckBox cbTodo;
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private RichTextBoxEx tbMessage;
	}
}
