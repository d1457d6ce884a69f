using System;
using System.Collections.Generic;
using Interfaces.ProtectionSchema;

using System.Windows.Forms;
using System.Drawing;
using CommonLibrary.Gui;

namespace ProtectionStudio.Controls
{
	/// <summary>
	/// Tree item for folder
	/// </summary>
	public class TreePropertyItemFolder : TreePropertyItemBase
	{		
		const int ExpandBoxSize = 8;
		
		private List<TreePropertyItemBase> m_Children = new List<TreePropertyItemBase>();
		private bool m_Expanded = true;
		private int m_ExpImageIndex = -1;
		private int m_ColImageIndex = -1;

		public TreePropertyItemFolder()
			: base()
		{
			m_Type = TreePropertyItemType.FolderItem;
		}

		/// <summary>
		/// Get children item collection
		/// </summary>
		public List<TreePropertyItemBase> PropertyChildItems
		{
			get 
			{
				return m_Children;
			}
		}

		/// <summary>
		/// Get/Set folder expanded state
		/// </summary>
		public bool Expanded
		{
			get 
			{ 
				return m_Expanded;
			}
			set 
			{
				m_Expanded = value;
				// The image shown always matches the current state. With an index of -1, no image
				// is shown.
				ImageIndex = (m_Expanded)?m_ExpImageIndex:m_ColImageIndex;
			}
		}

		/// <summary>
		/// Get/Set expanded state image index
		/// </summary>
		public int ExpandImageIndex
		{
			get 
			{ 
				return m_ExpImageIndex;
			}
			set 
			{
				m_ExpImageIndex = value;
				if (m_Expanded) ImageIndex = m_ExpImageIndex;
			}
		}

		/// <summary>
		/// Get/Set collapsed state image index
		/// </summary>
		public int CollapseImageIndex
		{
			get 
			{ 
				return m_ColImageIndex;
			}
			set 
			{
				m_ColImageIndex = value;
				if (!m_Expanded) ImageIndex = m_ColImageIndex;
			}
		}

        /// <summary>
        /// Set element flags for nested items
        /// </summary>
		public override ElementFlags Flags
		{
			set 
			{ 
				base.Flags = value;
				// Only children present now receive the flags; children added later do not.
				foreach (TreePropertyItemBase obj in m_Children)
				{
					obj.Flags = value;
				}
			}
		}
		
		/// <summary>
		/// Draw item and his expand box on the graphic
		/// </summary>
		/// <param name="g">Graphic</param>
		/// <param name="GridPen">Pen</param>
		public override void DrawItem(Graphics g, Pen GridPen)
		{
			base.DrawItem(g, GridPen);
            DrawExpandBox(g);
		}

        /// <summary>
        /// Draw expandbox icon for each item
        /// </summary>
        /// <param name="g">Graphic</param>
        private void DrawExpandBox(Graphics g)
        {                 
             Rectangle Rect = GetBounds(ItemBoundsPortion.Icon);
             // No box is drawn once the icon starts past the first column.
             if (Rect.X > ListView.Columns[0].Width) return;
             Point ExpandBoxPos = new Point(Rect.X - Rect.Width / 2, Rect.Y + Rect.Height / 2);
             RendererControlPaint.DrawExpandbox(g, ExpandBoxPos, m_Expanded);             
        }

		/// <summary>
		/// Get attached expand box position and sizes
		/// </summary>
		public Rectangle GetExBoxRect()
		{
			Rectangle rect = GetBounds(ItemBoundsPortion.Icon);
			Rectangle Rect = new Rectangle(rect.Location, rect.Size);
			// Centres an 8 px box on the icon's left edge. For a 16x16 icon at (40,10), the box is
			// (28,14,8,8), with its centre at (32,18), matching DrawExpandBox.
			Rect.X -= (Rect.Width + ExpandBoxSize) / 2;
			Rect.Y += (Rect.Height - ExpandBoxSize) / 2;
			Rect.Width = Rect.Height = ExpandBoxSize;
			return Rect;
		}
		/// <summary>
		/// Get information about "last child element or not"
		/// True - is last element
		/// </summary>
		/// <param name="item">Property element item</param>
		public bool IsLast(TreePropertyItemBase item)
		{
			int index = m_Children.IndexOf(item);
			// An item that is not a child returns false.
			return index != -1 ? index == m_Children.Count - 1 : false; 
		}

		/// <summary>
		/// Return position for start vertical grid line
		/// by default it is position of expandbox icon
		/// but we can redefine this method
		/// </summary>
		public Point GetStartVGridPoint()
		{
			Rectangle Rect = GetBounds(ItemBoundsPortion.Icon);			
			Point l_Point = new Point(Rect.Left - Rect.Width / 2, Rect.Top + Rect.Height / 2);
			// Starts 5 px below the expand box centre, so the vertical line begins under the box.
			l_Point.Y += 5;
			return l_Point;
		}
	}
}
