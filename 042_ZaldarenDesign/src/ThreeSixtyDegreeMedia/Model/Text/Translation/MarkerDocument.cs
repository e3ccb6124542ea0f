/*
 * Converts a marker text element between stored HTML and the document model. GetDocument parses
 * the element's HTML and feeds the root node to the block generator. SetDocument renders a
 * document back to HTML, copies its base span style onto the element's font fields, stamps the
 * checksum and then asks the parent marker to persist the element.
 */
using System;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.TextConversion.DocumentStateToHtml;
using Zaldaren.Text.TextConversion.HtmlToDocumentState;
using Zaldaren.Text.Xml;
using HtmlAgilityPack;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text.Translation;

using Document = Zaldaren.Text.Xml.Document;

internal sealed class MarkerDocument : IMarkerDocument
{
    private readonly IThreeSixtyDegreeMediaMarker parentMarker;
    private readonly IThreeSixtyDegreeMediaMarkerTextElement textElement;
    private readonly IBlockGenerator blockGenerator;
    private readonly IHtmlGenerator htmlGenerator;

    public string SourceCheckSum => textElement.SourceCheckSum;

    internal MarkerDocument(IThreeSixtyDegreeMediaMarker parentMarker,
        IThreeSixtyDegreeMediaMarkerTextElement textElement,
        IBlockGenerator blockGenerator,
        IHtmlGenerator htmlGenerator)
    {
        this.parentMarker = parentMarker;
        this.textElement = textElement;
        this.blockGenerator = blockGenerator;
        this.htmlGenerator = htmlGenerator;
    }

    public IDocument GetDocument()
    {
        HtmlDocument htmlDocument = MakeHtmlDocument();
        return GetDocument(htmlDocument);
    }

    private HtmlDocument MakeHtmlDocument()
    {
        HtmlDocument htmlDoc = new();
        htmlDoc.LoadHtml(textElement.Html);
        return htmlDoc;
    }

    private Document GetDocument(HtmlDocument htmlDocument)
    {
        IContent documentContent = GetDocumentContent(htmlDocument);
        return new(documentContent);
    }

    private Content GetDocumentContent(HtmlDocument htmlDocument)
    {
        // With localization available, the blocks get an empty default style; otherwise the
        // element's family, size and weight form the base, where weight means bold only for "bold"
        // in any letter case and a null weight leaves boldness unset.
        IBlockStyle defaultBlockStyle = Features.Localization.IsAvailable()
            ? BlockStyles.EmptyStyle
            : new Zaldaren.Text.BlockStyle
            {
                BaseSpanStyle = new Zaldaren.Text.SpanStyle
                {
                    FontFamily = textElement.FontFamily,
                    FontIsBold = textElement.FontWeight?.Equals("bold",
                        StringComparison.OrdinalIgnoreCase),
                    FontSize = textElement.FontSize,
                }
            };

        var blocks = blockGenerator.CreateBlocks(htmlDocument.DocumentNode,
            defaultBlockStyle);

        return new()
        {
            blocks = blocks.Select(b => new Block(b)).ToArray()
        };
    }

    public void SetDocument(IDocument document, string sourceCheckSum)
    {
        HtmlDocument htmlDocument = htmlGenerator.GenerateHtmlDocument(document);
        // An empty render clears the HTML but leaves the old font fields as they were.
        if (!htmlDocument.DocumentNode.HasChildNodes)
        {
            textElement.Html = string.Empty;
        }
        else
        {
            textElement.Html = htmlDocument.DocumentNode.InnerHtml;
            // The font source falls back from the theme style to the first block's style to
            // SpanStyles.None, so an empty block list still gives a style.
            ISpanStyle firstStyle = document.ThemeStyle?.BaseSpanStyle
                ?? document.Content.Blocks.FirstOrDefault()?.Style?.BaseSpanStyle
                ?? SpanStyles.None;

            textElement.FontFamily = firstStyle.FontFamily ?? textElement.FontFamily;

            // Family and size keep their old values when the style leaves them null, but weight is
            // always rewritten: anything other than true becomes "normal".
            textElement.FontWeight = firstStyle.FontIsBold == true ? "bold" : "normal";
            textElement.FontSize = firstStyle.FontSize ?? textElement.FontSize;
        }

        // The checksum is stamped on both paths, and persisting comes last so the parent receives
        // every updated field.
        textElement.SourceCheckSum = sourceCheckSum;
        parentMarker.PersistTextElementChanges(textElement);
    }
}
