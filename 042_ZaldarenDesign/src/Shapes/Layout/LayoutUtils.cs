using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes.Layout;

/// <summary>
/// Size and bounds arithmetic for laying out shapes: a zero maximum means unbounded, and bounds
/// that a call does not specify keep the element's current values.
/// </summary>
internal static class LayoutUtils
{
    /// <summary>The largest size, standing for "no limit".</summary>
    public static readonly Size MaxSize = new Size(int.MaxValue, int.MaxValue);

    /// <summary>A zero width or height becomes unbounded; for example (0, 50) gives (MaxValue, 50).</summary>
    public static Size ConvertZeroToUnbounded(Size size)
    {
        return new Size(size.Width == 0 ? MaxSize.Width : size.Width, size.Height == 0 ? MaxSize.Height : size.Height);
    }

    /// <summary>The smaller width and the smaller height of the two sizes.</summary>
    public static SizeF IntersectSizes(SizeF a, SizeF b)
    {
        return new SizeF(System.Math.Min(a.Width, b.Width), System.Math.Min(a.Height, b.Height));
    }

    /// <summary>The larger width and the larger height of the two sizes.</summary>
    public static SizeF UnionSizes(SizeF a, SizeF b)
    {
        return new SizeF(System.Math.Max(a.Width, b.Width), System.Math.Max(a.Height, b.Height));
    }

    /// <summary>Puts the element's current value into each of x, y, width and height that specified leaves out.</summary>
    public static void UpdateSpecifiedBounds(IArrangedElement element, ref float x, ref float y, ref float width, ref float height, BoundsSpecified specified)
    {
        RectangleF bounds = element.Bounds;
        if ((specified & BoundsSpecified.X) == BoundsSpecified.None)
        {
            x = bounds.X;
        }

        if ((specified & BoundsSpecified.Y) == BoundsSpecified.None)
        {
            y = bounds.Y;
        }

        if ((specified & BoundsSpecified.Width) == BoundsSpecified.None)
        {
            width = bounds.Width;
        }

        if ((specified & BoundsSpecified.Height) == BoundsSpecified.None)
        {
            height = bounds.Height;
        }
    }
}
