using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The commands of ShowWindow.
/// </summary>
public enum ShowWindow
{
    SW_HIDE = 0, SW_SHOWNORMAL = 1, SW_SHOW = 5, SW_SHOWNA = 8,
}
