// Stand-in for the maker's Win32 interop class: the structures and message numbers its callers
// read, and SendMessage delivered to the managed window that owns the handle (Mono has no user32).
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommonLibrary.Gui
{
	public static partial class WinApi
	{
		public const int NM_CUSTOMDRAW = -12;

		/// <summary>The high-resolution performance counter (QueryPerformanceCounter).</summary>
		public static ulong PerformanceCounter
		{
			get { return (ulong)System.Diagnostics.Stopwatch.GetTimestamp(); }
		}

		/// <summary>
		/// Unlike Win32 SendMessage, which reaches any window, this calls through reflection the
		/// WndProc of the managed Control owning the handle and gives zero when no Control owns it.
		/// </summary>
		public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			Control ctrl = Control.FromHandle(hWnd);
			if (ctrl == null)
				return IntPtr.Zero;
			object[] args = { Message.Create(hWnd, msg, wParam, lParam) };
			typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ctrl, args);
			return ((Message)args[0]).Result;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left, top, right, bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMHDR
		{
			public IntPtr hwndFrom;
			public IntPtr idFrom;
			public int code;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMCUSTOMDRAW
		{
			public NMHDR hdr;
			public int dwDrawStage;
			public IntPtr hdc;
			public RECT rc;
			public IntPtr dwItemSpec;
			public int uItemState;
			public IntPtr lItemlParam;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct NMTVCUSTOMDRAW
		{
			public NMCUSTOMDRAW nmcd;
			public int clrText;
			public int clrTextBk;
			public int iLevel;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct TVITEM
		{
			public uint mask;
			public IntPtr hItem;
			public uint state;
			public uint stateMask;
			public IntPtr pszText;
			public int cchTextMax;
			public int iImage;
			public int iSelectedImage;
			public int cChildren;
			public IntPtr lParam;
		}
	}
}
