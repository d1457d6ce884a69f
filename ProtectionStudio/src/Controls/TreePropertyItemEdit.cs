using System;
using System.Windows.Forms;
using CommonLibrary.Gui.Controls;
using Interfaces.ProtectionSchema;

namespace ProtectionStudio.Controls
{
    /// <summary>
    /// Property item for edit
    /// </summary>
    public class TreePropertyItemEdit : TreePropertyItemBase
    {
        private TextBox m_Edit = null;

        public TreePropertyItemEdit(bool isHex) : base()
        {
            // A hex item edits through HexTextBox; all other items use a plain TextBox.
            if (isHex)
                m_Edit = new HexTextBox();
            else
                m_Edit = new TextBox();
            m_Type = TreePropertyItemType.EditItem;
            // The editor stays hidden until ShowControl places it over the value column.
            m_Edit.Visible = false;
            m_Edit.AutoSize = false;
            m_Edit.BorderStyle = BorderStyle.Fixed3D;
            // This must run after m_Edit is created, because Control returns m_Edit and a null
            // control is not subscribed.
            SubscriptionOnFocusLost();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~TreePropertyItemEdit()
        {
            RemoveSubscription();
            // Disposal only happens on the control's own thread.
            if (!m_Edit.InvokeRequired) m_Edit.Dispose();
        }

        /// <summary>
        /// Get edit element
        /// </summary>
        public TextBox PropertyControlEdit
        {
            get { return m_Edit; }
        }

        /// <summary>
        /// Get/Set itam property value
        /// </summary>
        public override string PropertyValue
        {
            get
            {
                // While editing, the live editor text is returned rather than the last committed
                // value.
                if (m_Edit.Visible) return m_Edit.Text;
                else return SubItems[1].Text;
            }
            set
            {
                SubItems[1].Text = value;
                m_Edit.Text = value;
            }
        }

        /// <summary>
        /// Get control associate with item
        /// </summary>
        public override Control Control
        {
            get { return m_Edit; }
        }

        /// <summary>
        /// Set item flag type
        /// </summary>
        public override ElementFlags Flags
        {
            set
            {
                base.Flags = value;
                // The editor copies the item's current text colour.
                m_Edit.ForeColor = ForeColor;
            }
        }

        /// <summary>
        /// Show editor and bing to value
        /// </summary>
        public override void ShowControl()
        {
            m_Edit.Bounds = SubItems[1].Bounds;
            m_Edit.Show();
            m_Edit.BringToFront();
            m_Edit.Focus();
        }

        /// <summary>
        /// Hide editor and setup value
        /// </summary>
        public override void HideControl()
        {
            // Hiding commits the edited text to the value column.
            SubItems[1].Text = m_Edit.Text;
            m_Edit.Hide();
        }
    }
}
