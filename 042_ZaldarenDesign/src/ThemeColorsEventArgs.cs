/*
 * Event data that carries the theme colors an event refers to.
 */
using System;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design;

public sealed class ThemeColorsEventArgs : EventArgs
{
    public IThemeColors Colors { get; }

    public ThemeColorsEventArgs(IThemeColors colors)
    {
        this.Colors = colors;
    }
}
