using System.ComponentModel;
using System.Drawing;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

/// <summary>
/// A colour block of a <see cref="ThemeColorPicker"/>: it keeps the theme colour it shows, so that
/// a pick (or its live preview) follows the theme instead of a fixed colour.
/// </summary>
[ToolboxItem(false)]
public sealed class ThemeColorPickerItem : Zaldaren.Ribbon.Items.ColorPicker.ColorPickerItem
{
    public ThemeColorPickerItem(ThemeColor themeColor, Color color)
        : base(color)
    {
        ThemeColor = themeColor;
    }

    public ThemeColor ThemeColor { get; }
}
