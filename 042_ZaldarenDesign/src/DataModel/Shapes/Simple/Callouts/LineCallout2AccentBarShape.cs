/*
 * Defines the accent-bar variant of line callout 2 on the generic
 * LineCallout2BorderAndAccentBarShape. It sets its own name, icon and renderer type, and it adds
 * the feature and the experiment candidate built from XML.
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
    public sealed class LineCallout2AccentBarShape : LineCallout2BorderAndAccentBarShape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout2AccentBarShapeModel> {

        public LineCallout2AccentBarShape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout2AccentBarShapeModel model) : base(model) { }

        LineCallout2AccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            // Sets the name from the LineCallout2AccentBarShape resource, which DefaultTypeName
            // resolves to at every level.
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout2AccentBarShape;

        protected override StockImages TimeLayerIconType => StockImages.LineCallout2AccentBar;

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout2AccentBar;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;

        /// <summary>
        /// Returns the same-named Zaldaren.Design shape, built from the XElement and the context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2AccentBarShape(xelement, context);

    }
}
