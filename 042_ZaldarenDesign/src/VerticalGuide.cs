/*
 * A vertical guide line whose Position is an x coordinate. Move uses only x, ignores y, stores the
 * previous position in Last and returns false when nothing changes. MoveByAmount is a relative
 * Move, and Clone builds a fresh guide at the current position, so the copy's Last equals its
 * Position.
 */
using System;
using System.Drawing.Drawing2D;
using System.Reactive.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

[Serializable]
public sealed class VerticalGuide : Guide
{
    public const string LocalName = "verticalGuide";
    public override XName XName => LocalName;

    public override Orientation Orientation => Orientation.Vertical;

    /// <summary>
    /// Last starts equal to Position, so a new guide has no earlier position.
    /// </summary>
    public VerticalGuide(int x)
    {
        Position = x;
        Last = Position;
    }
        
    public VerticalGuide(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    private VerticalGuide(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public override bool Move(int x, int y)
    {
        if (Position == x) return false;
                
        Last = Position;
        Position = x;
        return true;
    }

    public override bool MoveByAmount(int value)
    {
        // The y argument is 0 because Move ignores it; e.g. Position 50 and value -10 move the
        // guide to 40.
        return Move(Position + value, 0);
    }

    public override IGuide Clone()
    {
        return new VerticalGuide(Position);
    }
}
