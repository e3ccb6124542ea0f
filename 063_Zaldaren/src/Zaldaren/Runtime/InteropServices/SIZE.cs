using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// A Win32 size.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct SIZE
{
    public int cx;
    public int cy;

    public SIZE(int cx, int cy)
    {
        this.cx = cx;
        this.cy = cy;
    }

    public static implicit operator Size(SIZE size) => new Size(size.cx, size.cy);
}
