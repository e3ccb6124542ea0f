using System;
#nullable enable

namespace Zaldaren.Design;

/// <summary>
/// Bit flags, so states combine; for example Hover | Checked = 9.
/// </summary>
[Flags]
public enum ShapeStateAdornment
{
    None = 0,
    Hover = 1 << 0, // 1   //* mouse over, animators play for lines, caption and button types
    Down = 1 << 1, // 2   //* mouse down, animators play for button type
    Visited = 1 << 2, // 4 // mouse down and then up, animators play for hotspot type
    Checked = 1 << 3, // 8 // check button
    /// <summary>
    /// The same bit as Checked: a checked shape shows its "Selected" state.
    /// </summary>
    Selected = Checked,
    /// <summary>
    /// Disabled overrides Normal and Hover but can still be combined with Checked, for example 16 |
    /// 8 = 24.
    /// </summary>
    Disabled = 1 << 4, // 16  //* disabled, animators never play, overrides normal and hover, can be 'checked'
    DragOver = 1 << 5, // 32 - drag and drop, draggable d&d shapes
    DropCorrect = 1 << 6, // 64 - drag and drop, drop target
    DropIncorrect = 1 << 7, // 128 - drag and drop, drop target
    /// <summary>
    /// Written as 256 rather than a shift, but it equals 1 &lt;&lt; 8 and does not overlap the
    /// other bits.
    /// </summary>
    Review = 256, // 1 << 8 - correct/incorrect review shapes
}
