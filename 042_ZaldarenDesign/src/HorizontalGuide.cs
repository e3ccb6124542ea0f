/*
 * A horizontal guide line held at one y position, built from a coordinate, an XML element or
 * serialization data. Move ignores x, keeps the previous position in Last and reports whether
 * anything changed.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    [Serializable]
    public sealed class HorizontalGuide : Guide
    {
        public const string LocalName = "horizontalGuide";

        public HorizontalGuide(int y)
        {
            Position = y;
            // Last starts equal to Position, so a new guide has no earlier position.
            Last = Position;
        }

        public HorizontalGuide(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        private HorizontalGuide(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override XName XName => LocalName;
        public override Orientation Orientation => Orientation.Horizontal;

        public override bool Move(int x, int y)
        {
            // A no-op move leaves Last alone; from 40, Move(0, 55) sets Last 40 and Position 55.
            if (Position == y)
                return false;
            Last = Position;
            Position = y;
            return true;
        }

        public override bool MoveByAmount(int value)
        {
            return Move(0, Position + value);
        }

        public override IGuide Clone()
        {
            // Only Position is copied, so the clone's Last equals its Position.
            return new HorizontalGuide(Position);
        }
    }
}
