using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The capabilities GetDeviceCaps reads.
/// </summary>
public enum DeviceCap
{
    HORZRES = 8, VERTRES = 10, LOGPIXELSX = 88, LOGPIXELSY = 90, DESKTOPVERTRES = 117, DESKTOPHORZRES = 118,
}
