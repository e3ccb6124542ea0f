/*
 * Immutable event data that pairs the chosen theme thumbnail with the reason it was chosen.
 */
using System;
namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class ThemeSelectedEventArgs : EventArgs
{
    public IThemeThumbnail Theme { get; }

    public ThemeSelectionReason Reason { get; }

    public ThemeSelectedEventArgs(IThemeThumbnail theme, ThemeSelectionReason reason) {
        Theme = theme;
        Reason = reason;
    }
}
