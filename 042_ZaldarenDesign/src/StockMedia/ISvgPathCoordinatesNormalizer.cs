/*
 * Takes an SVG stream and returns a stream with normalized path coordinates.
 */
using System.IO;

namespace Zaldaren.Design.StockMedia;

public interface ISvgPathCoordinatesNormalizer
{
    Stream Normalize(Stream svgStream);
}
