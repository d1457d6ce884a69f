// Stand-in: list view and header messages, notifications and custom-draw structures.
using System;
using System.Runtime.InteropServices;

namespace CommonLibrary.Gui
{
	public static partial class WinApi
	{
		/// <summary>
		/// Unlike Win32, this goes through the int overload, which reaches only windows a managed
		/// Control owns and gives zero for other handles.
		/// </summary>
		public static IntPtr SendMessage(IntPtr hWnd, ListViewMessages msg, IntPtr wParam, IntPtr lParam)
		{
			return SendMessage(hWnd, (int)msg, wParam, lParam);
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMLVCUSTOMDRAW
		{
			public NMCUSTOMDRAW nmcd;
			public int clrText;
			public int clrTextBk;
			public int iSubItem;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMHEADER
		{
			public NMHDR nhdr;
			public int iItem;
			public int iButton;
			public IntPtr pitem;
		}

		public enum WindowMessages
		{
			WM_SETCURSOR = 0x0020,
			WM_NOTIFY = 0x004E,
			WM_NCHITTEST = 0x0084,
			WM_KEYDOWN = 0x0100,
			WM_SYSKEYDOWN = 0x0104,
			WM_HSCROLL = 0x0114,
			WM_VSCROLL = 0x0115,
			WM_LBUTTONDOWN = 0x0201,
			WM_LBUTTONDBLCLK = 0x0203,
			WM_MOUSEWHEEL = 0x020A,
			WM_CAPTURECHANGED = 0x0215,
			WM_REFLECT = 0x2000,
		}

		public enum ListViewMessages
		{
			LVM_GETHEADER = 0x1000 + 31,
		}

		public enum ListViewNotifications
		{
			NM_CUSTOMDRAW = -12,
			LVN_BEGINSCROLL = -180,
			LVN_ENDSCROLL = -181,
		}

		public enum HeaderControlNotifications
		{
			NM_CUSTOMDRAW = -12,
			HDN_BEGINTRACK = -326,
			HDN_ENDTRACK = -327,
		}

		public enum CustomDrawDrawStateFlags
		{
			CDDS_PREPAINT = 0x1,
			CDDS_POSTPAINT = 0x2,
			CDDS_ITEMPREPAINT = 0x10001,
			CDDS_ITEMPOSTPAINT = 0x10002,
		}

		[Flags]
		public enum CustomDrawReturnFlags
		{
			CDRF_DODEFAULT = 0x0,
			CDRF_NEWFONT = 0x2,
			CDRF_NOTIFYPOSTPAINT = 0x10,
			CDRF_NOTIFYITEMDRAW = 0x20,
		}
	}
}
