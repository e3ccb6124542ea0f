/*
 * Defines the shared behaviour of callout shapes. The body comes from the base drawing shape, and
 * the tail tip (the vertex) is held by a renderer that implements ICalloutBaseShapeRenderer.
 * Bounding, display and vector bounds are each widened by a union with the vertex, so the tail
 * stays inside them. When a derived shape overrides AnchorVertex to true, OnLocationChanging saves
 * the handle points in absolute coordinates and OnLocationChanged restores them afterwards. That
 * keeps the tail tip in place while the body is resized or edited, and the two calls must come in
 * that order.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.Simple.Callouts
{
    [Serializable]
    public abstract class CalloutBaseShape : DrawingShape, ICalloutBaseShape
    {
        #region Rendering/Shape properties

        public abstract override ShapeRendererType ShapeRendererType { get; }

        public override void Initialize(ISlideBase slide)
        {
            // Runs after the base setup, so once the shape is attached to the slide its name is
            // the callout default.
            base.Initialize(slide);
            name = DefaultTypeName;
        }

        public override string PluralTriggerDescription => Properties.Resources.TheCallouts;

        #endregion

        protected override string DefaultTypeName => Properties.Resources.Caption;

        protected CalloutBaseShape()
        { }

        protected CalloutBaseShape(CalloutBaseShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        { }

        protected CalloutBaseShape(XElement xelement, IXContext context)
        : base(xelement, context)
        { }

        public override QuickStyleType QuickStyleType => QuickStyleType.Callout;

        public override Size DefaultSize => new Size(97, 65);

        public override ShapeGroup ShapeGroup => ShapeGroup.Callout;

        protected override Autofit LegacyDefaultAutofit => Autofit.Resize;

        protected override Autofit DefaultAutofit => Autofit.Shrink;

        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return ["Callout"];
        }

        public override RectangleF GetBoundsFromVectorData(VectorDataArgs args)
        {
            using (var path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // The renderer's outline includes tail pieces such as the cloud's bubbles, so the
                // union with its path bounds stretches the base result to cover them.
                this.Renderer.AddToPath(path, args.Bounds);
                var rect = path.GetBounds();
                return RectangleF.Union(base.GetBoundsFromVectorData(args), rect);
            }
        }

        protected override Type LayerType => typeof(CalloutBaseShapeLayer);

        /// <summary>
        /// False here, so saving and restoring the vertex on location changes stays off unless a
        /// derived shape turns it on.
        /// </summary>
        protected virtual bool AnchorVertex => false;


        public override RectangleF BoundingRectangle
        {
            get
            {
                var rect = base.BoundingRectangle;
                if (!(Renderer is ICalloutBaseShapeRenderer renderer))
                {
                    return rect;
                }
                // Handle points are computed against a rectangle at the origin with the shape's
                // size, and each one adds a 1x1 box to the union. With the vertex hidden the list
                // is empty and rect comes back unchanged.
                return renderer.GetHandlePoints(new RectangleF(0, 0, Location.Width, Location.Height)).Aggregate(rect, (current, vertexPoint) => RectangleF.Union(current, new RectangleF(vertexPoint.X, vertexPoint.Y, 1, 1)));
            }
        }

        public override RectangleF DisplayRectangle
        {
            get
            {
                var ret = base.DisplayRectangle;
                if (Renderer is ICalloutBaseShapeRenderer renderer)
                {
                    ret = RectangleF.Union(ret, renderer.VertexRectangle);
                }
                return ret;
            }
        }

        protected override void OnLocationChanging(EventArgs e)
        {
            base.OnLocationChanging(e);
            // Acts only during a resize or in-place edit, and a layer flagged New skips the save.
            if (AnchorVertex && (Layer.IsResizing || this.IsEditing))
            {
                if (!Layer.New && Renderer is ICalloutBaseShapeRenderer renderer)
                {
                    var ps = this.VisibleContextShape();
                    // The points are saved in absolute terms against the visible context shape's
                    // location, before that location changes.
                    renderer.SavePoints(ps.Location);
                }
            }
        }

        protected override void OnLocationChanged(LocationEventArgs e)
        {
            base.OnLocationChanged(e);
            if (AnchorVertex && (Renderer is ICalloutBaseShapeRenderer renderer))
            {
                var ps = this.VisibleContextShape();
                // Turns the saved absolute points back into relative ones against the new
                // location. If nothing was saved, the renderer returns without change.
                renderer.RestorePoints(ps.Location);
            }
        }

        #region Serialization

        protected CalloutBaseShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
