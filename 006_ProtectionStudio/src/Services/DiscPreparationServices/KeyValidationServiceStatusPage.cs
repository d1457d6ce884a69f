using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CommonLibrary;

namespace ProtectionStudio.Services.DiscPreparationServices
{
	/// <summary>
	/// KeyValidationServiceStatusPage 
	/// </summary>
	public class KeyValidationServiceStatusPage : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private string m_Id = string.Empty;
		public KeyValidationServiceStatusPage(string id)
		{
			System.Threading.Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;
			InitializeComponent();
			
			Log.NewLogEvent += new Log.OnLogDebugEvent(OnNewLogEvent);
			m_Id = id;
		}

		private void OnNewLogEvent(Log.LogEventArgs arg)
		{
			// The log event carries messages for every process, so only those matching this page's
			// id are shown.
			if (m_Id != arg.ProcessId) return;
			// The category's numeric value is used directly as an ARGB colour.
			Color displayColor = Color.FromArgb((int)arg.MessageCategory);

            // Events may come from a worker thread; Invoke blocks it until the line is appended on
            // the UI thread.
            if (rtbInformation.InvokeRequired)
			{
				OnNewMessageAdd method = new OnNewMessageAdd(NewInfoReceiveFunc);
				this.Invoke(method, new object[] { arg.Message, displayColor });
			}
			else
			{
				NewInfoReceiveFunc(arg.Message, displayColor);
			}
			arg.Handled = true;
		}

        private void NewInfoReceiveFunc(string message, Color textColor)
        {
            // Put the caret at the end so the colour applies only to the new line.
            rtbInformation.Select(rtbInformation.Text.Length, 0);
            rtbInformation.SelectionColor = textColor;
            rtbInformation.SelectedText = message + '\n';
        }

        private System.Windows.Forms.RichTextBox rtbInformation;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.rtbInformation = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtbInformation
            // 
            this.rtbInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbInformation.BackColor = System.Drawing.SystemColors.Window;
            this.rtbInformation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbInformation.HideSelection = false;
            this.rtbInformation.Location = new System.Drawing.Point(8, 8);
            this.rtbInformation.Name = "rtbInformation";
            this.rtbInformation.ReadOnly = true;
            this.rtbInformation.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.rtbInformation.Size = new System.Drawing.Size(520, 189);
            this.rtbInformation.TabIndex = 5;
            this.rtbInformation.Text = "";
            // 
            // KeyValidationServiceStatusPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtbInformation);
            this.Name = "KeyValidationServiceStatusPage";
            this.Size = new System.Drawing.Size(536, 200);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
