/*
 * Base for the legacy rectangular callouts. It derives from DrawingShape directly rather than from
 * CalloutBaseShape. It shares the 97 by 65 default size, the quick style type and the layer type
 * with the newer base, but it has no AnchorVertex handling and no DisplayRectangle override, and
 * it looks for ILegacyCalloutBaseShapeRenderer instead.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Shapes.Simple.Callouts;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    [Serializable]
    public abstract class LegacyCalloutBaseShape<TModel> : DrawingShape<TModel> where TModel : LegacyCalloutBaseShapeModel, new() {

        protected LegacyCalloutBaseShape(TModel model) : base(model) { }

        protected LegacyCalloutBaseShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override Size DefaultSize => new Size(97, 65);

        public override string PluralTriggerDescription => Properties.Resources.TheCallouts;

        /// <summary>
        ///   The bounding rectangle of the shape.
        /// </summary>
        public override RectangleF BoundingRectangle {
            get {
                var bounds = base.BoundingRectangle;
                //The Handle bounds have to be taken into account

                if (Renderer is not ILegacyCalloutBaseShapeRenderer calloutBaseShapeRenderer) {
                    // A renderer of any other type adds nothing to the base bounds.
                    return bounds;
                }
                else {
                    // This widens the bounds the same way as CalloutBaseShape: points are computed
                    // for an origin rectangle of the shape's size, and each is unioned as a 1 by 1
                    // rectangle. For example, a handle at (100,70) stretches bounds (0,0,97,65) to
                    // (0,0,101,71).
                    bounds = calloutBaseShapeRenderer.GetHandlePoints(new RectangleF(0, 0, this.Location.Width, this.Location.Height)).Aggregate(bounds, (current, vertexPoint) => RectangleF.Union(current, new RectangleF(vertexPoint.X, vertexPoint.Y, 1, 1)));
                }
                return bounds;
            }
        }

        protected override void InitializeShape() {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.Callout;

        public override QuickStyleType QuickStyleType => QuickStyleType.Callout;

        protected override Type LayerType => typeof(CalloutBaseShapeLayer);

        public abstract override ShapeRendererType ShapeRendererType { get; }

    }
}
