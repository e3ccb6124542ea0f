/*
 * Defines the notched right arrow as a RightArrowBaseShape variant. It keeps the base default size
 * of 104 by 52 and supplies its own XML element name, display name, timeline icon, layer type and
 * the renderer type that selects its geometry.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Resources;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class NotchedRightArrowShape : RightArrowBaseShape
    {
        public const string LocalName = "notchedRightArrow";

        protected override XName XName => LocalName;

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // This runs after base initialization, so the display name becomes this type's
            // resource string.
            name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.NotchedRightArrow;

        public NotchedRightArrowShape()
        {
        }

        public NotchedRightArrowShape(NotchedRightArrowShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public NotchedRightArrowShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        protected override StockImages TimeLayerIconType => StockImages.NotchedRightArrowShape;

        protected override Type LayerType => typeof(NotchedRightArrowShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.NotchedRightArrow;

        #region Obsolete

        /// <summary>
        /// Deserialization constructor for the SerializationInfo path; it forwards to the base.
        /// </summary>
        private NotchedRightArrowShape(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
