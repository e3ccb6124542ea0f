/*
 * Defines the cloud callout with its own size (180 by 96), name, icon, layer, renderer type and
 * feature. It is the only shape in these files that turns AnchorVertex on, so the base class saves
 * and restores its renderer's points around moves.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Drawing;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    [Serializable]
    public sealed class CloudCalloutShape : CalloutSpecialBaseShape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.CloudCalloutShapeModel> {

        public CloudCalloutShape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.CloudCalloutShapeModel model) : base(model) { }

        CloudCalloutShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.CloudCaption;

        public override Size DefaultSize => new Size(180, 96);

        protected override StockImages TimeLayerIconType => StockImages.CloudCallout;

        /// <summary>
        /// Unlike the Callout group set in CalloutBaseShape, this shape reports the Caption group.
        /// </summary>
        public override ShapeGroup ShapeGroup => ShapeGroup.Caption;

        protected override Type LayerType => typeof(CloudCalloutShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.CloudCallout;

        /// <summary>
        /// This is always false for this shape, whatever state is passed in.
        /// </summary>
        protected override bool EmfVectored(IShapeStateInfo shapeState) => false;

        protected override bool AnchorVertex => true;

        protected override IFeature ScientistFeature => Features.ScientistCaptions;

        /// <summary>
        /// Builds the same-named shape from the Zaldaren.Design namespace out of an XElement and a
        /// context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.CloudCalloutShape(xelement, context);

    }
}
