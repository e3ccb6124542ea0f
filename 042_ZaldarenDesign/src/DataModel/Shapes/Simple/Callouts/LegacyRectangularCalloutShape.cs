/*
 * Splits the legacy rectangular callout into a generic base and a sealed shape. The generic class
 * fixes the name, icon, layer and renderer type, so LegacyRoundedRectangularCalloutShape can reuse
 * it with its own model and override those settings again. The sealed class binds the model and
 * adds the feature and the experiment candidate.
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

    /// <summary>
    /// TModel must be a LegacyRectangularCalloutShapeModel, or a model derived from it, with a
    /// parameterless constructor.
    /// </summary>
    [Serializable]
    public abstract class LegacyRectangularCalloutShape<TModel> : LegacyCalloutBaseShape<TModel> where TModel : Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LegacyRectangularCalloutShapeModel, new() {

        protected LegacyRectangularCalloutShape(TModel model) : base(model) { }

        protected LegacyRectangularCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.RectangularCallout;

        protected override StockImages TimeLayerIconType => StockImages.LegacyRectangularCallout;

        protected override Type LayerType => typeof(LegacyRectangularCalloutShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LegacyRectangularCallout;
    }

    /// <summary>
    /// This has the same name as the generic base; C# tells the two apart by their type parameter
    /// count.
    /// </summary>
    [Serializable]
    public sealed class LegacyRectangularCalloutShape : LegacyRectangularCalloutShape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LegacyRectangularCalloutShapeModel> {

        public LegacyRectangularCalloutShape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LegacyRectangularCalloutShapeModel model) : base(model) { }

        LegacyRectangularCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;

        /// <summary>
        /// Returns the same-named shape from Zaldaren.Design, built from the XElement and the
        /// context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.LegacyRectangularCalloutShape(xelement, context);
    }
}
