/*
 * Renders an SVG stream to a bitmap or an enhanced metafile no larger than a given size. Each
 * public method first passes the stream through the path coordinate normaliser, loads the result
 * as an SVG document, then hands it to a private renderer. The private renderers apply the
 * requested strip options to the loaded document before rendering, and only the metafile path can
 * drop elements outside the view box.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Zaldaren.Drawing;
using Svg;

namespace Zaldaren.Design.StockMedia;

public sealed class SvgIconRenderer : ISvgRenderer
{
    private readonly ISvgPathCoordinatesNormalizer svgPathCoordinatesNormalizer;

    public SvgIconRenderer(ISvgPathCoordinatesNormalizer svgPathCoordinatesNormalizer)
    {
        this.svgPathCoordinatesNormalizer = svgPathCoordinatesNormalizer;
    }
    
    public Bitmap RenderBitmap(Stream svgStream, SizeF maxSize, bool stripTextElements)
    {
        // Path coordinates are normalised before parsing, and the normalised stream, when it is not
        // the caller's stream, is disposed once the document is loaded.
        var normalizedStream = svgPathCoordinatesNormalizer.Normalize(svgStream);
        // Using on a null expression is legal and disposes nothing, which is how the caller's own
        // stream is left open.
        using (normalizedStream == svgStream ? null : normalizedStream)
        {
            var svgDocument = SvgDocument.Open<SvgDocument>(normalizedStream);

            return RenderBitmap(svgDocument, maxSize, stripTextElements);
        }
    }

    public Metafile RenderMetafile(Stream svgStream, SizeF maxSize, bool stripElementsOutsideViewbox, bool stripTextElements)
    {
        var normalizedStream = svgPathCoordinatesNormalizer.Normalize(svgStream);
        using (normalizedStream == svgStream ? null : normalizedStream)
        {
            var svgDocument = SvgDocument.Open<SvgDocument>(normalizedStream);

            return RenderMetafile(svgDocument, maxSize, stripElementsOutsideViewbox, stripTextElements);
        }
    }

    /// <summary>
    /// The strip calls change the loaded document itself, so they must run before the conversion
    /// below to affect the output.
    /// </summary>
    private static Metafile RenderMetafile(SvgDocument svgDocument, SizeF maxSize, bool stripElementsOutsideViewbox, bool stripTextElements)
    {
        if (stripTextElements)
        {
            svgDocument.StripTextElements();
        }
        
        if (stripElementsOutsideViewbox)
        {
            svgDocument.StripElementsOutsideViewbox();
        }
        
        // The maximum size bounds the rendered output; the bitmap path passes it the same way.
        return svgDocument.ToEnhancedMetafile(maxSize);
    }

    private static Bitmap RenderBitmap(SvgDocument svgDocument, SizeF maxSize, bool stripTextElements)
    {
        if (stripTextElements)
        {
            svgDocument.StripTextElements();
        }
        
        return svgDocument.ToBitmap(maxSize);
    }
}
