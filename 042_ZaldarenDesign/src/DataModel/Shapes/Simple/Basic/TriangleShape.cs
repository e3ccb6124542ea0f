/*
 * Defines the triangle drawing shape, sized around equilateral proportions. Grid snapping sets
 * width to height × 2/√3, and the default size comes close to that ratio. Margins can be refined
 * by the renderer, and default text sits centred both ways.
 */
using System;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Utility;
using System.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;
using HorizontalAlign = Zaldaren.DataModel.Enums.HorizontalAlign;
using VerticalAlign = Zaldaren.DataModel.Enums.VerticalAlign;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class TriangleShape : DrawingShape<TriangleShapeModel>
    {
        public TriangleShape(TriangleShapeModel model) : base(model) { }
        TriangleShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Base initialization runs first; the model is then named after the localized default type
        /// name.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            Model.Name = DefaultTypeName;
        }

        /// <summary>
        /// With Precise calculation, the renderer refines the base margins for these bounds. Any
        /// other calculation type returns the base margins unchanged, whatever the alignment.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds)
        {
            var ret = base.GetMargins(bounds);

            if (MarginCalculationType == MarginCalculationType.Precise)
            {
                ret = Renderer.GetMargins(bounds, ret);
            }

            return ret;
        }

        /// <summary>
        /// Matches the snap ratio closely: 96 × 2/√3 ≈ 110.85, rounded here to 111.
        /// </summary>
        public override Size DefaultSize => new (111, 96);

        /// <summary>
        /// The width is recomputed from the height only when the layer's width and height both
        /// equal 1. The factor is about 1.1547, so a height of 96 gives a width of about 110.85.
        /// The height is never changed.
        /// </summary>
        public override void SnapToGrid(ref float width, ref float height)
        {
            if (Layer.Width.Equal(1) && Layer.Height.Equal(1))
            {
                width = height * (2 / (float)Math.Sqrt(3));
            }
        }

        /// <summary>
        /// Text defaults to the centre both horizontally and vertically, using the data-model
        /// alignment enums aliased above.
        /// </summary>
        public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Center;
        public override VerticalAlign DefaultVerticalAlign => VerticalAlign.Center;

        protected override StockImages TimeLayerIconType => StockImages.ShapeTriangle;
        protected override Type LayerType => typeof(TriangleShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Triangle;
        public override string PluralTriggerDescription => Resources.TheTriangles;
        protected override string DefaultTypeName => Resources.Triangle;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            // Builds a fresh triangle from the given XML element and context.
            return new TriangleShape(xelement, context);
        }
    }
}
