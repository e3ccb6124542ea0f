/*
 * Event data carrying a theme together with an ApplyToAll flag for the receiver.
 */
using System;

using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design;

public sealed class ThemeEventArgs : EventArgs
{
    public ITheme Theme { get; }
    public bool ApplyToAll { get; }
    public ThemeEventArgs(ITheme theme, bool applyToAll)
    {
        this.Theme = theme;
        ApplyToAll = applyToAll;
    }
}
