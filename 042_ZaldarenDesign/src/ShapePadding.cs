using System;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// The inner spacing of a shape on its four sides, in whole units.
/// </summary>
[Serializable]
public sealed class ShapePadding : IShapePadding
{
    /// <summary>
    /// A new padding of zero on every side (a new instance each time, as paddings are changed in place).
    /// </summary>
    public static ShapePadding Empty => new ShapePadding();

    public ShapePadding()
    {
    }

    public ShapePadding(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public ShapePadding(ShapePadding other, CopyOptions copyOptions)
        : this(other.Left, other.Top, other.Right, other.Bottom)
    {
    }

    public ShapePadding(XElement xelement, IXContext context)
        : this((int?)xelement.Attribute("l") ?? 0, (int?)xelement.Attribute("t") ?? 0,
            (int?)xelement.Attribute("r") ?? 0, (int?)xelement.Attribute("b") ?? 0)
    {
    }

    public int Left { get; set; }

    public int Top { get; set; }

    public int Right { get; set; }

    public int Bottom { get; set; }

    public bool IsEmpty => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

    public XElement CreateXElement(IXWriter writer, XName? name = null) =>
        new XElement(name ?? "padding",
            new XAttribute("l", Left),
            new XAttribute("t", Top),
            new XAttribute("r", Right),
            new XAttribute("b", Bottom));
}
