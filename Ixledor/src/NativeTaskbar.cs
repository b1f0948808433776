/*
 * Reads the shell's appbar data for the taskbar through SHAppBarMessage and turns it into the
 * taskbar's edge, thickness, auto-hide state and screen. GetTaskbarPlacement sends two messages,
 * each with a fresh AppBarData whose size is filled in. The bounds and edge come from the first
 * call, and the auto-hide state comes from the return value of the second.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

public static partial class NativeTaskbar
{
	// the native RECT
	public struct Rect
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	// the native APPBARDATA
	public struct AppBarData
	{
		public int CbSize;
		public IntPtr WindowHandle;
		public int CallbackMessage;
		public int Edge;
		public NativeTaskbar.Rect Bounds;
		public IntPtr LParam;
	}

	// main function
	[DllImport ("SHELL32", EntryPoint = "SHAppBarMessage", CallingConvention = CallingConvention.StdCall)]
	public static extern UInt16 AppBarMessage (int dwMessage, ref NativeTaskbar.AppBarData pData);

	// determine where the taskbar is and how high it is by the shell's appbar data
	public static void GetTaskbarPlacement (out NativeTaskbar.TaskbarEdge taskBarLocation, out int taskBarHeight, out bool autoHideTaskBar, out Screen screen)
	{
		NativeTaskbar.AppBarData msgData = new NativeTaskbar.AppBarData ();
		// The shell needs CbSize set to the structure's size before every call.
		msgData.CbSize = Marshal.SizeOf (msgData);
		// These defaults stay if the shell reports an edge other than 0 to 3: Bottom, height 0 and
		// no auto-hide.
		taskBarHeight = 0;
		taskBarLocation = NativeTaskbar.TaskbarEdge.Bottom;
		autoHideTaskBar = false;
		AppBarMessage (5, ref msgData);

        // This is the midpoint of the bounds. For Left 0, Right 1920, Top 1040 and Bottom 1080 it
        // gives (960, 1060), so Screen.FromPoint picks the monitor that holds the taskbar.
        Point centre = new Point(msgData.Bounds.Left - ((msgData.Bounds.Left - msgData.Bounds.Right) / 2), msgData.Bounds.Top - ((msgData.Bounds.Top - msgData.Bounds.Bottom) / 2));
		screen = Screen.FromPoint (centre);
                   
        switch (msgData.Edge)
        {
            case 3: // bottom
                taskBarLocation = NativeTaskbar.TaskbarEdge.Bottom;
                taskBarHeight = msgData.Bounds.Bottom - msgData.Bounds.Top;
                break;
            case 1: // top
                taskBarLocation = NativeTaskbar.TaskbarEdge.Top;
                taskBarHeight = msgData.Bounds.Bottom - msgData.Bounds.Top;
                break;
            case 0: // left
                taskBarLocation = NativeTaskbar.TaskbarEdge.Left;
                // For side edges the thickness is the width, so taskBarHeight always measures the
                // bar's depth away from its edge.
                taskBarHeight = msgData.Bounds.Right - msgData.Bounds.Left;
                break;
            case 2: // right
                taskBarLocation = NativeTaskbar.TaskbarEdge.Right;
                taskBarHeight = msgData.Bounds.Right - msgData.Bounds.Left;
                break;
        }

		// get ABM_GETSTATE info
		msgData = new NativeTaskbar.AppBarData ();
		msgData.CbSize = Marshal.SizeOf (msgData);
        uint ret = AppBarMessage(4, ref msgData);
        // Return values 1 and 3 mean auto-hide. 0, 2 or any other value leave it false.
        switch (ret)
        {
            case 2:
                autoHideTaskBar = false;
                break;
            case 1:
                autoHideTaskBar = true;
                break;
            case 3:
                autoHideTaskBar = true;
                break;
            case 0:
                autoHideTaskBar = false;
                break;
        }
	}

}
