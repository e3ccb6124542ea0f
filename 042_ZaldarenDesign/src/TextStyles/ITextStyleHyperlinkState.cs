/*
 * Resolves hover hyperlink styling from a hover value plus the normal-state value or drawing
 * theme; GetPublishDecoration yields the player's decoration enum from the same inputs.
 */
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;

namespace Zaldaren.Design.TextStyles;

public interface ITextStyleHyperlinkState
{
    TextStyleHyperlinkDecoration GetDecorationOrDefault(TextStyleHyperlinkDecoration hoverDecoration, bool normalUnderlined);
    ThemeColor GetDecorationColorOrDefault(ThemeColor hoverDecorationColor, DrawingTheme drawingTheme);
    ThemeColor GetForeColorOrDefault(ThemeColor normalForeColor, DrawingTheme drawingTheme);

    Bridgewater.Player.Objects.Data.eHyperlinkDecoration GetPublishDecoration(TextStyleHyperlinkDecoration hoverDecoration, bool normalUnderlined);
}
