using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren
{
    /// <summary>
    /// Inner spacing of a shape or cell on its four sides, in pixels. The constructor takes the
    /// sides in the order left, right, top, bottom.
    /// </summary>
    [Serializable]
    public class Margins : IMargins
    {
        public static Margins Empty => new Margins();

        public Margins()
        {
        }

        public Margins(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public Margins(IMargins other) : this(other.Left, other.Right, other.Top, other.Bottom)
        {
        }

        public Margins(XElement xelement, IXContext context)
        {
            Left = (int?)xelement.Attribute("l") ?? 0;
            Top = (int?)xelement.Attribute("t") ?? 0;
            Right = (int?)xelement.Attribute("r") ?? 0;
            Bottom = (int?)xelement.Attribute("b") ?? 0;
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int Height => Top + Bottom;
        public int Width => Left + Right;

        public bool IsEmpty => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

        public void SetAll(int value) => Left = Top = Right = Bottom = value;

        public Rectangle Deflate(Rectangle r) =>
            Rectangle.FromLTRB(r.Left + Left, r.Top + Top, r.Right - Right, r.Bottom - Bottom);

        public RectangleF Deflate(RectangleF r) =>
            RectangleF.FromLTRB(r.Left + Left, r.Top + Top, r.Right - Right, r.Bottom - Bottom);

        public Rectangle Inflate(Rectangle r) =>
            Rectangle.FromLTRB(r.Left - Left, r.Top - Top, r.Right + Right, r.Bottom + Bottom);

        public RectangleF Inflate(RectangleF r) =>
            RectangleF.FromLTRB(r.Left - Left, r.Top - Top, r.Right + Right, r.Bottom + Bottom);

        public object Clone() => new Margins(this);

        public XElement CreateXElement(IXWriter writer, XName? name = null) =>
            new XElement(name ?? "margins",
                new XAttribute("l", Left),
                new XAttribute("t", Top),
                new XAttribute("r", Right),
                new XAttribute("b", Bottom));

        public override bool Equals(object? obj) =>
            obj is IMargins m && m.Left == Left && m.Top == Top && m.Right == Right && m.Bottom == Bottom;

        public override int GetHashCode() => (Left, Top, Right, Bottom).GetHashCode();
    }
}
