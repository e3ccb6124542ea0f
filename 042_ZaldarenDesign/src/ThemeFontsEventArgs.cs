/*
 * Event data carrying the theme fonts an event refers to.
 */
using System;

using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design;

public sealed class ThemeFontsEventArgs : EventArgs
{
    public IThemeFonts Fonts { get; }

    public ThemeFontsEventArgs(IThemeFonts fonts)
    {
        this.Fonts = fonts;
    }
}
