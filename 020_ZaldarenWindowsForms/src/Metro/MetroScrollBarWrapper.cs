using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// Stand-in: paints a window's own (native, non-client) scroll bars in the Metro style through
/// native hooks that are not available here, so the window keeps its system scroll bars.
/// The per-window scroll bar state that MetroScrollProperties reads and writes is kept here.
/// </summary>
public sealed class MetroScrollBarWrapper : IDisposable
{
    private const int SIF_ALL = 0x17;
    private static readonly Dictionary<IntPtr, MetroScrollBarInfo> infos = new Dictionary<IntPtr, MetroScrollBarInfo>();

    public MetroScrollBarWrapper(IntPtr handle)
    {
    }

    public void Dispose()
    {
    }

    internal static MetroScrollBarInfo GetScrollBarInfoFromHwnd(IntPtr handle)
    {
        lock (infos)
        {
            if (!infos.TryGetValue(handle, out MetroScrollBarInfo info))
                infos[handle] = info = new MetroScrollBarInfo();
            return info;
        }
    }

    internal static void SetScrollBarInfoFromHwnd(IntPtr handle, MetroScrollBarInfo info)
    {
        lock (infos)
            infos[handle] = info;
    }

    /// <summary>
    /// Reads the bar (SB_HORZ 0, SB_VERT 1) from the window into its stored data; a drag's track
    /// position stays as stored while the thumb is tracked.
    /// </summary>
    internal static MetroScrollBarData GetScrollBarDataFromHwnd(IntPtr handle, int bar)
    {
        MetroScrollBarInfo info = GetScrollBarInfoFromHwnd(handle);
        MetroScrollBarData data = bar == 1 ? info.VScroll : info.HScroll;
        WindowStyles style = bar == 1 ? WindowStyles.WS_VSCROLL : WindowStyles.WS_HSCROLL;
        data.Visible = ((WindowStyles)user32.GetWindowLong(handle, (int)WindowLongs.GWL_STYLE) & style) != 0;
        SCROLLINFO si = GetScrollInfoFromHwnd(handle, bar);
        if (info.ThumbTracking)
            si.nTrackPos = data.ScrollInfo.nTrackPos;
        data.ScrollInfo = si;
        return data;
    }

    internal static SCROLLINFO GetScrollInfoFromHwnd(IntPtr handle, int bar)
    {
        SCROLLINFO si = new SCROLLINFO { cbSize = Marshal.SizeOf(typeof(SCROLLINFO)), fMask = SIF_ALL };
        user32.GetScrollInfo(handle, bar, ref si);
        return si;
    }

    /// <summary>
    /// Writes range, page and position to the window and keeps the track position, which the
    /// window itself does not take.
    /// </summary>
    internal static void SetScrollInfoFromHwnd(IntPtr handle, int bar, SCROLLINFO si)
    {
        MetroScrollBarInfo info = GetScrollBarInfoFromHwnd(handle);
        (bar == 1 ? info.VScroll : info.HScroll).ScrollInfo.nTrackPos = si.nTrackPos;
        si.cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
        si.fMask = SIF_ALL;
        user32.SetScrollInfo(handle, bar, ref si, false);
    }
}
