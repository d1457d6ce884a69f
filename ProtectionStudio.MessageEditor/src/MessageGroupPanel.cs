/*
 * Edits a message group through two text boxes whose handlers write straight into the group object
 * on every change. Assigning MessageGroup loads the boxes with the flag off, so the handlers copy
 * the values back and validate them without marking the editor changed. Later edits mark it
 * changed, and a name edit also renames the group's tree node. Each handler passes its check to
 * CheckValue, which locks or unlocks the editor through IEditor.
 */
using System.Windows.Forms;

namespace ProtectionStudio.MessageEditor
{
    /// <summary>
    /// Edits one MessageGroup: its name and its condition, checked the way MessagePanel checks a
    /// message.
    /// </summary>
    public class MessageGroupPanel : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblCondition;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.TextBox tbCondition;
        private System.Windows.Forms.ErrorProvider errorProvider;

        /// <summary>
        /// Starts as an empty group so the handlers have an object to write into before the setter
        /// is first used.
        /// </summary>
        private MessageGroup m_MessageGroup = new MessageGroup(string.Empty, string.Empty);
        private IEditor m_Editor;
        /// <summary>
        /// False while the MessageGroup setter loads the text boxes, so loading marks nothing
        /// changed.
        /// </summary>
        private bool m_RefreshTreeNodeText;

        public MessageGroupPanel(IEditor editor, bool readOnly)
        {
            InitializeComponent();

            m_Editor = editor;

            tbName.ReadOnly =
            tbCondition.ReadOnly = readOnly;
        }

        public MessageGroup MessageGroup
        {
            get { return m_MessageGroup; }
            set
            {
                // Setting the text boxes fires their TextChanged handlers, which also validate, so
                // a loaded invalid value locks the editor at once.
                m_RefreshTreeNodeText = false;
                m_MessageGroup = value;
                tbName.Text = m_MessageGroup.Name;
                tbCondition.Text = m_MessageGroup.Condition;
                m_RefreshTreeNodeText = true;
            }
        }

        private void tbName_TextChanged(object sender, System.EventArgs e)
        {
            // The group takes the text before validation, so an invalid name is stored too.
            m_MessageGroup.Name = tbName.Text;

            if (m_MessageGroup.TreeNode != null && m_RefreshTreeNodeText)
            {
                m_MessageGroup.TreeNode.Text = m_MessageGroup.Name;
                m_Editor.Changed = true;
            }

            CheckValue(tbName, Validator.IsValidMessageGroupName(tbName.Text));
        }

        private void tbCondition_TextChanged(object sender, System.EventArgs e)
        {
            m_MessageGroup.Condition = tbCondition.Text;

            if (m_RefreshTreeNodeText)
                m_Editor.Changed = true;

            CheckValue(tbCondition, Validator.IsValidMessageGroupCondition(tbCondition.Text));
        }

        /// <summary>
        /// An invalid value shows the error mark and locks the editor until it is corrected.
        /// </summary>
        private void CheckValue(Control control, bool valid)
        {
            if (!valid)
            {
                m_Editor.LockControls();
                errorProvider.SetError(control, ResManager.GetString("invalidValue"));
            }
            else
            {
                errorProvider.SetError(control, string.Empty);
                m_Editor.UnlockControls();
            }
        }

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.lblCondition = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbCondition = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.SuspendLayout();
            this.lblName.AutoSize = true;
            this.lblName.Name = "lblName";
            this.lblName.Location = new System.Drawing.Point(6, 9);
            this.lblName.Text = "Name";
            this.tbName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbName.Name = "tbName";
            this.tbName.Location = new System.Drawing.Point(80, 6);
            this.tbName.Size = new System.Drawing.Size(330, 20);
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            this.lblCondition.AutoSize = true;
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Location = new System.Drawing.Point(6, 35);
            this.lblCondition.Text = "Condition";
            this.tbCondition.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbCondition.Name = "tbCondition";
            this.tbCondition.Location = new System.Drawing.Point(80, 32);
            this.tbCondition.Size = new System.Drawing.Size(330, 20);
            this.tbCondition.TextChanged += new System.EventHandler(this.tbCondition_TextChanged);
            this.errorProvider.ContainerControl = this;
            this.Controls.Add(this.tbCondition);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lblCondition);
            this.Controls.Add(this.lblName);
            this.Name = "MessageGroupPanel";
            this.Size = new System.Drawing.Size(440, 70);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
