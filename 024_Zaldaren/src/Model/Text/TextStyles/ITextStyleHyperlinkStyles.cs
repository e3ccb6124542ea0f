/*
 * Groups the hyperlink look for hover, active and visited states, each an
 * ITextStyleHyperlinkStyle.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Model.Text.TextStyles;

public interface ITextStyleHyperlinkStyles : IXElementCreator
{
    ITextStyleHyperlinkStyle Hover { get; }
    ITextStyleHyperlinkStyle Active { get; }
    ITextStyleHyperlinkStyle Visited { get; }
}
