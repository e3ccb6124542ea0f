/*
 * Defines the borderless line callout 3 as a sealed shape directly over LineCallout3Shape<TModel>.
 * It overrides that base's name, icon and renderer type and keeps the inherited
 * LineCallout3ShapeLayer layer type. It also names the callout feature flag and builds the
 * matching experiment candidate shape from an XML element and context.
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
    public sealed class LineCallout3NoBorderShape : LineCallout3Shape<LineCallout3NoBorderShapeModel>
    {
        public LineCallout3NoBorderShape(LineCallout3NoBorderShapeModel model) : base(model)
        {
        }

        /// <summary>
        /// Has the deserialization constructor signature and only forwards to the base.
        /// </summary>
        LineCallout3NoBorderShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // DefaultTypeName dispatches to this class's override, so the stored name is the
            // LineCallout3NoBorderShape resource.
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout3NoBorderShape;

        protected override StockImages TimeLayerIconType => StockImages.Line_Callout_3_no_border_;

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout3NoBorder;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;
    
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout3NoBorderShape(xelement, context);
        }
    }
}
