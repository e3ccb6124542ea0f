/*
 * Defines the legacy oval callout. Unlike the legacy rectangular callouts, it derives from
 * CalloutBaseShape, so it uses ICalloutBaseShapeRenderer for its bounds and display rectangle. It
 * leaves AnchorVertex off, so location changes do not touch the renderer's points.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Drawing;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    [Serializable]
    public sealed class LegacyOvalCalloutShape : CalloutBaseShape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LegacyOvalCalloutShapeModel> {

        public LegacyOvalCalloutShape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LegacyOvalCalloutShapeModel model) : base(model) { }

        LegacyOvalCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// This is smaller than the 97 by 65 default inherited from CalloutBaseShape.
        /// </summary>
        public override Size DefaultSize => new Size(88, 60);

        protected override void InitializeShape() {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.OvalCallout;

        protected override StockImages TimeLayerIconType => StockImages.LegacyOvalCallout;

        protected override Type LayerType => typeof(LegacyOvalCalloutShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LegacyOvalCallout;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;

        /// <summary>
        /// Builds the matching shape from the Zaldaren.Design namespace out of the XElement and the
        /// context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.LegacyOvalCalloutShape(xelement, context);
    }
}
