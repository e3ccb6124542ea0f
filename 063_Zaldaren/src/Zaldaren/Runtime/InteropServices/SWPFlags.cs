using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The SetWindowPos and WINDOWPOS flags (SWP_).
/// </summary>
[Flags]
public enum SWPFlags
{
    SWP_SHOWWINDOW = 0x0040,
}
