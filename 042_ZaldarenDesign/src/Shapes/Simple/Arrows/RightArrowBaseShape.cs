/*
 * Abstract base for the right-arrow family, providing defaults that subclasses may replace. The
 * defaults are the right-arrow display name, a 104 by 52 size, the right-arrow icon and the plain
 * layer type. ShapeRendererType is declared abstract again, so each concrete arrow must name its
 * own renderer.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Resources;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public abstract class RightArrowBaseShape : ArrowBaseShape
    {
        public abstract override ShapeRendererType ShapeRendererType { get; }

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // This is set after base initialization; DefaultTypeName is virtual, so each subclass
            // gets its own resource string here.
            name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.RightArrow;

        protected RightArrowBaseShape()
        {
        }

        protected RightArrowBaseShape(RightArrowBaseShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        protected RightArrowBaseShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        public override Size DefaultSize
        {
            get
            {
                return new Size(104, 52);
            }
        }

        protected override StockImages TimeLayerIconType => StockImages.RightArrowShape;

        protected override Type LayerType => typeof(RightArrowBaseShapeLayer);

        #region Obsolete

        /// <summary>
        /// Deserialization constructor, protected so the subclass counterparts can chain to it.
        /// </summary>
        protected RightArrowBaseShape(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
