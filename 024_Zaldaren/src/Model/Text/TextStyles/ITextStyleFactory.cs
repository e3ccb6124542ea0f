/*
 * Resolves a style reference to an ITextStyle, with a separate call for the hyperlink style.
 */
using Zaldaren.Enums;

namespace Zaldaren.Model.Text.TextStyles;

public interface ITextStyleFactory
{
    ITextStyle GetTextStyle(ITextStyleRef styleRef);
    ITextStyle GetHyperlinkTextStyle();
}
