/*
 * Defines the down-pointing arrow as a RightArrowBaseShape variant. It supplies its own XML
 * element name, display name, tall default size, timeline icon, layer type and renderer type. The
 * geometry lives in the renderer chosen through ShapeRendererType. GetMargins passes the base
 * margins to that renderer to adjust.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Resources;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class DownArrowShape : RightArrowBaseShape
    {
        public const string LocalName = "downArrow";

        protected override XName XName => LocalName;

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // This runs after base initialization, so the display name ends up as this type's
            // resource string.
            name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.DownArrow;

        public DownArrowShape()
        {
        }

        public DownArrowShape(DownArrowShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public DownArrowShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        public override Size DefaultSize
        {
            get
            {
                // The arrow is twice as tall as it is wide, unlike the base default of 104 by 52,
                // so a new arrow points along its long side.
                return new Size(52, 104);
            }
        }

        public override IMargins GetMargins(RectangleF bounds)
        {
            // The renderer receives the base margins and its result is returned;
            // DownArrowShapeRenderer zeroes them and sets only left and right.
            return Renderer.GetMargins(bounds, base.GetMargins(bounds));
        }

        protected override StockImages TimeLayerIconType
        {
            get
            {
                return StockImages.DownArrowShape;
            }
        }

        protected override Type LayerType
        {
            get
            {
                return typeof(DownArrowShapeLayer);
            }
        }

        public override ShapeRendererType ShapeRendererType
        {
            get
            {
                return ShapeRendererType.DownArrow;
            }
        }

        #region Obsolete

        private DownArrowShape(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
