/*
 * Adapts an ITextStyles collection to ITextStyleFactory by forwarding style lookups and the
 * hyperlink style to it; if the collection is null, both methods return null.
 */
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;

namespace ElbeLia.AI.Chat.Tools.Writer.Document;

sealed class SlideNotesTextStyleFactory : ITextStyleFactory
{
    readonly ITextStyles textStyles;

    public SlideNotesTextStyleFactory(ITextStyles textStyles) => this.textStyles = textStyles;

    public ITextStyle? GetTextStyle(ITextStyleRef styleRef) => textStyles?.GetTextStyle(styleRef);

    public ITextStyle? GetHyperlinkTextStyle() => textStyles?.HyperlinkStyle;
}
