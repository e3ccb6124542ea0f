/*
 * Defines the pentagon arrow, a right-arrow variant whose outline is a flat body with a pointed
 * right end. It supplies its own XML element name, display name, default size of 104 by 52,
 * timeline icon, layer type and renderer type.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Resources;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class PentagonArrowShape : RightArrowBaseShape
    {
        public const string LocalName = "pentagonArrow";

        protected override XName XName => LocalName;

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // This is applied after base initialization, so the display name is the Pentagon
            // resource string.
            name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.Pentagon;

        public PentagonArrowShape()
        {
        }

        public PentagonArrowShape(PentagonArrowShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        /// <summary>
        /// Loads from XML through the base constructor only.
        /// </summary>
        public PentagonArrowShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        public override Size DefaultSize => new Size(104, 52);

        protected override StockImages TimeLayerIconType => StockImages.PentagonArrowShape;

        protected override Type LayerType => typeof(PentagonArrowShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.PentagonArrow;

        #region Obsolete

        /// <summary>
        /// Deserialization constructor for the SerializationInfo path; it forwards to the base.
        /// </summary>
        private PentagonArrowShape(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
