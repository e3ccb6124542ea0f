/*
 * Defines line callout 2 as a generic abstract base and a sealed class that uses it with the plain
 * model. The base sets the default name, icon, layer type and renderer type shared by line callout
 * 2 shapes. The sealed class supplies the callout feature flag and creates the matching experiment
 * candidate from XML. The border-and-accent-bar and no-border variants derive from the generic
 * base and replace some of these values.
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
    public sealed class LineCallout2Shape : LineCallout2Shape<LineCallout2ShapeModel>
    {
        public LineCallout2Shape(LineCallout2ShapeModel model) : base(model)
        {
        }

        /// <summary>
        /// Has the deserialization constructor signature and only forwards to the base.
        /// </summary>
        LineCallout2Shape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;
    
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2Shape(xelement, context);
        }
    }

    [Serializable]
    public abstract class LineCallout2Shape<TModel> : LineCalloutBaseShape<TModel> where TModel : LineCallout2ShapeModel, new()
    {
        protected LineCallout2Shape(TModel model) : base(model)
        {
        }

        protected LineCallout2Shape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout2Shape;

        protected override StockImages TimeLayerIconType => StockImages.Line_Callout_2;

        /// <summary>
        /// Replaces the LineCalloutBaseShapeLayer chosen by LineCalloutBaseShape; variants that
        /// don't override LayerType keep this one.
        /// </summary>
        protected override System.Type LayerType => typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2ShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout2;
    }
}
