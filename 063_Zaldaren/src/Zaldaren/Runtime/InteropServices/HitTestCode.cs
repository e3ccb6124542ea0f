using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The results of a WM_NCHITTEST: where on a window a point lies (HTBETA and HTRUNNINGMAN, also named Reduce, mark the program's own caption buttons; the dock button answers HTZOOM, the code of HTHELP).
/// </summary>
public enum HitTestCode
{
    HTTRANSPARENT = -1, Nowhere = 0, NoWhere = Nowhere, HTNOWHERE = Nowhere, HTCLIENT = 1, Client = HTCLIENT, HTCAPTION = 2, Caption = HTCAPTION,
    HTSYSMENU = 3, SysMenu = HTSYSMENU, HTMINBUTTON = 8, MinButton = HTMINBUTTON, Minimize = HTMINBUTTON,
    HTMAXBUTTON = 9, MaxButton = HTMAXBUTTON, Maximize = HTMAXBUTTON, HTZOOM = 21, HTLEFT = 10, HTRIGHT = 11, HTTOP = 12,
    HTTOPLEFT = 13, HTTOPRIGHT = 14, HTBOTTOM = 15, HTBOTTOMLEFT = 16, HTBOTTOMRIGHT = 17, HTBORDER = 18, VerticalScroll = 7,
    HTCLOSE = 20, Close = HTCLOSE, HTHELP = HTZOOM, Help = HTHELP, HTBETA = 0x100, HTRUNNINGMAN = 0x101, Reduce = HTRUNNINGMAN,
}
