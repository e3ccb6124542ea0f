using System;

namespace Zaldaren.Ribbon.Rendering;

/// <summary>
/// The state in which the renderer draws a widget part; states combine.
/// </summary>
[Flags]
public enum DrawState
{
    None = 0,
    Normal = 0,
    Default = 0,
    Hot = 1,
    Pressed = 2,
    Pushed = 2,
    Checked = 4,
    Disabled = 8,
    Inactive = 16,
}
