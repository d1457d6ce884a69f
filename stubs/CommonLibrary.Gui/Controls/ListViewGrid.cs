/*
 * Lets a details list edit cells in place: the array given to SetColumnType decides which column
 * indexes a double click may edit, one hidden text box serves every edit, and EndEdit clears the
 * edited sub-item before hiding the editor, so a repeated call does nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonLibrary.Gui.Controls
{
	public enum ListViewGridColumnType
	{
		ReadOnly,
		Editable,
	}

	/// <summary>
	/// Details list whose editable columns are edited in place: a double click opens a text box
	/// over the cell, Enter or leaving it commits, Escape cancels. ItemValueChanged receives the
	/// new text; if it throws, the error is shown and the cell keeps its text. With check boxes,
	/// the last column shows EnabledCaption or DisabledCaption.
	/// </summary>
	public class ListViewGrid : ListView
	{
		public delegate void OnItemValueChanged(ListViewItem.ListViewSubItem subitem, string text);

		public event OnItemValueChanged ItemValueChanged;

		private ListViewGridColumnType[] m_Types = new ListViewGridColumnType[0];
		private TextBox m_Editor = new TextBox();
		private ListViewItem.ListViewSubItem m_Edited = null;
		private string m_EnabledCaption, m_DisabledCaption;

		public ListViewGrid()
		{
			m_Editor.Visible = false;
			m_Editor.KeyDown += OnEditorKeyDown;
			m_Editor.LostFocus += delegate { EndEdit(true); };
			Controls.Add(m_Editor);
		}

		public string EnabledCaption
		{
			get { return m_EnabledCaption; }
			set { m_EnabledCaption = value; }
		}

		public string DisabledCaption
		{
			get { return m_DisabledCaption; }
			set { m_DisabledCaption = value; }
		}

		public void SetColumnType(ListViewGridColumnType[] types)
		{
			m_Types = types;
		}

		protected override void OnItemChecked(ItemCheckedEventArgs e)
		{
			base.OnItemChecked(e);
			int last = Columns.Count - 1;
			if (m_EnabledCaption != null && last > 0 && e.Item.SubItems.Count > last)
				e.Item.SubItems[last].Text = e.Item.Checked ? m_EnabledCaption : m_DisabledCaption;
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			ListViewHitTestInfo hit = HitTest(e.Location);
			if (hit.Item != null && hit.SubItem != null)
				BeginEdit(hit.SubItem);
		}

		private void BeginEdit(ListViewItem.ListViewSubItem subitem)
		{
			int column = FindColumn(subitem);
			if (column < 0 || column >= m_Types.Length || m_Types[column] != ListViewGridColumnType.Editable)
				return;
			m_Edited = subitem;
			m_Editor.Bounds = subitem.Bounds;
			m_Editor.Text = subitem.Text;
			m_Editor.Show();
			m_Editor.Focus();
		}

		private int FindColumn(ListViewItem.ListViewSubItem subitem)
		{
			foreach (ListViewItem item in Items)
			{
				int idx = item.SubItems.IndexOf(subitem);
				if (idx >= 0)
					return idx;
			}
			return -1;
		}

		private void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				EndEdit(e.KeyCode == Keys.Enter);
				e.Handled = true;
			}
		}

		private void EndEdit(bool commit)
		{
			ListViewItem.ListViewSubItem subitem = m_Edited;
			if (subitem == null)
				return;
			m_Edited = null;
			m_Editor.Hide();
			if (!commit || m_Editor.Text == subitem.Text)
				return;
			try
			{
				if (ItemValueChanged != null)
					ItemValueChanged(subitem, m_Editor.Text);
				subitem.Text = m_Editor.Text;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
