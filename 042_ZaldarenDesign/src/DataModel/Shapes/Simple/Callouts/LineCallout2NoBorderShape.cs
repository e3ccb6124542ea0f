/*
 * Defines the borderless line callout 2 as a sealed shape directly over LineCallout2Shape<TModel>.
 * It overrides that base's name, icon and renderer type and keeps the inherited
 * LineCallout2ShapeLayer layer type. It also names the callout feature flag and turns an XML
 * element and context into the matching experiment candidate shape.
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
    public sealed class LineCallout2NoBorderShape : LineCallout2Shape<LineCallout2NoBorderShapeModel>
    {
        public LineCallout2NoBorderShape(LineCallout2NoBorderShapeModel model) : base(model)
        {
        }

        /// <summary>
        /// Has the deserialization constructor signature and only forwards to the base.
        /// </summary>
        LineCallout2NoBorderShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // The virtual DefaultTypeName resolves here, so the name becomes the
            // LineCallout2NoBorderShape resource rather than the LineCallout2Shape one.
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout2NoBorderShape;

        protected override StockImages TimeLayerIconType => StockImages.Line_Callout_2_no_border_;

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout2NoBorder;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;
    
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout2NoBorderShape(xelement, context);
        }
    }
}
