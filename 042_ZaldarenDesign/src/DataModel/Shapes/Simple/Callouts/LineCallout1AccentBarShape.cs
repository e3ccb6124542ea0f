/*
 * Defines the accent-bar variant of line callout 1 on top of the generic border-and-accent-bar
 * base. It replaces that base's name, icon and renderer type, while keeping the
 * LineCallout1ShapeLayer set two levels up. It also supplies the feature and the experiment
 * candidate built from XML.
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
    public sealed class LineCallout1AccentBarShape : LineCallout1BorderAndAccentBarShape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1AccentBarShapeModel> {

        public LineCallout1AccentBarShape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1AccentBarShapeModel model) : base(model) { }

        LineCallout1AccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout1AccentBarShape;

        protected override StockImages TimeLayerIconType => StockImages.LineCallout1AccentBar;

        /// <summary>
        /// This overrides the LineCallout1BorderAndAccentBar renderer chosen by the generic base.
        /// </summary>
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout1AccentBar;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;

        /// <summary>
        /// Builds the same-named Zaldaren.Design shape from the XElement and the context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1AccentBarShape(xelement, context);
    }
}
