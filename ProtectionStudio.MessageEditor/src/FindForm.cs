/*
 * Find dialog that passes the lower-cased search text to the editor's FindNext and calls the
 * caller's callback when it closes. m_UseNextNode is false after each text change and true after a
 * successful find, which lets FindNext tell a first search from later ones, and the button label
 * switches from find-first to find-next to match. A failed search leaves the flag as it was.
 */
using System;
using System.Windows.Forms;
using ProtectionStudio.MessageEditor.Properties;

namespace ProtectionStudio.MessageEditor
{
	public partial class FindForm : Form
	{
		IEditor m_Editor;
		MainForm.OnCloseFind m_OnCloseForm;

		bool m_UseNextNode = false;

		public FindForm(IEditor editor, MainForm.OnCloseFind onCloseFind)
		{
			InitializeComponent();

			m_Editor = editor;
			m_OnCloseForm = onCloseFind;
		}

		private void tbWhatFind_TextChanged(object sender, EventArgs e)
		{
			btnFind.Enabled = (tbWhatFind.Text.Length > 0);
			m_UseNextNode = false;
			btnFind.Text = ResManager.GetString("findFirst");
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			if (!m_Editor.FindNext(tbWhatFind.Text.ToLower(), m_UseNextNode))
			{
				MessageBox.Show(string.Format(ResManager.GetString("cannotFind"), tbWhatFind.Text),
					ResManager.GetString("productName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			else
			{
				m_UseNextNode = true;
				btnFind.Text = ResManager.GetString("findNext");
			}
		}

		private void FindForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (m_OnCloseForm != null) m_OnCloseForm();
		}
	}
}
