/*
 * Contract deriving an ISpanStyle for a span node from its parent's style.
 */
using HtmlAgilityPack;
namespace Zaldaren.Text.TextConversion.HtmlToDocumentState
{
    public interface ISpanStyleExtractor
    {
        ISpanStyle GetStyle(HtmlNode spanNode, ISpanStyle parentStyle);
    }
}
