/*
 * Shows the About dialog, with a localized title and a version label built from the application's
 * product version.
 */
using System.Windows.Forms;

namespace ProtectionStudio.MessageEditor
{
	public partial class AboutForm : Form
	{
		public AboutForm()
		{
			InitializeComponent();
			this.Text = ResManager.GetString("aboutMessageEditor");
			lblVersion.Text = ResManager.GetString("aboutVersion") + Application.ProductVersion;
		}
	}
}
