/*
 * Abstract drawing shape in the rectangle shape group that uses DoubleCornerRectangleShapeLayer as
 * its layer type and the rectangles plural text in trigger descriptions; its constructors only
 * forward to DrawingShape.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Rectangles
{
    [Serializable]
    public abstract class DoubleCornerRectangleShape : DrawingShape
    {
        protected DoubleCornerRectangleShape()
        {
        }


        protected DoubleCornerRectangleShape(DoubleCornerRectangleShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        protected DoubleCornerRectangleShape(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        protected DoubleCornerRectangleShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public override ShapeGroup ShapeGroup => ShapeGroup.Rectangle;

        /// <summary>
        /// The layer class named here adds nothing of its own and only forwards its constructor to
        /// DrawingShapeLayer.
        /// </summary>
        protected override Type LayerType => typeof(DoubleCornerRectangleShapeLayer);

        public override string PluralTriggerDescription => Properties.Resources.TheRectangles;
    }
}
