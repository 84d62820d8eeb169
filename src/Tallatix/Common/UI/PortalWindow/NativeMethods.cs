/*
 * The user32 functions and structs the portal window calls. RECT and WINDOWINFO use sequential
 * layout to match the Win32 structures, so GetWindowInfo can fill them in place.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// The user32 calls of the portal window: skin messages, window placement and the window tree.
	/// </summary>
	internal static class NativeMethods
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct WINDOWINFO
		{
			/// <summary>
			/// Must hold Marshal.SizeOf(typeof(WINDOWINFO)) before GetWindowInfo is called.
			/// </summary>
			public int cbSize;
			public RECT rcWindow;
			public RECT rcClient;
			public uint dwStyle;
			public uint dwExStyle;
			public uint dwWindowStatus;
			public int cxWindowBorders;
			public int cyWindowBorders;
			public ushort atomWindowType;
			public ushort wCreatorVersion;
		}

		/// <summary>
		/// The same string yields the same message id in every process, so windows can agree on a
		/// custom message.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern uint RegisterWindowMessage(string lpString);

		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowInfo(int hwnd, ref WINDOWINFO pwi);

		[DllImport("user32.dll")]
		public static extern IntPtr GetParent(IntPtr hWnd);

		/// <summary>
		/// nMaxCount is the StringBuilder's capacity including the terminating null; longer titles
		/// are cut off.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

		/// <summary>
		/// uCmd is a GW_ constant, such as GW_CHILD (5) or GW_HWNDNEXT (2).
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();
	}
}
