/*
 * Defines line callout 3 as a generic abstract base and a sealed class that uses it with the plain
 * model. The base sets the default name, icon, layer type and renderer type shared by line callout
 * 3 shapes. The sealed class supplies the callout feature flag and creates the matching experiment
 * candidate from XML. The border, accent bar and no-border variants derive from the generic base
 * and replace some of these values.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Callouts;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts
{
    [Serializable]
    public sealed class LineCallout3Shape : LineCallout3Shape<LineCallout3ShapeModel>
    {
        public LineCallout3Shape(LineCallout3ShapeModel model) : base(model)
        {
        }

        /// <summary>
        /// Has the deserialization constructor signature and only forwards to the base.
        /// </summary>
        LineCallout3Shape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;
    
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3Shape(xelement, context);
        }
    }

    [Serializable]
    public abstract class LineCallout3Shape<TModel> : LineCalloutBaseShape<TModel> where TModel : LineCallout3ShapeModel, new()
    {
        protected LineCallout3Shape(TModel model) : base(model)
        {
        }

        protected LineCallout3Shape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout3Shape;

        protected override StockImages TimeLayerIconType => StockImages.Line_Callout_3;

        /// <summary>
        /// Replaces the LineCalloutBaseShapeLayer chosen by LineCalloutBaseShape; variants that
        /// don't override LayerType keep this one.
        /// </summary>
        protected override System.Type LayerType => typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3ShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout3;
    }
}
