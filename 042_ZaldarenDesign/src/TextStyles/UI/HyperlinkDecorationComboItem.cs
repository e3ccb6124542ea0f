/*
 * Wraps a hyperlink decoration value so that a combo box can show a localized label for it through
 * ToString.
 */
using System;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Design.TextStyles.UI;

internal sealed class HyperlinkDecorationComboItem
{
    public TextStyleHyperlinkDecoration HyperlinkDecoration { get; }
    public HyperlinkDecorationComboItem(TextStyleHyperlinkDecoration hyperlinkDecoration)
    {
        HyperlinkDecoration = hyperlinkDecoration;
    }
    public override string ToString()
    {
            // Highlight, None and Underline each map to a resource string, with None taken from
            // the shared Zaldaren resource set. Any other value, such as NotSet, throws
            // ArgumentException when the item is displayed.
            return HyperlinkDecoration switch
            {
                TextStyleHyperlinkDecoration.Highlight => Properties.Resources.Highlight,
                TextStyleHyperlinkDecoration.None => Zaldaren.Properties.Resources.None,
                TextStyleHyperlinkDecoration.Underline => Properties.Resources.Underline,
                _ => throw new ArgumentException()
            };
    }
}
