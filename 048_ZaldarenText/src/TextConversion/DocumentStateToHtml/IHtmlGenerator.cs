/*
 * Contract for turning an IDocument model into an HtmlAgilityPack HtmlDocument.
 */
using HtmlAgilityPack;
namespace Zaldaren.Text.TextConversion.DocumentStateToHtml
{
    public interface IHtmlGenerator
    {
        HtmlDocument GenerateHtmlDocument(IDocument document);
    }
}
