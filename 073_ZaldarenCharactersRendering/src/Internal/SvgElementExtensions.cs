using System.Drawing;
using Svg;

namespace Zaldaren.Characters.Rendering.Internal
{
    /// <summary>
    /// The drawn extent of SVG content in its own coordinates, transforms applied.
    /// </summary>
    internal static class SvgElementExtensions
    {
        internal static RectangleF CalculateBounds(this SvgDocument svgDocument) => svgDocument.Bounds;

        internal static RectangleF CalculateBounds(this SvgVisualElement svgElement) => svgElement.Bounds;
    }
}
