using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

/// <summary>
/// A ribbon colour picker that shows a set of theme colours: by default the current theme's text,
/// background and accent colours, resolved against the current slide's theme. Derived pickers
/// give other colours through <see cref="GetColors"/>. <see cref="Context"/> names what the picked
/// colour is for.
/// </summary>
[ToolboxItem(false)]
public class ThemeColorPicker : Zaldaren.Ribbon.Items.ColorPicker
{
    private static readonly ThemeColorType[] ThemeColorTypes =
    {
        ThemeColorType.Light1, ThemeColorType.Dark1, ThemeColorType.Light2, ThemeColorType.Dark2,
        ThemeColorType.Accent1, ThemeColorType.Accent2, ThemeColorType.Accent3,
        ThemeColorType.Accent4, ThemeColorType.Accent5, ThemeColorType.Accent6,
    };

    public ThemeColorPicker(string context, bool full)
    {
        Context = context;
        Full = full;
        ShowGraduations = full;
        ReloadColors();
    }

    /// <summary>What the picked colour is for (one of the formatter context's colour contexts).</summary>
    public string Context { get; }

    /// <summary>Whether the graduated tints and shades are shown under each colour.</summary>
    public bool Full { get; }

    /// <summary>The theme colours shown, in order.</summary>
    public IReadOnlyList<ThemeColor> ThemeColors { get; private set; } = new List<ThemeColor>();

    /// <summary>Shows the colours of <see cref="GetColors"/> again, resolved against the current theme.</summary>
    public void ReloadColors()
    {
        var themeColors = GetColors();
        ThemeColors = themeColors;
        var drawingTheme = ProjectProvider.DrawingTheme;
        Colors.Clear();
        Colors.AddRange(themeColors.Select(color => drawingTheme != null ? color.ToColor(drawingTheme) : color.Color).ToArray());
    }

    /// <summary>
    /// The theme colour's own block keeps that theme colour; a graduation keeps the colour it shows.
    /// </summary>
    protected override Zaldaren.Ribbon.Items.ColorPicker.ColorPickerItem CreateItem(int colorIndex, System.Drawing.Color color, System.Drawing.Color shown)
    {
        var themeColor = shown == color && colorIndex < ThemeColors.Count ? ThemeColors[colorIndex] : (ThemeColor)shown;
        return new ThemeColorPickerItem(themeColor, shown);
    }

    /// <summary>The colours to show; the current theme's ten colours unless a derived picker gives others.</summary>
    protected virtual List<ThemeColor> GetColors()
    {
        return ThemeColorTypes.Select(type => ThemeColor.FromTheme(type)).ToList();
    }
}
