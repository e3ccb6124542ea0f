/*
 * Contract that builds one ISpan from an HTML span node.
 */
using HtmlAgilityPack;
namespace Zaldaren.Text.TextConversion.HtmlToDocumentState
{
    public interface ISpanGenerator
    {
        ISpan CreateSpan(HtmlNode spanNode);
    }
}
