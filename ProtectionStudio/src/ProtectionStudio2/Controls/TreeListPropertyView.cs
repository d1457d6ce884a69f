/*
 * A ListView that shows a tree of property items in two columns, with folders that expand and
 * collapse and an editor control laid over the selected item's value cell. Roots are kept in
 * m_TreeItems and children in each folder's PropertyChildItems. The visible Items collection is
 * built from that tree in pre-order and lists a folder's children only while it is expanded; an
 * item's IndentCount decides where a folder's visible descendants end. Rows and the header are
 * painted through custom-draw notifications, and the header is subclassed to block resizing at its
 * right edge. Scrolling, header tracking and focus changes hide the editor and later show it
 * again. Tree changes are meant to sit between BeginItemsChange and EndItemsChange, which suspend
 * redraw and then fill the list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using CommonLibrary.Gui;
using ProtectionStudio.Controls;

namespace ProtectionStudio2.Controls
{
	public class TreeListPropertyView : System.Windows.Forms.ListView
	{
		#region define
		/// <summary>
		/// Indent given to root items; CollapseAll keeps only the rows at this indent.
		/// </summary>
		private const int FirstIndent = 1;
		private const int WM_SETREDRAW = 0x000B;
		#endregion

		#region private fields
		private Subclasser m_HeaderLink;		
		/// <summary>
		/// True only on OS version 5.0, where scroll messages hide the editor directly in WndProc.
		/// </summary>
		private bool m_CatchScrollMessages			= false;

		/// <summary>
		/// Roots of the tree; AddItem accepts only folders here.
		/// </summary>
		List<TreePropertyItemFolder> m_TreeItems	= new List<TreePropertyItemFolder>();
		/// <summary>
		/// Scratch list that ExpandAll fills with the flattened tree before copying it into Items.
		/// </summary>
		List<TreePropertyItemBase> m_ArrayItems		= new List<TreePropertyItemBase>();

		/// <summary>
		/// Dotted black pen shared by row drawing through DrawItem and by the vertical folder
		/// lines.
		/// </summary>
		Pen m_GridLinesPen						= new Pen (Color.Black);
		/// <summary>
		/// Item whose editor is currently shown, or null when none is; HideProperty needs it to be
		/// set.
		/// </summary>
		TreePropertyItemBase m_ItemWithProperty= null;
		#endregion

		#region constructor
		public TreeListPropertyView()
		{
			SetStyle(ControlStyles.EnableNotifyMessage | ControlStyles.OptimizedDoubleBuffer, true);

			m_GridLinesPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			m_CatchScrollMessages = Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0;			
		}
		#endregion

		#region public

		#region items
		public void AddItem( TreePropertyItemFolder parent, TreePropertyItemBase item )
		{			
			// A null parent makes the item a root, which must be a folder. Child items are only
			// attached to the tree here and reach Items later, through EndItemsChange or an
			// expansion.
			if ( parent == null )
			{
				TreePropertyItemFolder item_root = item as TreePropertyItemFolder;
				if ( item_root == null )
					throw new ApplicationException( "Root item must be folder" );
                else
                {
                    item_root.IndentCount = FirstIndent;
                    m_TreeItems.Add(item_root);
                }
			}
			else
			{
				parent.PropertyChildItems.Add( item );
				item.Parent = parent;
				// The child's editor control joins this list view's Controls so it can be
				// positioned over the row.
				if ( item.Control != null )
					Controls.Add( item.Control );
			}
		}

		private void BeginUpdateOverride()
		{
			// Turns redrawing off until EndUpdateOverride turns it back on; the calls must be
			// paired or the list stops painting.
			WinApi.SendMessage( Handle, WM_SETREDRAW, (IntPtr)0, IntPtr.Zero );
		}

		private void EndUpdateOverride()
		{
			WinApi.SendMessage( Handle, WM_SETREDRAW, (IntPtr)1, IntPtr.Zero );
		}

		//add all items on shown list
		private void MapAllItems()
		{
			foreach ( TreePropertyItemFolder parent in m_TreeItems )
			{
				AddItemInList( parent );	
			}
		}

		//add item on the list and run to the recursion for all child
		private void AddItemInList( TreePropertyItemBase item )
		{			
			// Each item is appended to the end of Items, so the recursion yields pre-order: a
			// folder, then its visible descendants, then its next sibling.
			Items.Add( item );			
			
			TreePropertyItemFolder folder = item as TreePropertyItemFolder;
			
			if ( folder == null || !folder.Expanded )
				return;

			foreach ( TreePropertyItemBase child in folder.PropertyChildItems )
			{
				AddItemInList( child );
			}
		}

		public void BeginItemsChange()
		{
			BeginUpdateOverride();
		}

		public void EndItemsChange()
		{
			// Fills Items from the tree and refits column 1 before redraw is turned back on, so
			// the whole change paints once.
			MapAllItems();
			UpdateColumnsWidth();
			EndUpdateOverride();
		}

		private void UpdateColumnsWidth()
		{
			// Column 1 takes the rest of the client width: a 300-pixel client with column 0 at 120
			// gives column 1 a width of 180. Nothing changes unless there are exactly two columns.
			if ( Columns.Count == 2 )
				Columns[1].Width = ClientSize.Width - Columns[0].Width;

		}

		#endregion

		public void ClearAll()
		{
			// Hides the editor first so its text is written back into the item before the list and
			// tree are emptied.
			HidePropertiesIfNecessary();
			Items.Clear();
			m_ItemWithProperty = null;

			m_ArrayItems.Clear();
			m_TreeItems.Clear();
		}

		public void ExpandAll()
		{			
			// Marks every folder in the tree expanded and replaces Items with the whole tree in
			// one AddRange.
			m_ArrayItems.Clear();

			foreach ( TreePropertyItemFolder parent in m_TreeItems )
			{
				ExpandAllRecursion( parent );
			}
			
			BeginUpdateOverride();

			Items.Clear();
			Items.AddRange( m_ArrayItems.ToArray() );
			
			EndUpdateOverride();
		}

		private void ExpandAllRecursion( TreePropertyItemBase item )
		{
			m_ArrayItems.Add( item );
			
			TreePropertyItemFolder folder = item as TreePropertyItemFolder;
			if ( folder != null )
			{
				folder.Expanded = true;
				foreach ( TreePropertyItemBase child in folder.PropertyChildItems )
				{
					ExpandAllRecursion( child );
				}
			}
		}

		public void CollapseAll()
		{
			foreach ( TreePropertyItemFolder parent in m_TreeItems )
			{
				CollapseAllRecursion( parent );
			}

			BeginUpdateOverride();
			// Each removal shifts the next row into slot i, so i is decremented to examine that
			// row.
			for ( int i = 0; i < Items.Count; i++ )
			{
				ListViewItem item = Items[i];
				//do not remove root items
				if ( item.IndentCount > FirstIndent )
				{
					item.Remove();
					i--;
				}
			}

			EndUpdateOverride();
		}

		//update all expand state for item
		private void CollapseAllRecursion( TreePropertyItemFolder item )
		{
			// Only the Expanded flags change here; CollapseAll removes the rows itself.
			item.Expanded = false;
			foreach ( TreePropertyItemBase childitem in item.PropertyChildItems )
			{
				TreePropertyItemFolder folder = childitem as TreePropertyItemFolder;
				if ( folder != null )
					CollapseAllRecursion( folder );
			}
		}
		#endregion

		#region private functions

		#region override from base (public and protected)
		private void HeaderCustomDraw( ref Message m )
		{
			//get custom draw struct
			WinApi.NMCUSTOMDRAW cm = (WinApi.NMCUSTOMDRAW)
				m.GetLParam(typeof(WinApi.NMCUSTOMDRAW));
			// The header asks for per-item and post-paint notices, and after its default paint
			// every column header except the one at x = 0 is painted again with column 1's text.
			switch ((WinApi.CustomDrawDrawStateFlags)cm.dwDrawStage)
			{
				case WinApi.CustomDrawDrawStateFlags.CDDS_PREPAINT:
					m.Result = (IntPtr) WinApi.CustomDrawReturnFlags.CDRF_NOTIFYITEMDRAW;				
					break;
				//before item paint					
				case WinApi.CustomDrawDrawStateFlags.CDDS_ITEMPREPAINT:
					m.Result = (IntPtr) WinApi.CustomDrawReturnFlags.CDRF_NOTIFYPOSTPAINT;
					break;
				//item paint after
				case WinApi.CustomDrawDrawStateFlags.CDDS_ITEMPOSTPAINT:
					// The header whose left edge is 0 keeps its default look, and m.Result stays
					// as the base procedure set it.
					if ( cm.rc.left == 0 )
						return;
					Rectangle r = new Rectangle( cm.rc.left, cm.rc.top, cm.rc.right - cm.rc.left + 5, cm.rc.bottom - cm.rc.top );
					ButtonsState state = 0;
					// An item state of 1 draws the header pressed; otherwise it is drawn hot when
					// the mouse is inside it and more than 7 pixels past its left edge.
					if ( cm.uItemState == 1 )
					{
						state |= ButtonsState.PUSHED;
					}
					else
					{
						Point p = PointToClient( Control.MousePosition );
						if ( r.Contains( p ) && p.X > r.X + 7 )
							state |= ButtonsState.HOT;
					}
					//paint header
					RendererControlPaint.DrawColumnHeader( Graphics.FromHdc( cm.hdc ), r, state, Columns[1].Text );
					m.Result = (IntPtr) WinApi.CustomDrawReturnFlags.CDRF_NEWFONT;
					break;
				default:
					m.Result = (IntPtr) WinApi.CustomDrawReturnFlags.CDRF_DODEFAULT;
					break;
			}
		}					
		
		private void CustomDraw(ref Message m)
		{
			//cast the lparam to an NMLVCUSTOMDRAW
			WinApi.NMLVCUSTOMDRAW cm = (WinApi.NMLVCUSTOMDRAW)
				m.GetLParam(typeof (WinApi.NMLVCUSTOMDRAW));

			//determine what stage of paint we are in
			switch ((WinApi.CustomDrawDrawStateFlags)cm.nmcd.dwDrawStage)
			{
				//before paint
				case WinApi.CustomDrawDrawStateFlags.CDDS_PREPAINT:
					// The list asks for a notice before each item and one after the whole paint,
					// which draws the folder lines.
					m.Result = (IntPtr) ( WinApi.CustomDrawReturnFlags.CDRF_NOTIFYITEMDRAW 
					| WinApi.CustomDrawReturnFlags.CDRF_NOTIFYPOSTPAINT );				
					break;
				//before item paint
				case WinApi.CustomDrawDrawStateFlags.CDDS_ITEMPREPAINT:
					ListViewItem item_paint;
					// dwItemSpec is the row index; -1 or an index past the end of Items leaves
					// that row's result as the base procedure set it.
					int index = (int)cm.nmcd.dwItemSpec.ToInt64();
					if ( index == -1 || index >= Items.Count )
						return;
					
					// Each row is drawn by its own DrawItem with the shared grid pen, and the
					// returned flag replaces the default result.
					item_paint = Items[index];
					using ( Graphics g = Graphics.FromHdc( cm.nmcd.hdc ) )
					{
						((TreePropertyItemBase)item_paint).DrawItem( g, m_GridLinesPen );
					}
					m.Result = (IntPtr) WinApi.CustomDrawReturnFlags.CDRF_NEWFONT;	
					break;
				//after paint
				case WinApi.CustomDrawDrawStateFlags.CDDS_POSTPAINT:
					DrawVGridline( cm.nmcd.hdc );					
					break;
				default:
					m.Result = (IntPtr) WinApi.CustomDrawReturnFlags.CDRF_DODEFAULT;
					break;
			}
		}

		private void DrawVGridline( IntPtr hdc )
		{				
			using ( Graphics g = Graphics.FromHdc( hdc ) )
			{				
				// Each expanded folder with children gets one dotted line, from the folder's start
				// point down to the last child's end point at the same x, spanning every visible
				// descendant between them.
				foreach ( TreePropertyItemBase item in Items )
				{
					TreePropertyItemFolder folderItem = item as TreePropertyItemFolder;
					if ( folderItem == null || !folderItem.Expanded )
						continue;

					int lastIndex = folderItem.PropertyChildItems.Count - 1;
					if ( lastIndex == -1 )
						continue;

					Point p1 = folderItem.GetStartVGridPoint();
					// Lines whose x reaches the last pixel of column 0 are skipped so they never
					// cross into the value column.
					if ( p1.X >= Columns[0].Width-1 )
						continue;
					
					TreePropertyItemBase child = folderItem.PropertyChildItems[lastIndex];
					Point p2 = child.GetVGridEndPoint();
					p2.X = p1.X;
										
					g.DrawLine( m_GridLinesPen, p1, p2 );
				}					
			}						
		}

		public void SelectItem(TreePropertyItemBase item)
		{
			// The item must be in Items, because its Index is used to scroll it into view.
			item.Selected = true;
			item.Focused = true;

			EnsureVisible( item.Index );
		}

		/// <summary>
		/// Left on an expanded folder collapses it and otherwise moves to the parent; Right on a
		/// collapsed folder expands it and on an expanded one selects its first child. Both keys
		/// report true whenever an item is selected, so WndProc never passes them on; other keys
		/// return false.
		/// </summary>
		private bool KeyDownValidate( Keys key )
		{
			if ( SelectedItems.Count == 0 )
				return false;

			TreePropertyItemBase item = (TreePropertyItemBase)SelectedItems[0];
			TreePropertyItemFolder folder = item as TreePropertyItemFolder;

			if ( key == Keys.Left )
			{
				if ( folder != null )
				{
					if ( folder.Expanded )
					{
						ExpandFolderIfNecessary( true );						
						return true;
					}
				}
				if ( item.Parent != null )
					SelectItem( item.Parent );

				return true;
			}
			else if ( key == Keys.Right )
			{
				if ( folder != null )
				{
					if ( !folder.Expanded )
						ExpandFolderIfNecessary( true );
					else
						if ( folder.PropertyChildItems.Count != 0 )
						SelectItem( folder.PropertyChildItems[0] );
				}
				return true;
			}
			return false;
		}
		#endregion

		public TreePropertyItemBase FindItemByTag( string key )
		{
			// Searches only rows in Items, so items inside collapsed folders are not found; the
			// first match wins, and a non-string Tag throws InvalidCastException on the cast.
			foreach ( TreePropertyItemBase item in Items )
				if ( (string)item.Tag == key )
					return item;
			return null;
		}

		private bool HitTest( TreePropertyItemFolder folderItem )
		{
			// Uses the current mouse position, not the coordinates carried by the message.
			Rectangle r = folderItem.GetExBoxRect();
			Point p = PointToClient( Control.MousePosition);

			return r.Contains( p );
		}
		#region Expand functions
		private void ExpandFolderIfNecessary( bool ExpandAlways )
		{
            // Acts only when exactly one item is selected and it is a folder; ExpandAlways skips
            // the check that the mouse is on the expand box.
            if (!(SelectedItems.Count == 1))
                return;

			TreePropertyItemFolder folderItem = SelectedItems[0] as TreePropertyItemFolder;
            if (folderItem == null)
                return;
			
			if ( HitTest( folderItem ) || ExpandAlways)
				ExpandStateChange( folderItem );
		}

		private void ExpandStateChange( TreePropertyItemFolder folderItem )
		{
			BeginUpdateOverride();
			if ( folderItem.Expanded )
			{
				folderItem.Expanded = false;
				// Removes rows after the folder until one is indented no deeper than the folder,
				// which removes exactly its visible descendants.
				int idx = folderItem.Index+1;
				while ( idx < Items.Count )
				{
					TreePropertyItemBase child_item = (TreePropertyItemBase)Items[idx];
					if ( child_item.IndentCount <= folderItem.IndentCount )
						break;
                    Items.RemoveAt(idx);
				}
			}
			else
			{
				folderItem.Expanded = true;
				// Reinserts the children below the folder, descending into sub-folders that are
				// still expanded, so nested expansion is kept.
				InsertChildItems( folderItem );		
			}		
			// Repaints the folder's own row with its new state.
			RedrawItems( folderItem.Index, folderItem.Index, true );
			EndUpdateOverride();
		}

		//recursion insert items in list
		private void InsertChildItems( TreePropertyItemFolder item )
		{
			// idx is passed by reference so each inserted row lands directly after the previous
			// one, keeping pre-order.
			int idx = item.Index + 1;
			foreach ( TreePropertyItemBase childitem in item.PropertyChildItems )
			{
				InsertChildItemsRecursion( childitem, ref idx );
			}
		}
		private void InsertChildItemsRecursion(TreePropertyItemBase item, ref int idx )
		{
			Items.Insert( idx++, item );
			TreePropertyItemFolder folder = item as TreePropertyItemFolder;

			if ( folder == null || !folder.Expanded ) 
				return;

			foreach ( TreePropertyItemBase childitem in folder.PropertyChildItems )
			{
				InsertChildItemsRecursion( childitem, ref idx );
			}
		}
		#endregion
		#region property
		private void ShowProperty(TreePropertyItemBase item)
		{
			// An item above the top visible row gets no editor.
			if ( TopItem.Index > item.Index )
				return;

			item.ShowControl();
			m_ItemWithProperty = item;
		}

		/// <summary>
		/// return true if property were hidden
		/// </summary>
		public bool HidePropertiesIfNecessary()
		{
			if ( m_ItemWithProperty == null )
				return false;
			
			HideProperty();
			return true;
		}

		private void HideProperty()
		{
			m_ItemWithProperty.HideControl();
			m_ItemWithProperty = null;
		}
		#endregion		
		#endregion
		#region handlers
		/// <summary>
		/// block sizing at the right edge of the header
		/// </summary>
		private bool OnHeaderMessage(Subclasser sender, ref Message m)
		{
			if ( m.Msg == (uint)WinApi.WindowMessages.WM_NCHITTEST )
			{
				// WM_NCHITTEST carries the screen x in the low 16 bits of LParam and y in the high
				// bits; the point is then mapped to client coordinates.
				int xPos = m.LParam.ToInt32() & 0xFFFF; 
				int yPos = m.LParam.ToInt32() >> 16;
				Point p = PointToClient( new Point( xPos, yPos ) );
				// Within 8 pixels of the client's right edge the hit test answers 0, so the header
				// divider there cannot be grabbed.
				if ( p.X + 8 >= ClientSize.Width )
				{
					m.Result = (IntPtr) 0;
					return true;
				}
			}
			else if ( m.Msg == (uint)WinApi.WindowMessages.WM_SETCURSOR )
			{
				Point p = PointToClient( Control.MousePosition );
				if ( p.X + 8 >= ClientSize.Width )
				{
					// Over the same 8-pixel strip the cursor message answers 1, so the header's
					// resize cursor is not set there.
					m.Result = (IntPtr) 1;
					return true;
				}
			}
			return false;
		}
		#endregion
		#region override

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			
			if ( SelectedItems.Count == 0 )
			{
				HidePropertiesIfNecessary();
				return;
			}
		
			TreePropertyItemBase item = (TreePropertyItemBase)SelectedItems[0];
            // The previous editor is hidden, writing its text back, before the new item's editor
            // is shown.
            HidePropertiesIfNecessary();
            ShowProperty(item);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			if ( FocusedItem != null )
				ShowProperty( (TreePropertyItemBase)FocusedItem );
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			// Hides the editor only if focus did not move into the editor control itself.
			if ( m_ItemWithProperty != null && m_ItemWithProperty.Control != null && ! m_ItemWithProperty.Control.Focused )
				HidePropertiesIfNecessary();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			UpdateColumnsWidth();
		}

		protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
		{
			// Column 0's width cannot be changed through this event.
			if ( e.ColumnIndex == 0 )
			{
				e.Cancel = true;
			}
			base.OnColumnWidthChanging (e);
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			if ( e.ColumnIndex == 0 )
			{
				// Column 1 is refit and the editor moved so it follows the new cell bounds.
				Columns[1].Width = ClientSize.Width - Columns[0].Width;
				if ( SelectedItems.Count != 0 )
					ShowProperty( SelectedItems[0] as TreePropertyItemBase );
			}
			base.OnColumnWidthChanged(e);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			//get header instance
			IntPtr hheader = WinApi.SendMessage( Handle, WinApi.ListViewMessages.LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero );				
			// LVM_GETHEADER returns the header window, and subclassing it routes the header's
			// messages to OnHeaderMessage.
			m_HeaderLink = new Subclasser( hheader );
			m_HeaderLink.MessageSink += new Subclasser.OnMessageSink( OnHeaderMessage );

		}

		protected override void WndProc(ref Message m)
		{
			switch ( (WinApi.WindowMessages)m.Msg )
			{
				//custom draw			
				case WinApi.WindowMessages.WM_NOTIFY | WinApi.WindowMessages.WM_REFLECT:
					// Notifications this list view sends to its parent come back reflected, with
					// WM_REFLECT added to WM_NOTIFY.
					WinApi.NMHDR nmhdr = (WinApi.NMHDR)m.GetLParam( typeof( WinApi.NMHDR ) );	
					switch ( (WinApi.ListViewNotifications)nmhdr.code )
					{
						//before scroll
						case WinApi.ListViewNotifications.LVN_BEGINSCROLL:
							// The editor is hidden while the list scrolls and shown again for the
							// selected item when scrolling ends.
							HidePropertiesIfNecessary();
							break;
						//end scroll
						case WinApi.ListViewNotifications.LVN_ENDSCROLL:
							if ( SelectedItems.Count != 0 )
								ShowProperty( SelectedItems[0] as TreePropertyItemBase );
							break;
						case WinApi.ListViewNotifications.NM_CUSTOMDRAW:
							// The base procedure runs first so CustomDraw can override the result
							// it set; returning skips the second base call at the end.
							base.WndProc( ref m );
							CustomDraw( ref m );
							return;
					}
					break;
				//scroll messages
				case WinApi.WindowMessages.WM_HSCROLL:
				case WinApi.WindowMessages.WM_VSCROLL:
				case WinApi.WindowMessages.WM_MOUSEWHEEL:
					// On OS version 5.0, every scroll or wheel message hides the editor.
					if ( m_CatchScrollMessages )
				{
					HidePropertiesIfNecessary();
				}
					break;
				case WinApi.WindowMessages.WM_CAPTURECHANGED:
					HidePropertiesIfNecessary();
					break;
				//process header message
				case WinApi.WindowMessages.WM_NOTIFY:	
					// An unreflected WM_NOTIFY is read as a header notification; the editor is
					// hidden while a column is dragged and shown again afterwards.
					WinApi.NMHEADER nmh = (WinApi.NMHEADER)m.GetLParam( typeof( WinApi.NMHEADER ) );
					switch ( (WinApi.HeaderControlNotifications)nmh.nhdr.code )
					{
						//start change width 
						case WinApi.HeaderControlNotifications.HDN_BEGINTRACK:
							HidePropertiesIfNecessary();
							break;
						//end change width
						case WinApi.HeaderControlNotifications.HDN_ENDTRACK:
							if ( SelectedItems.Count != 0 )
								ShowProperty( SelectedItems[0] as TreePropertyItemBase );
							break;
						case WinApi.HeaderControlNotifications.NM_CUSTOMDRAW:
							base.WndProc(ref m);
							HeaderCustomDraw(ref m);
							return;
					}
					break;
				case WinApi.WindowMessages.WM_LBUTTONDOWN:
					// The base procedure handles the click first, so the selection is updated
					// before checking whether the expand box was hit.
					base.WndProc(ref m);
					ExpandFolderIfNecessary( false );
					return;
				case WinApi.WindowMessages.WM_LBUTTONDBLCLK:
					// A double click toggles the selected folder and is not passed to the base
					// procedure.
					ExpandFolderIfNecessary( true );
					return;
				case WinApi.WindowMessages.WM_KEYDOWN:
				case WinApi.WindowMessages.WM_SYSKEYDOWN:
					// Keys handled by KeyDownValidate are swallowed; all others reach the base
					// procedure.
					if ( KeyDownValidate((Keys)m.WParam.ToInt32() ) )
						return;
					break;
			}
			base.WndProc(ref m);
		}
		#endregion
	}
}
