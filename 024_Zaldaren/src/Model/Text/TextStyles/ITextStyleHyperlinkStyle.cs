/*
 * Describes one link state: text color, decoration and decoration color, with a read-only
 * StyleType and a modified flag.
 */
using Zaldaren.Enums;

namespace Zaldaren.Model.Text.TextStyles;

public interface ITextStyleHyperlinkStyle
{
    TextColor ForeColor { get; set; }
    TextStyleHyperlinkDecoration Decoration { get; set; }
    TextColor DecorationColor { get; set; }
    TextStyleHyperlinkStyleType StyleType { get; }
    bool IsModified { get; }
}
