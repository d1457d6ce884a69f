using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using CommonLibrary.Gui;

namespace ProtectionStudio.MessageEditor
{
  /// <summary>
  /// Tree view where only nodes registered through AddNode with checkable set keep a check box;
  /// every other node has its state image cleared as it is drawn.
  /// </summary>
  public class MixedTreeView : TreeView
  {
    private const int WS_HSCROLL = 0x00100000;
    private const int OCM_NOTIFY = 0x204E;
    private const int CDDS_PREPAINT = 0x00000001;
    private const int CDDS_ITEMPREPAINT = 0x00010001;
    private const int CDRF_DODEFAULT = 0x00000000;
    private const int CDRF_NOTIFYITEMDRAW = 0x00000020;
    private const uint TVIF_STATE = 0x0008;
    private const uint TVIF_HANDLE = 0x0010;
    private const uint TVIS_STATEIMAGEMASK = 0xF000;
    private const int TVM_SETITEMA = 0x110D;

    /// <summary>
    /// Nodes whose check box stays visible; membership is by reference, so nodes added through
    /// Nodes directly are never checkable.
    /// </summary>
    ArrayList m_CheckableNodes = new ArrayList();
    private System.ComponentModel.IContainer components = null;
    
    // Constructor
    public MixedTreeView()
    {
      InitializeComponent();
    }

		// Add the new node properties
		public TreeNode AddNode(TreeNode parent, string name, bool checkable, int imageIndex)
		{
			TreeNode node = parent.Nodes.Add(name);
			node.ImageIndex = node.SelectedImageIndex = imageIndex;
			if (checkable) m_CheckableNodes.Add(node);
			return node;
		}

		// Add the new node properties (without parent)
		public TreeNode AddNode(string name, bool checkable, int imageIndex)
		{
			TreeNode node = Nodes.Add(name);
			node.ImageIndex = node.SelectedImageIndex = imageIndex;
			if (checkable) m_CheckableNodes.Add(node);
			return node;
		}
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Style = cp.Style | WS_HSCROLL;
				return cp;
			}
		}
		/// <summary>
		/// Answering CDRF_NOTIFYITEMDRAW at prepaint is what makes the control send the per-item
		/// stages handled below.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
    {
      if( m.Msg == OCM_NOTIFY )
      {
        WinApi.NMHDR nmhdr = (WinApi.NMHDR)m.GetLParam(typeof(WinApi.NMHDR));
        if( nmhdr.code == WinApi.NM_CUSTOMDRAW )
        {
          WinApi.NMTVCUSTOMDRAW tvDraw = (WinApi.NMTVCUSTOMDRAW)m.GetLParam(typeof(WinApi.NMTVCUSTOMDRAW));
          if( tvDraw.nmcd.dwDrawStage == CDDS_PREPAINT )
            m.Result = (IntPtr)CDRF_NOTIFYITEMDRAW;
          else if( tvDraw.nmcd.dwDrawStage == CDDS_ITEMPREPAINT )
            TreeViewCustomDraw( ref m, tvDraw );
        }
      }
      // Runs after the custom-draw handling, so the base handler still sees every message.
      base.WndProc( ref m );
    }

    /// <summary>
    /// Clears the check box of any drawn node not listed in m_CheckableNodes; the result is always
    /// CDRF_DODEFAULT, even when an exception escapes.
    /// </summary>
    private void TreeViewCustomDraw( ref System.Windows.Forms.Message msg, WinApi.NMTVCUSTOMDRAW tvDraw )
    {
      try
      {
        System.IntPtr hNode = tvDraw.nmcd.dwItemSpec;
        // A zero item handle carries no node to look up.
        if( System.IntPtr.Zero == hNode )
        {
          msg.Result = (IntPtr)CDRF_DODEFAULT;
          return;
        }

        TreeNode tvNode = TreeNode.FromHandle( this, hNode );
        if( null == tvNode )
        {
          msg.Result = (IntPtr)CDRF_DODEFAULT;
          return;
        }

        TreeView tv = tvNode.TreeView;
        if( null != tv )
        {
          if( false == m_CheckableNodes.Contains( tvNode ) )
            UncheckNode( tvNode.Handle );
        }
      }
      finally
      {
        msg.Result = (IntPtr)CDRF_DODEFAULT;
      }
    }

    /// <summary>
    /// Sets the state image index to 0, which removes the check box image for that item; handles
    /// that are zero are ignored.
    /// </summary>
    private void UncheckNode( System.IntPtr hItem )
    {
      if( System.IntPtr.Zero != hItem )
      {
        WinApi.TVITEM tvItem = new WinApi.TVITEM();
        tvItem.mask = TVIF_STATE | TVIF_HANDLE;
        tvItem.hItem = hItem;
        tvItem.stateMask = TVIS_STATEIMAGEMASK;
        tvItem.state = 0;	// unchecking it
        // The structure goes through unmanaged memory because TVM_SETITEM takes a pointer to it;
        // the finally block frees it even if sending fails.
        System.IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf( tvItem ));
        try
        {
          Marshal.StructureToPtr(tvItem, lParam, false);
          System.Windows.Forms.Message message = System.Windows.Forms.Message.Create(this.Handle, TVM_SETITEMA, (System.IntPtr)0, lParam);
          // DefWndProc hands the message straight to the native control, bypassing this WndProc.
          DefWndProc(ref message);
        }
        finally
        {
          Marshal.FreeHGlobal(lParam);
        }
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
			components = new System.ComponentModel.Container();
      this.CheckBoxes = true;
    }
  }
} 
