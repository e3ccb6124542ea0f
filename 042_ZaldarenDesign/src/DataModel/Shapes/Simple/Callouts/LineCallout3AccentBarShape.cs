/*
 * Defines line callout 3 with border and accent bar, along with its accent-bar-only variant. Both
 * sealed classes derive from the generic abstract base, which sets name, icon and renderer type
 * over LineCallout3Shape<TModel> and inherits its LineCallout3ShapeLayer layer type. The accent
 * bar class overrides those three again, so it shares the layer type but reports its own name,
 * icon and renderer. Each sealed class supplies the callout feature flag and builds an experiment
 * candidate from XML.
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
    public sealed class LineCallout3AccentBarShape : LineCallout3BorderAndAccentBarShape<LineCallout3AccentBarShapeModel>
    {
        public LineCallout3AccentBarShape(LineCallout3AccentBarShapeModel model) : base(model)
        {
        }

        LineCallout3AccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // Because DefaultTypeName is virtual, the base assignments already produce this
            // class's string; the name ends as the LineCallout3AccentBarShape resource, not
            // LineCallout3BorderAndAccentBarShape.
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout3AccentBarShape;

        protected override StockImages TimeLayerIconType => StockImages.Line_Callout_3_accent_bar_;

        /// <summary>
        /// Overrides the base's LineCallout3BorderAndAccentBar value, so the two sealed classes
        /// report different renderer types while sharing one layer type.
        /// </summary>
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout3AccentBar;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;
    
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3AccentBarShape(xelement, context);
        }
    }

    [Serializable]
    public sealed class LineCallout3BorderAndAccentBarShape : LineCallout3BorderAndAccentBarShape<LineCallout3BorderAndAccentBarShapeModel>
    {
        public LineCallout3BorderAndAccentBarShape(LineCallout3BorderAndAccentBarShapeModel model) : base(model)
        {
        }

        LineCallout3BorderAndAccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;
    
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3BorderAndAccentBarShape(xelement, context);
        }
    }

    [Serializable]
    public abstract class LineCallout3BorderAndAccentBarShape<TModel> : LineCallout3Shape<TModel> where TModel : LineCallout3BorderAndAccentBarShapeModel, new()
    {
        protected LineCallout3BorderAndAccentBarShape(TModel model) : base(model)
        {
        }

        protected LineCallout3BorderAndAccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout3BorderAndAccentBarShape;
        protected override StockImages TimeLayerIconType => StockImages.Line_Callout_3_border_and_accent_bar_;

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout3BorderAndAccentBar;
    }
}
