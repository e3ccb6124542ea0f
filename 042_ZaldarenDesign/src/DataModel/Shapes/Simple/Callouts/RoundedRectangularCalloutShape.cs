/*
 * Defines the rounded rectangular callout as a sealed shape over RectangularCalloutShape<TModel>,
 * keeping that base's 120 by 64 default size and AnchorVertex true. It overrides the name, icon,
 * layer and renderer type, and returns false from EmfVectored for every shape state. It uses the
 * captions feature flag when building its experiment candidate from XML.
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
    public sealed class RoundedRectangularCalloutShape : RectangularCalloutShape<RoundedRectangularCalloutShapeModel>
    {
        public RoundedRectangularCalloutShape(RoundedRectangularCalloutShapeModel model) : base(model)
        {
        }

        RoundedRectangularCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // The name ends as the RoundedRectangularCalloutShape resource, replacing the
            // RectangularCaption name the generic base would otherwise give.
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.RoundedRectangularCalloutShape;

        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            return false;
        }

        protected override StockImages TimeLayerIconType => StockImages.Rounded_Rectangular_Callout;

        /// <summary>
        /// Matches the Caption group the generic base already sets.
        /// </summary>
        public override ShapeGroup ShapeGroup => ShapeGroup.Caption;

        protected override System.Type LayerType => typeof(Zaldaren.Design.Shapes.Simple.Callouts.RoundedRectangularCalloutShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.RoundedRectangularCallout;

        protected override IFeature ScientistFeature => Features.ScientistCaptions;
    
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.RoundedRectangularCalloutShape(xelement, context);
        }
    }
}
