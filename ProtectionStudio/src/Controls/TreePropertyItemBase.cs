using System;
using System.Windows.Forms;
using CommonLibrary.Gui;
using CommonLibrary.Gui.Controls;
using Interfaces.ProtectionSchema;
using System.Drawing;

namespace ProtectionStudio.Controls
{
	/// <summary>
	/// Base class for all tree items in schema object
	/// </summary>
	public class TreePropertyItemBase : ListViewItem, INode
	{
		protected static readonly Color DisabledElement = Color.Gray;
		protected static readonly Color CostElement = Color.Red;
		protected static readonly Color ExpertElement = Color.Black;
		protected static readonly Color SupportElement = Color.Green;
		
		protected TreePropertyItemFolder m_Parent = null;
		protected TreePropertyItemType m_Type = TreePropertyItemType.None;
		protected BindingEx m_Validator = null;
		protected ElementFlags m_Flags = ElementFlags.None;

		/// <summary>
		/// Create instance of class
		/// </summary>
		public TreePropertyItemBase():base()
		{
			// Adds the value column so that SubItems[1] always exists for the setters below.
			SubItems.Add("");			
		}		

		/// <summary>
		/// Get/Set unique item name (property id)
		/// </summary>
		public object UniqueName
		{
			get 
			{ 
				return Tag;
			}
			set 
			{ 
				Tag = value;
			}
		}	
	
		/// <summary>
		/// Get/Set parent item object
		/// </summary>
		public TreePropertyItemFolder Parent
		{
			get 
			{ 
				return m_Parent;
			}
			set 
			{ 
				m_Parent = value;
				// Indent is one level deeper than the parent. Setting null leaves the current
				// indent unchanged.
				if (m_Parent != null) IndentCount = m_Parent.IndentCount + 1; 
			}
		}

		/// <summary>
		/// Get/Set item type
		/// </summary>
		public TreePropertyItemType PropertyType
		{
			get 
			{ 
				return m_Type; 
			}
			set 
			{
				m_Type = value; 
			}
		}

		/// <summary>
		/// Get/Set item caption
		/// </summary>
		public string Caption
		{
			get 
			{
				return Text;
			}
			set 
			{
				Text = value;
			}
		}

		/// <summary>
		/// Set item description
		/// </summary>
		public string Description
		{
			set 
			{
				ToolTipText = value;
			}
		}

		/// <summary>
		/// Return control handler
		/// </summary>
		public virtual System.Windows.Forms.Control Control
		{
			get 
			{
				return null;
			}
		}

		/// <summary>
		/// Get/Set item property value
		/// </summary>
		public virtual string PropertyValue
		{
			get 
			{
				return null;
			}
			set 
			{
			}
		}

		public BindingEx Validator
		{
			get { return m_Validator; }
			set { m_Validator = value; }
		}

		/// <summary>
		/// A null field leaves the shown value unchanged, and so does any field type not listed
		/// here.
		/// </summary>
		public Field Field
		{
			set
			{
				if (value.IsNull) return;

				if (value is StringField)
				{
					StringField field = (value as StringField);
					SubItems[1].Text = field.Value;
				}
				else if (value is UInt32Field)
				{					
					UInt32Field field = (value as UInt32Field);
					SubItems[1].Text = field.Value.ToString();
				}
				else if (value is UInt64Field)
				{
					UInt64Field field = (value as UInt64Field);
					// Flags must be set before Field for a UInt64 value to show as a short date.
					if ((m_Flags & ElementFlags.Date) != 0 ||
						(m_Flags & ElementFlags.DateTime) != 0)
					{						
						SubItems[1].Text = field.AsDateTime.ToShortDateString();						
					}
					else
					{
						SubItems[1].Text = field.Value.ToString();
					}
				}
				else if (value is BooleanField)
				{
					BooleanField field = (value as BooleanField);
					SubItems[1].Text = field.Value.ToString();
				}
				else if (value is EnumField)
				{
					EnumField field = (value as EnumField);
					SubItems[1].Text = field.Value.Proxy.ToString();
				}
			}
		}
	
		/// <summary>
		/// Set element flags
		/// </summary>
		public virtual ElementFlags Flags
		{
			set 
			{ 
				m_Flags = value;
			}
		}

		/// <summary>
		/// Return TreeListPropertyView control
		/// </summary>
		public ProtectionStudio2.Controls.TreeListPropertyView TreeListView
		{
			get 
			{
				return ListView as ProtectionStudio2.Controls.TreeListPropertyView;
			}
		}

		/// <summary>
		/// Subscription on lose focus event for property handler control
		/// </summary>
		protected void SubscriptionOnFocusLost()
		{
			if (Control == null) return;
			Control.LostFocus += new EventHandler(OnFocusLost);
		}

		private void OnFocusLost(object sender, EventArgs arg)
		{
			// Hides only when focus went somewhere other than the list view itself.
			if (!ListView.Focused && Control.Visible) TreeListView.HidePropertiesIfNecessary();
		}

		/// <summary>
		/// Remove subscription
		/// </summary>
		protected void RemoveSubscription()
		{
			// The unsubscribe is skipped when called off the control's thread, such as from a
			// finalizer.
			if(Control != null && !Control.InvokeRequired)
				Control.LostFocus -= new EventHandler(OnFocusLost);
		}
		
		/// <summary>
		/// Show property handler control
		/// </summary>
		public virtual void ShowControl()
		{			
		}

		/// <summary>
		/// Hide property handler control
		/// </summary>
		public virtual void HideControl()
		{			
		}		

		/// <summary>
		/// Return center of expandbox icon
		/// </summary>
		public virtual Point GetVGridEndPoint()
		{
			Rectangle Rect = GetBounds(ItemBoundsPortion.Icon);
			return new Point(Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2);
		}

		/// <summary>
		/// Draw tree grid lines and expandbox icon
		/// </summary>
		/// <param name="g">Graphic</param>
		/// <param name="GridPen">Pen</param>
        public virtual void DrawItem(Graphics g, Pen GridPen)
		{
			if (Parent != null)
			{
				DrawHGridLine(g, GridPen);
			}
		}

		private void DrawHGridLine(Graphics g, Pen GridPen)
		{
			Rectangle currentRect, rect;
			Point hStartPt, hEndPt;
			if (m_Type == TreePropertyItemType.FolderItem)
			{				
				// The line runs from the left edge of this folder's expand box to the centre of
				// the parent's box. Nothing is drawn once it starts past the first column.
				currentRect = ((TreePropertyItemFolder)this).GetExBoxRect();
				rect = Parent.GetExBoxRect();
				hStartPt = new Point(currentRect.Left, currentRect.Top + currentRect.Height / 2);
				hEndPt = new Point(rect.Left + rect.Width / 2, hStartPt.Y);
				if (hStartPt.X > ListView.Columns[0].Width - 1) return;
				g.DrawLine(GridPen, hStartPt, hEndPt);
			}
			else
			{
				rect = Parent.GetExBoxRect();
				hEndPt = new Point(rect.Left + rect.Width / 2, Bounds.Top + Bounds.Height / 2);
				// The line runs 18 px to the right of the parent's expand box centre, and is drawn
				// only while its right end lies within the first column.
				hStartPt = new Point(hEndPt.X + 18, hEndPt.Y);

				if (hStartPt.X < ListView.Columns[0].Width) g.DrawLine(GridPen, hStartPt, hEndPt);
			}			
		}
	}
}
