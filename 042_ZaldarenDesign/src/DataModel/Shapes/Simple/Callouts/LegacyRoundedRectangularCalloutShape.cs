/*
 * Defines the legacy rounded rectangular callout on top of the generic legacy rectangular base. It
 * overrides the name, icon, layer and renderer type that base sets, and it adds its own feature
 * and experiment candidate. Bounds come from LegacyCalloutBaseShape through an
 * ILegacyCalloutBaseShapeRenderer.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Drawing;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    [Serializable]
    public sealed class LegacyRoundedRectangularCalloutShape : LegacyRectangularCalloutShape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LegacyRoundedRectangularCalloutShapeModel> {

        public LegacyRoundedRectangularCalloutShape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LegacyRoundedRectangularCalloutShapeModel model) : base(model) { }

        LegacyRoundedRectangularCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            // The name ends up as the RoundedRectangularCallout resource, because DefaultTypeName
            // resolves to the override below at every level.
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.RoundedRectangularCallout;

        protected override StockImages TimeLayerIconType => StockImages.LegacyRoundedRectangularCallout;

        protected override Type LayerType => typeof(LegacyRoundedRectangularCalloutShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LegacyRoundedRectangularCallout;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;

        /// <summary>
        /// Returns the Zaldaren.Design counterpart, built from the XElement and the context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.LegacyRoundedRectangularCalloutShape(xelement, context);
    }
}
