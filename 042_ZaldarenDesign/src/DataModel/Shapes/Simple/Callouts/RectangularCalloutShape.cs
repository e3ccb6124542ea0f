/*
 * Defines the rectangular callout as a generic abstract base over CalloutSpecialBaseShape<TModel>
 * and a sealed class that uses it with the plain model. The base sets the caption name, a 120 by
 * 64 default size, the Caption group, icon, layer, renderer type and AnchorVertex. The sealed
 * class adds the captions feature flag and builds the matching experiment candidate from XML. The
 * rounded rectangular callout derives from the same generic base, so it gets these defaults unless
 * it overrides them.
 */
using System;
using System.Drawing;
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
    public sealed class RectangularCalloutShape : RectangularCalloutShape<RectangularCalloutShapeModel>
    {
        public RectangularCalloutShape(RectangularCalloutShapeModel model) : base(model)
        {
        }

        RectangularCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IFeature ScientistFeature => Features.ScientistCaptions;
    
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.RectangularCalloutShape(xelement, context);
        }
    }

    [Serializable]
    public abstract class RectangularCalloutShape<TModel> : CalloutSpecialBaseShape<TModel> where TModel : RectangularCalloutShapeModel, new()
    {
        protected RectangularCalloutShape(TModel model) : base(model)
        {
        }

        protected RectangularCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // Stores the most-derived DefaultTypeName; for the sealed class above this is the
            // RectangularCaption resource, since it has no override of its own.
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.RectangularCaption;

        public override Size DefaultSize => new Size(120, 64);

        public override ShapeGroup ShapeGroup => ShapeGroup.Caption;

        protected override StockImages TimeLayerIconType => StockImages.Rectangular_Callout;

        protected override System.Type LayerType => typeof(Zaldaren.Design.Shapes.Simple.Callouts.RectangularCalloutShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.RectangularCallout;

        /// <summary>
        /// Inherited unchanged by the rounded variant, which does not override it.
        /// </summary>
        protected override bool AnchorVertex => true;
    }
}
