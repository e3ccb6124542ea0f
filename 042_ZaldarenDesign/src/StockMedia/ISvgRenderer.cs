/*
 * Renders an SVG stream to a Bitmap or Metafile within a maximum size, optionally stripping
 * elements.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
namespace Zaldaren.Design.StockMedia;

public interface ISvgRenderer
{
    Bitmap RenderBitmap(Stream svgStream, SizeF maxSize, bool stripTextElements);
    Metafile RenderMetafile(Stream svgStream, SizeF maxSize, bool stripElementsOutsideViewbox, bool stripTextElements);
}
