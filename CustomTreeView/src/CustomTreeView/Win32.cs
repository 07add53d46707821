/*
 * Declares Win32 message numbers, popup-menu flags, sequentially laid out structures and three
 * user32.dll imports for owner-drawing and tracking a popup menu. It also has helpers that split a
 * packed 32-bit value into signed 16-bit halves.
 */
using System;
using System.Runtime.InteropServices;

namespace CustomTreeView
{
	/// <summary>
	/// The Win32 messages, structures and user32.dll calls that the rename listener uses to draw
	/// and track the rename box's context menu.
	/// </summary>
	public class Win32
	{
		#region constants
		public const int WM_DESTROY = 0x0002;
		public const int WM_DRAWITEM = 0x002B;
		public const int WM_MEASUREITEM = 0x002C;
		public const int WM_CONTEXTMENU = 0x007B;
		public const int ODS_SELECTED = 0x0001;
		/// <summary>
		/// Both alignment flags are zero, the system default, so OR-ing them in changes nothing.
		/// TPM_RETURNCMD makes TrackPopupMenuEx return the chosen item's ID, or 0 when the menu is
		/// dismissed.
		/// </summary>
		public const int TPM_LEFTALIGN = 0x0000;
		public const int TPM_TOPALIGN = 0x0000;
		public const int TPM_RETURNCMD = 0x0100;
		#endregion

		#region structures
		/// <summary>
		/// Sequential layout and this field order must match the native structure, or marshalled
		/// reads land on the wrong fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct DRAWITEMSTRUCT
		{
			public int ctlType;
			public int ctlID;
			public int itemID;
			public int itemAction;
			public int itemState;
			public IntPtr hwndItem;
			public IntPtr hdc;
			public RECT rcItem;
			public IntPtr itemData;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct MEASUREITEMSTRUCT
		{
			public int ctlType;
			public int ctlID;
			public int itemID;
			public int itemWidth;
			public int itemHeight;
			public IntPtr itemData;
		}
		#endregion

		#region user32.dll
		[DllImport("user32.dll")]
		public static extern IntPtr GetMenuItemID(IntPtr hMenu, int nPos);

		[DllImport("user32.dll")]
		public static extern int TrackPopupMenuEx(IntPtr hMenu, uint uFlags, int x, int y, IntPtr hWnd, IntPtr lptpm);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);
		#endregion

		public static int LoWord(int value)
		{
			// The cast to short sign-extends, so negative screen coordinates survive: a packed
			// 0xFFFF0010 gives LoWord 16 and HiWord -1.
			return (short)(value & 0xFFFF);
		}

		public static int HiWord(int value)
		{
			// On an int, >> is arithmetic, so the mask keeps just the upper 16 bits before the
			// cast.
			return (short)((value >> 16) & 0xFFFF);
		}
	}
}
