/*
 * A zoom-and-pan region shape for storyline slides. It uses the Zoom time-layer icon and a
 * ZoomPanShapeLayer on the canvas. It supports no states and cannot change its shape type. On
 * creation, its model is named "Zoom Pan Region".
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Storyline.Shapes;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Shapes;

namespace ElbeLia.DataModel.Shapes
{
    [Serializable]
    public sealed class ZoomPanShape : StorylineShape<ZoomPanShapeModel>
    {
        public ZoomPanShape() : base(new ZoomPanShapeModel())
        {
        }

        public ZoomPanShape(ZoomPanShapeModel model) : base(model)
        {
        }

        private ZoomPanShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override string PluralTriggerDescription => CaptureResources.Resources.TheZoomPanShapes;
    
        protected override string DefaultTypeName => CaptureResources.Resources.ZoomPanShape;

        protected override void InitializeShape()
        {
            // The base runs first, so the fixed name set here wins over any name the base assigns.
            base.InitializeShape();
            Model.Name = "Zoom Pan Region";
        }

        protected override StockImages TimeLayerIconType => StockImages.Zoom;

        public override bool SupportsStates => false;

        public override bool CanChangeShapeType => false;

        protected override Type LayerType => typeof(ZoomPanShapeLayer);
    }
}
