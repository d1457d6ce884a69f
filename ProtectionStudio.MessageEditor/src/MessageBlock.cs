using System;
using System.Windows.Forms;
using System.Resources;

namespace ProtectionStudio.MessageEditor
{
	/// <summary>
	/// Description of MessageBlock.
	/// </summary>
	public partial class MessageBlock : UserControl
	{
		public event MessageTextChanged OnMessageTextChanged;
		public event MessageTodoChanged OnMessageTodoChanged;
		
		public delegate void MessageTextChanged (string languageCompactName, string messageText);
		public delegate void MessageTodoChanged (string languageCompactName, bool todoChecked);
		
		private IEditor m_Editor     = null;
		private string  m_LanguageCompactName;
		
		private bool  m_EventsEnabled = true;
		
		public MessageBlock (IEditor editor) : base ()
		{
			InitializeComponent ();
			m_Editor = editor;
		}
		
		public bool Todo
		{
			get
			{
				return cbTodo.Checked;
			}
			set
			{
				cbTodo.Checked = value;
			}
		}
		
		public string Message
		{
			get
			{
				// A line break typed in the box becomes the text \r\n in the returned value, and
				// the setter turns that text back into a line break, so "a", newline, "b" reads
				// back as a\r\nb.
				return tbMessage.Text.Replace (Environment.NewLine, "\\r\\n");
			}
			set
			{
				tbMessage.Text = value.Replace ("\\r\\n", Environment.NewLine);
			}
		}
		
		public string Caption
		{
			get {
				return lblLanguage.Text;
			}
			set {
				lblLanguage.Text = value;
			}
		}
		
		public string LanguageCompactName
		{
			get {
				return m_LanguageCompactName;
			}
			set {
				m_LanguageCompactName = value;
			}
		}
		
		public bool EventsEnabled
		{
			get {
				return m_EventsEnabled;
			}
			set {
				m_EventsEnabled = value;
			}
		}
		
		void cbTodo_CheckedChanged(object sender, EventArgs e)
		{
			if (EventsEnabled && OnMessageTodoChanged != null)
			  OnMessageTodoChanged (m_LanguageCompactName, Todo);
		}
		
		void tbMessage_TextChanged(object sender, EventArgs e)
		{
			if (EventsEnabled && OnMessageTextChanged != null)
			  OnMessageTextChanged (m_LanguageCompactName, Message);
			// Runs validation on every keystroke, not only when focus leaves; passing null for the
			// event args is why the handler checks e before setting Cancel.
			tbMessage_Validating (null, null);
		}
		
		void tbMessage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!Validator.IsValidMessageText (tbMessage.Text))
			{
				// When called from the Validating event, cancelling keeps focus in the invalid box
				// while the editor stays locked.
				if (e != null) e.Cancel = true;
				m_Editor.LockControls ();
				errorProvider.SetError (tbMessage, ResManager.GetString ("invalidValue"));
			}
			else
			{
				errorProvider.SetError (tbMessage, string.Empty);
				m_Editor.UnlockControls ();
			}
		}

		public void SelectText (int index, int length)
		{
			tbMessage.SelectionStart  = index;
			tbMessage.SelectionLength = length;
		}
	}
}
