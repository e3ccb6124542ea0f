/*
 * Holds the behaviour shared by the non-legacy callout shapes: fixed defaults for size, quick
 * style, shape group, autofit and appearance key, and rectangles that reach past the body.
 * BoundingRectangle and DisplayRectangle grow by points from the renderer when it implements
 * ICalloutBaseShapeRenderer. When a subclass turns AnchorVertex on, moves are bracketed by
 * SavePoints and RestorePoints on that renderer, and both calls get the visible context shape's
 * location.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Callouts;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {
    [Serializable]
    public abstract class CalloutBaseShape<TModel> : DrawingShape<TModel>, ICalloutBaseShape  where TModel : CalloutBaseShapeModel, new() {

        public abstract override ShapeRendererType ShapeRendererType { get; }

        protected CalloutBaseShape(TModel model) : base(model) { }

        protected CalloutBaseShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            // DefaultTypeName is overridden further down the hierarchy, so the name written here
            // is the most derived override and not necessarily the Caption resource.
            this.Model.Name = DefaultTypeName;
        }

        public override string PluralTriggerDescription => Properties.Resources.TheCallouts;

        protected override string DefaultTypeName => Properties.Resources.Caption;

        public override QuickStyleType QuickStyleType => QuickStyleType.Callout;

        public override Size DefaultSize => new Size(97, 65);

        public override ShapeGroup ShapeGroup => ShapeGroup.Callout;

        protected override Autofit LegacyDefaultAutofit => Autofit.Resize;

        protected override Autofit DefaultAutofit => Autofit.Ignore;

        public override IList<object> GetDefaultShapeAppearanceKeys() => new[] { "Callout" };

        protected override Type LayerType => typeof(CalloutBaseShapeLayer);

        /// <summary>
        /// This is off here. A subclass that returns true makes the location handlers call the
        /// renderer around each move.
        /// </summary>
        protected virtual bool AnchorVertex => false;

        /// <summary>
        ///   The bounding rectangle of the shape.
        /// </summary>
        public override RectangleF BoundingRectangle {
            get {
                var bounds = base.BoundingRectangle;
                //The Handle bounds have to be taken into account
                var calloutBaseShapeRenderer = Renderer as ICalloutBaseShapeRenderer;
                // Without a callout renderer there are no handle points, so the plain base bounds
                // are returned.
                if (calloutBaseShapeRenderer is null) {
                    return bounds;
                }
                else {
                    // Handle points are computed for a rectangle at the origin with the shape's
                    // size, and each point is unioned as a 1 by 1 rectangle. For example, bounds
                    // (0,0,97,65) and a handle at (120,80) give (0,0,121,81). With no handle
                    // points the bounds stay unchanged.
                    bounds = calloutBaseShapeRenderer.GetHandlePoints(new RectangleF(0, 0, this.Location.Width, this.Location.Height)).Aggregate(bounds, (current, vertexPoint) => RectangleF.Union(current, new RectangleF(vertexPoint.X, vertexPoint.Y, 1, 1)));
                }
                return bounds;
            }
        }

        public override RectangleF DisplayRectangle {
            get {
                var display = base.DisplayRectangle;
                if (Renderer is ICalloutBaseShapeRenderer calloutBaseShapeRenderer) {
                    display = RectangleF.Union(display, calloutBaseShapeRenderer.VertexRectangle);
                }
                return display;
            }
        }

        protected override void OnLocationChanging(EventArgs e) {
            base.OnLocationChanging(e);
            if (this.AnchorVertex) {
                // Points are saved only while the layer is resizing or the shape is being edited,
                // and only for a layer that is not new.
                if (this.Layer.IsResizing || this.IsEditing) {
                    if (this.Layer.New is false) {
                        var calloutBasedShapeRenderer = Renderer as ICalloutBaseShapeRenderer;
                        if (calloutBasedShapeRenderer != null) {
                            var visibleContextShape = this.VisibleContextShape();
                            calloutBasedShapeRenderer.SavePoints(visibleContextShape.Location);
                        }
                    }
                }
            }
        }

        protected override void OnLocationChanged(LocationEventArgs e) {
            base.OnLocationChanged(e);
            if (this.AnchorVertex) {
                var calloutBasedShapeRenderer = Renderer as ICalloutBaseShapeRenderer;
                if (calloutBasedShapeRenderer != null) {
                    var visibleContextShape = this.VisibleContextShape();
                    // Unlike OnLocationChanging, this runs on every location change while
                    // AnchorVertex is true, without the resizing, editing or new-layer checks.
                    calloutBasedShapeRenderer.RestorePoints(visibleContextShape.Location);
                }
            }
        }

        #region IShape Members

        void IShape.AddHistory(string actionName) => base.AddHistory(actionName);

        #endregion
    }
}
