/*
 * A color picker that supplies a fixed list of ten standard colors in place of the base class's
 * list, passing its constructor arguments to the base unchanged.
 */
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.UI.Ribbon.Popups;

[ToolboxItem(false)]
public sealed class StandardColorPicker : ThemeColorPicker
{
    /// <summary>
    /// Builds a new list on every call, so changes a caller makes to one list never reach the next.
    /// Each RGB color is wrapped with the same second argument, 100000.
    /// </summary>
    protected override List<ThemeColor> GetColors()
    {
        return new List<ThemeColor>
        {
            ThemeColor.FromColor(Color.FromArgb(192, 0, 0), 100000),
            ThemeColor.FromColor(Color.FromArgb(255, 0, 0), 100000),
            ThemeColor.FromColor(Color.FromArgb(255, 192, 0), 100000),
            ThemeColor.FromColor(Color.FromArgb(255, 255, 0), 100000),
            ThemeColor.FromColor(Color.FromArgb(146, 208, 80), 100000),
            ThemeColor.FromColor(Color.FromArgb(0, 176, 80), 100000),
            ThemeColor.FromColor(Color.FromArgb(0, 176, 240), 100000),
            ThemeColor.FromColor(Color.FromArgb(0, 112, 192), 100000),
            ThemeColor.FromColor(Color.FromArgb(0, 32, 96), 100000),
            ThemeColor.FromColor(Color.FromArgb(112, 48, 160), 100000),
        };
    }

    public StandardColorPicker(string context, bool full) : base(context, full)
    {
    }
}
