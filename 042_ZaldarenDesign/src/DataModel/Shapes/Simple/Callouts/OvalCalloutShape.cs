/*
 * Defines the oval callout as a sealed shape over CalloutSpecialBaseShape<TModel>, placed in the
 * Caption shape group and gated by the captions feature flag rather than the callout one. It sets
 * its own default size, margins, name, icon, layer and renderer type. It returns false from
 * EmfVectored for every shape state and marks AnchorVertex true. It also builds the matching
 * experiment candidate from XML.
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
    public sealed class OvalCalloutShape : CalloutSpecialBaseShape<OvalCalloutShapeModel>
    {
        public OvalCalloutShape(OvalCalloutShapeModel model) : base(model)
        {
        }

        OvalCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.OvalCalloutShape;

        public override ShapeGroup ShapeGroup => ShapeGroup.Caption;

        /// <summary>
        /// Default size of 88 by 60, smaller than the 120 by 64 given to the rectangular callouts.
        /// </summary>
        public override Size DefaultSize => new Size(88, 60);

        protected override IMargins GetDefaultMargins()
        {
            // Passes 15 for the first two margin arguments and 0 for the other two; a new instance
            // is returned on each call.
            return new Margins(15, 15, 0, 0);
        }

        protected override StockImages TimeLayerIconType => StockImages.Oval_Callout;

        protected override System.Type LayerType => typeof(Zaldaren.Design.Shapes.Simple.Callouts.OvalCalloutShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.OvalCallout;

        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            // Returns false whatever the shape state is.
            return false;
        }

        protected override bool AnchorVertex => true;

        protected override IFeature ScientistFeature => Features.ScientistCaptions;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Callouts.OvalCalloutShape(xelement, context);
        }
    }
}
