using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// A toolbar's TBN_GETINFOTIP request: the button and the buffer to write its tip into.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct NMTBGETINFOTIP
{
    public NMHDR hdr;
    public IntPtr pszText;
    public int cchTextMax;
    public int iItem;
    public IntPtr lParam;
}
