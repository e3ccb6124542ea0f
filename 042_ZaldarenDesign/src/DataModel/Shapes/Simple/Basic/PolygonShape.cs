/*
 * Defines the regular polygon drawing shape, whose number of sides is held by its renderer. The
 * side count picks the default size, the grid-snap ratio and the timeline icon. The icon image is
 * cached in a field, so Initialize with a side count clears that cache after setting the count.
 */
using System;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Utility;
using System.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class PolygonShape : DrawingShape<PolygonShapeModel>
    {
        /// <summary>
        /// Creates the shape around a brand-new polygon model.
        /// </summary>
        public PolygonShape() : base(new PolygonShapeModel()) { }

        public PolygonShape(PolygonShapeModel model) : base(model) { }
        PolygonShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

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
        /// The side count is set only after the slide initialization. The cached icon is then
        /// dropped, so the next TimeLayerImage read loads the image for the new count.
        /// </summary>
        public void Initialize(ISlideBase slide, int sides)
        {
            Initialize(slide);
            ((IPolygonShapeRenderer)Renderer).Sides = sides;
            icon = null;
        }

        /// <summary>
        /// Five sides give 105 by 96 and six give 108 by 96. Any other count, or a renderer that is
        /// not a polygon renderer, gives 96 by 96.
        /// </summary>
        public override Size DefaultSize
        {
            get
            {
                if (Renderer is IPolygonShapeRenderer r)
                {
                    switch (r.Sides)
                    {
                        case 5:
                            return new Size(105, 96);
                        case 6:
                            return new Size(108, 96);
                    }
                }
                return new Size(96, 96);
            }
        }

        /// <summary>
        /// Width is changed only when the layer's width and height both equal 1 and the polygon has
        /// five or six sides. For height 96, that gives 104.64 for a pentagon or 111.36 for a
        /// hexagon. Every other case leaves both values as passed in.
        /// </summary>
        public override void SnapToGrid(ref float width, ref float height)
        {
            if (Layer.Width.Equal(1) && Layer.Height.Equal(1))
            {
                if (Renderer is IPolygonShapeRenderer r)
                {
                    switch (r.Sides)
                    {
                        case 5:
                            width = height * 1.09F;
                            return;
                        case 6:
                            width = height * 1.16F;
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Cached icon, filled lazily by TimeLayerImage and cleared by Initialize.
        /// </summary>
        Image icon;

        /// <summary>
        /// The shared stock image is loaded once and then reused. A change in side count is only
        /// reflected after Initialize clears the cache.
        /// </summary>
        public override Image TimeLayerImage
        {
            get
            {
                if (TimeLayerIconType != StockImages.None && icon == null)
                {
                    icon = StockResources.GetSharedImage(TimeLayerIconType);
                }
                return icon;
            }
        }

        /// <summary>
        /// Maps 5, 6, 7, 8, 10 and 12 sides to their own icons; any other count falls back to the
        /// pentagon icon.
        /// </summary>
        protected override StockImages TimeLayerIconType
        {
            get
            {
                switch (((IPolygonShapeRenderer)Renderer).Sides)
                {
                    case 5:
                        return StockImages.ShapePentagon;
                    case 6:
                        return StockImages.ShapeHexagon;
                    case 7:
                        return StockImages.ShapeHeptagon;
                    case 8:
                        return StockImages.ShapeOctagon;
                    case 10:
                        return StockImages.ShapeDecagon;
                    case 12:
                        return StockImages.ShapeDodecagon;
                }

                return StockImages.ShapePentagon;
            }
        }
        protected override Type LayerType => typeof(PolygonShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Polygon;
        public override string PluralTriggerDescription => Resources.ThePolygons;
        protected override string DefaultTypeName => Resources.Polygon;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            // Builds a fresh polygon from the given XML element and context.
            return new PolygonShape(xelement, context);
        }
    }
}
