/*
 * Defines the no-border line callout directly on the generic LineCallout1Shape. It gets its own
 * name, icon and renderer type, keeps the inherited LineCallout1ShapeLayer, and adds the feature
 * and the experiment candidate.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    [Serializable]
    public sealed class LineCallout1NoBorderShape : LineCallout1Shape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1NoBorderShapeModel> {

        public LineCallout1NoBorderShape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1NoBorderShapeModel model) : base(model) { }

        LineCallout1NoBorderShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            // The name comes from the LineCallout1NoBorderShape resource, because DefaultTypeName
            // resolves to the override below.
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout1NoBorderShape;

        protected override StockImages TimeLayerIconType => StockImages.LineCallout1NoBorder;

        /// <summary>
        /// This is chosen over the LineCallout1 renderer type of the generic base.
        /// </summary>
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout1NoBorder;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;

        /// <summary>
        /// Builds the same-named Zaldaren.Design shape from the XElement and the context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1NoBorderShape(xelement, context);
    }
}
