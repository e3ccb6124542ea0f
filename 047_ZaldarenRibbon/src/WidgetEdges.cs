using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Zaldaren.Ribbon;

/// <summary>
/// The four edge widths of a widget's padding or margin.
/// </summary>
[Serializable]
[TypeConverter(typeof(WidgetEdgesConverter))]
public struct WidgetEdges
{
    /// <summary>Edges of zero width.</summary>
    public static readonly WidgetEdges Empty = new WidgetEdges(0);

    private int left;
    private int top;
    private int right;
    private int bottom;

    /// <summary>Creates edges of the same width on every side.</summary>
    public WidgetEdges(int all)
        : this(all, all, all, all)
    {
    }

    /// <summary>Creates edges of the given widths.</summary>
    public WidgetEdges(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public int Left { get { return left; } set { left = value; } }

    public int Top { get { return top; } set { top = value; } }

    public int Right { get { return right; } set { right = value; } }

    public int Bottom { get { return bottom; } set { bottom = value; } }

    /// <summary>The sum of the left and right edges.</summary>
    [Browsable(false)]
    public int Horizontal { get { return left + right; } }

    /// <summary>The sum of the top and bottom edges.</summary>
    [Browsable(false)]
    public int Vertical { get { return top + bottom; } }

    /// <summary>Shrinks a rectangle by these edges.</summary>
    public Rectangle Deflate(Rectangle rectangle)
    {
        return new Rectangle(rectangle.X + left, rectangle.Y + top,
            rectangle.Width - Horizontal, rectangle.Height - Vertical);
    }

    public static bool operator ==(WidgetEdges a, WidgetEdges b)
    {
        return a.left == b.left && a.top == b.top && a.right == b.right && a.bottom == b.bottom;
    }

    public static bool operator !=(WidgetEdges a, WidgetEdges b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is WidgetEdges && this == (WidgetEdges)obj;
    }

    public override int GetHashCode()
    {
        return left ^ (top << 8) ^ (right << 16) ^ (bottom << 24);
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.CurrentCulture, "{0}, {1}, {2}, {3}", left, top, right, bottom);
    }
}
