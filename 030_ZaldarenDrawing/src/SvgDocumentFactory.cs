/*
 * Opens SVG from a file path or a stream with the Svg library and wraps the result in
 * SvgDocumentWrapper, which exposes it as ISvgDocument and forwards bounds calculation to the
 * wrapped document.
 */
using System.Drawing;
using System.IO;

using Svg;

namespace Zaldaren.Drawing;

public sealed class SvgDocumentFactory : ISvgDocumentFactory
{
    public ISvgDocument Open(string filePath) {
        return new SvgDocumentWrapper(SvgDocument.Open(filePath));
    }

    public ISvgDocument Open(Stream stream) {
        return new SvgDocumentWrapper(SvgDocument.Open<SvgDocument>(stream));
    }
}

internal sealed class SvgDocumentWrapper : ISvgDocument {
    private readonly SvgDocument svgDocument;

    public SvgDocumentWrapper(SvgDocument svgDocument) {
        this.svgDocument = svgDocument;
    }

    public RectangleF CalculateBounds() => svgDocument.CalculateBounds();
}
