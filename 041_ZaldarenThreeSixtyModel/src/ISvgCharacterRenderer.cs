using System.Drawing;
using System.Drawing.Imaging;
using System.IO;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents an SVG-based photographic character image renderer
  /// </summary>
  public interface ISvgCharacterRenderer
  {
    /// <summary>
    /// Renders a bitmap containing an SVG image.
    /// </summary>
    /// <param name="svgStream">A stream containing an SVG image.</param>
    /// <param name="maxDimension">The maximum desired width/height of the bitmap.</param>
    /// <returns>
    /// A Bitmap containing the image.
    /// </returns>
    Bitmap RenderBitmap(Stream svgStream, int maxDimension);

    /// <summary>
    /// Renders a vector image (WMF format) containing an SVG image.
    /// </summary>
    /// <param name="svgStream">A stream containing an SVG image.</param>
    /// <returns>
    /// A Metafile containing the WMF.
    /// </returns>
    Metafile RenderMetafile(Stream svgStream);
  }
}
