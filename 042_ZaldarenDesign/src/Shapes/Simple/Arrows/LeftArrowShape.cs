/*
 * Defines the left-pointing arrow as a RightArrowBaseShape variant. It keeps the base default size
 * of 104 by 52 and supplies its own XML element name, display name, timeline icon, layer type and
 * the renderer type that picks its geometry.
 */
using System;
using System.Xml.Linq;
using Zaldaren.Resources;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public sealed class LeftArrowShape : RightArrowBaseShape
    {
        public const string LocalName = "leftArrow";

        protected override XName XName => LocalName;

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // This is set after base initialization, so the display name is this type's resource
            // string.
            name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LeftArrow;

        public LeftArrowShape()
        {
        }

        public LeftArrowShape(LeftArrowShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        /// <summary>
        /// Loads from XML through the base constructor; nothing specific to the left arrow is read
        /// here.
        /// </summary>
        public LeftArrowShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {


        }

        protected override StockImages TimeLayerIconType
        {
            get
            {
                return StockImages.LeftArrowShape;
            }
        }

        protected override Type LayerType
        {
            get
            {
                return typeof(LeftArrowShapeLayer);
            }
        }

        public override ShapeRendererType ShapeRendererType
        {
            get
            {
                return ShapeRendererType.LeftArrow;
            }
        }

        #region Obsolete

        /// <summary>
        /// Deserialization constructor for the SerializationInfo path; it forwards everything to
        /// the base class.
        /// </summary>
        private LeftArrowShape(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
