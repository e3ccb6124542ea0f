/*
 * Cached image bounds, with a way to clear them.
 */
using System.Drawing;

namespace Zaldaren.Design.Shapes
{
    internal interface IImageBoundsCache
    {
        RectangleF Bounds { get; }
        void Clear();
    }
}
