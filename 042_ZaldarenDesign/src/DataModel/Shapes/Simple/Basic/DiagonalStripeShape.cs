/*
 * Builds the diagonal-stripe drawing shape over a DiagonalStripeShapeModel. Initialization names
 * the model and sets the shape's own foreground to theme Color1. The default-appearance override
 * writes the same Color1 into any appearance it is given and fixes its colour scheme. New stripes
 * start as a small square, and the remaining overrides are constant lookups for icon, group,
 * layer, renderer kind, feature flag and the XML counterpart factory.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    /// <summary>
    /// Diagonal stripes
    /// </summary>
    [Serializable]
    public sealed class DiagonalStripeShape : DrawingShape<DiagonalStripeShapeModel>
    {
        public DiagonalStripeShape(DiagonalStripeShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Serialization constructor that forwards to the base.
        /// </summary>
        private DiagonalStripeShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Sets both the name and the current foreground after base setup, so these values are not
        /// left at whatever the base assigned.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
            // This affects this instance's Appearance directly, while UpdateDefaultShapeAppearance
            // below only touches the appearance object passed to it.
            Appearance.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
        }

        /// <summary>
        /// Base defaults are applied first and then replaced with Color1 and the Fixed scheme;
        /// reversing the order could let the base values win.
        /// </summary>
        protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
            base.UpdateDefaultShapeAppearance(key, a);

            a.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
            a.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.Fixed;
        }

        /// <summary>
        /// Equivalent to new Size(60, 60): a 60-by-60 square, set through property initializers.
        /// </summary>
        public override System.Drawing.Size DefaultSize
            => new System.Drawing.Size
            {
                Height = 60,
                Width = 60,
            };

        protected override StockImages TimeLayerIconType => StockImages.Graphics_diagonalstripeshape;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheDiagonalStripes;

        protected override string DefaultTypeName => Properties.Resources.DiagonalStripe;

        protected override Type LayerType => typeof(DiagonalStripeShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.DiagonalStripe;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds the same-named Zaldaren.Design shape from XML; the full name avoids the clash.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.DiagonalStripeShape(xelement, context);
    }
}
