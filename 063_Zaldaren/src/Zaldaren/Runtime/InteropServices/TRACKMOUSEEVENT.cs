using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The window and events TrackMouseEvent asks to be told about. A class, so that one instance is
/// kept and handed by reference.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class TRACKMOUSEEVENT
{
    public int cbSize = Marshal.SizeOf(typeof(TRACKMOUSEEVENT));
    public int dwFlags;
    public IntPtr hwndTrack;
    public int dwHoverTime;
}
