/*
 * Event data for ThemeColorsSelected: it carries the chosen theme color set and the scope it
 * applies to, both fixed when the object is created.
 */
using Zaldaren.Drawing.Theme;
using System;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class ThemeColorsSelectedEventArgs : EventArgs
{
    public IThemeColors Colors { get; }
    public ThemeApplyTo ApplyTo { get; }
    public ThemeColorsSelectedEventArgs(IThemeColors colors, ThemeApplyTo applyTo)
    {
        Colors = colors;
        ApplyTo = applyTo;
    }
}
