/*
 * Defines the line callout 2 variant with border and accent bar as a sealed concrete shape over a
 * generic abstract base, which other classes can reuse with a different model type. The generic
 * base sits on LineCallout2Shape<TModel> and sets the default name, TimeLayerIconType and renderer
 * type. It inherits its LineCallout2ShapeLayer layer type unchanged. The sealed class adds the
 * callout feature flag and builds an experiment candidate from XML.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Callouts;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts
{
    [Serializable]
    public sealed class LineCallout2BorderAndAccentBarShape : LineCallout2BorderAndAccentBarShape<LineCallout2BorderAndAccentBarShapeModel>
    {
        public LineCallout2BorderAndAccentBarShape(LineCallout2BorderAndAccentBarShapeModel model) : base(model)
        {
        }

        LineCallout2BorderAndAccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;
    
        /// <summary>
        /// Builds the shape of the same name from the Zaldaren.Design.Shapes namespace out of the
        /// given XML element and context; nothing from this instance is passed along.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2BorderAndAccentBarShape(xelement, context);
        }
    }

    [Serializable]
    public abstract class LineCallout2BorderAndAccentBarShape<TModel> : LineCallout2Shape<TModel> where TModel : LineCallout2BorderAndAccentBarShapeModel, new()
    {
        protected LineCallout2BorderAndAccentBarShape(TModel model) : base(model)
        {
        }

        protected LineCallout2BorderAndAccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // DefaultTypeName is virtual, so this assignment and every one further up the chain
            // store the most-derived override's string; for the sealed class that is the
            // LineCallout2BorderAndAccentBarShape resource.
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout2BorderAndAccentBarShape;
        protected override StockImages TimeLayerIconType => StockImages.Line_Callout_2_border__and_accent_bar_;

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout2BorderAndAccentBar;
    }
}
