using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The values GetWindowLong and SetWindowLong read and write.
/// </summary>
public enum WindowLongs
{
    GWL_WNDPROC = -4, GWL_HWNDPARENT = -8, GWL_STYLE = -16, GWL_EXSTYLE = -20,
}
