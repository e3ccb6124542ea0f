/*
 * Configures the base block generator for markers with simple block style and span style
 * extractors around a span generator supplied by the caller.
 */
using Zaldaren.Text.TextConversion.HtmlToDocumentState;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text.Translation.
    HtmlToDocumentState;

public sealed class MarkerBlockGenerator : BlockGenerator
{
    internal MarkerBlockGenerator(ISpanGenerator spanGenerator)
        : base(spanGenerator, new SimpleBlockStyleExtractor(), new SpanStyleExtractor())
    {
    }
}
