/*
 * Defines the horizontal arrow with a head at each end as a RightArrowBaseShape variant. It
 * supplies its own XML element name, display name, a wider default size of 129 by 52, timeline
 * icon, layer type and renderer type. The renderer type selects the double-headed geometry.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using Zaldaren.Resources;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class LeftRightArrowShape : RightArrowBaseShape
    {
        public const string LocalName = "leftRightArrow";

        protected override XName XName => LocalName;

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // This is applied after base initialization, so the display name is this type's
            // resource string.
            name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LeftRightArrow;

        public LeftRightArrowShape()
        {
        }

        public LeftRightArrowShape(LeftRightArrowShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        /// <summary>
        /// Reads from XML through the base constructor and adds nothing of its own.
        /// </summary>
        public LeftRightArrowShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        public override Size DefaultSize
        {
            get
            {
                // Wider than the base default of 104 by 52, which leaves room for a head at each
                // end.
                return new Size(129, 52);
            }
        }

        protected override StockImages TimeLayerIconType
        {
            get
            {
                return StockImages.LeftRightArrowShape;
            }
        }

        protected override Type LayerType
        {
            get
            {
                return typeof(LeftRightArrowShapeLayer);
            }
        }

        public override ShapeRendererType ShapeRendererType
        {
            get
            {
                return ShapeRendererType.LeftRightArrow;
            }
        }

        #region Obsolete

        /// <summary>
        /// Deserialization constructor for the SerializationInfo path; it only forwards to the
        /// base.
        /// </summary>
        private LeftRightArrowShape(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
