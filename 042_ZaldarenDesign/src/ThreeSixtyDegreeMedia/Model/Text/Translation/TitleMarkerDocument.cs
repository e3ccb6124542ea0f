/*
 * Wraps another marker document so title text is bold unless a span says otherwise. Spans with no
 * bold setting are exported as bold and imported as not bold, while explicit settings pass through
 * unchanged.
 */
using System.Linq;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Span = Zaldaren.Text.Xml.Span;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text.Translation;

using Document = Zaldaren.Text.Xml.Document;

/// <summary>
/// Horrible hack to enable bold be default for titles.
/// </summary>
internal sealed class TitleMarkerDocument : IMarkerDocument
{
    private readonly IMarkerDocument markerDocument;

    public string SourceCheckSum => markerDocument.SourceCheckSum;

    public TitleMarkerDocument(IMarkerDocument markerDocument)
    {
        this.markerDocument = markerDocument;
    }

    public IDocument GetDocument()
    {
        IDocument document = markerDocument.GetDocument();
        return AlterBoldingForExport(document);
    }

    /// <summary>
    /// sourceCheckSum defaults to null here and is passed to the wrapped document as given.
    /// </summary>
    public void SetDocument(IDocument document, string sourceCheckSum = null)
    {
        Document newDocument = AlterBoldingForImport(document);
        markerDocument.SetDocument(newDocument, sourceCheckSum);
    }

    private Document AlterBoldingForExport(IDocument document)
    {
        return AlterDocumentBolding(document, unspecifiedSpanBolding: true);
    }

    /// <summary>
    /// Rebuilds the document from copied blocks and spans, replacing each span's style with one
    /// whose bold flag is always resolved.
    /// </summary>
    private static Document AlterDocumentBolding(IDocument document,
        bool unspecifiedSpanBolding)
    {
        IContent content = document.Content;

        Block[] newBlocks = content.Blocks.Select(b =>
        {
            Span[] newSpans = b.Spans.Select(
                    sp => AlterBoldingOnSpan(sp, unspecifiedSpanBolding))
                .ToArray();

            return new Block(b) { spans = newSpans };
        }).ToArray();

        Content newContent = new(content) { blocks = newBlocks };

        return new(document) { content = newContent };
    }

    private static Span AlterBoldingOnSpan(ISpan span,
        bool unspecifiedSpanBolding)
    {
        ISpanStyle spanStyle = span.Style;
        // Example: an unset bold becomes true on export and false on import, and an explicit false
        // stays false both ways, so a title span exported as bold and saved back keeps an explicit
        // true.
        Zaldaren.Text.Xml.SpanStyle newSpanStyle = new(spanStyle)
        {
            FontIsBold = spanStyle.FontIsBold.GetValueOrDefault(unspecifiedSpanBolding)
        };

        return new(span) { style = newSpanStyle };
    }

    private Document AlterBoldingForImport(IDocument document)
    {
        return AlterDocumentBolding(document, unspecifiedSpanBolding: false);
    }
}
