/*
 * Draws a rectangular callout with a three-segment leader line. The leader is a polyline through
 * stored points 0, 1 and 2, ending at the vertex, and an optional vertical accent bar can sit at
 * point 0's X. OnPaintAppearance builds a GraphicsPath that is painted and then stored with
 * SetPath. GetVectorData writes the same geometry into vector data, but only when the bounds have
 * area. In both, the vertex and points are computed from the bounds before they are normalized, so
 * flipped bounds mirror the leader. The base-class virtuals Border and AccentBar decide which
 * optional parts are drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts
{
    [Serializable]
    public abstract class LineCallout3ShapeRenderer<TModel> : LineCalloutBaseShapeRenderer<TModel>, ILineCallout3ShapeRenderer
        where TModel : Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts.LineCallout3ShapeRendererModel, new()
    {
        protected LineCallout3ShapeRenderer(IShape shape, TModel model) : base(shape, model)
        {
        }

        protected LineCallout3ShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var path = new GraphicsPath();

            var r = e.Bounds;
            // GetPointCore scales each fractional point by width and height, so a negative width
            // from a right-to-left drag places the points mirrored about the bounds' left edge.
            var vp = GetVertexCore(r);
            var topLeft = GetPointCore(0, r);
            var bottomRight = GetPointCore(1, r);
            var point = GetPointCore(2, r);

            // Only the body rectangle needs normalizing; the leader points were already taken from
            // the raw bounds above.
            r = ImagingHelper.NormalizeRectangle(r);
            path.AddRectangle(r);
            // The rectangle is filled before any outline so the border and leader are stroked on
            // top of the fill.
            FillPath(e, path);

            if (Border)
            {
                OutlinePath(e, path);
            }

            using (var subPath = new GraphicsPath())
            {
                if (AccentBar)
                {
                    var ap1 = new PointF(topLeft.X, r.Top);
                    var ap2 = new PointF(topLeft.X, r.Bottom);
                    // Retracing the bar to its start leaves the open figure at the top of the bar,
                    // which is on the same vertical line as topLeft, where the leader continues.
                    subPath.AddLines(new[] { ap1, ap2, ap1 });
                }
                // The leader runs out to the vertex and back along itself, so the figure encloses
                // no area when the combined path is later filled or hit-tested.
                subPath.AddLines(new[] { topLeft, bottomRight, point, vp, point, bottomRight, topLeft });
                OutlinePath(e, subPath);
                // connect is false, so the leader stays a separate figure from the rectangle.
                path.AddPath(subPath, false);
            }
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        protected override void GetVectorData(VectorDataArgs e)
        {
            var v = e.VectorData;
            var r = ImagingHelper.NormalizeRectangle(e.Bounds);
            // A normalized width or height of zero emits nothing at all.
            if (!Utility.FloatingPointHelper.Equal(r.Width, 0) && !Utility.FloatingPointHelper.Equal(r.Height, 0))
            {
                AddToVectorData(v, e.Bounds);
            }
        }

        private void AddToVectorData(bwVectorData v, RectangleF bounds)
        {
            var r = bounds;
            var vp = GetVertexCore(r);
            var topLeft = GetPointCore(0, r);
            var bottomRight = GetPointCore(1, r);
            var point = GetPointCore(2, r);

            r = ImagingHelper.NormalizeRectangle(r);

            // Without a border, the line style is cleared only for the rectangle and restored
            // below, so the accent bar and leader are still stroked.
            if (!Border)
            {
                v.ClearLineStyle();
            }
            v.DrawRectangle(r);
            v.EndPath();
            v.EndFill();
            if (!Border)
            {
                v.SetLineStyle();
            }

            if (AccentBar)
            {
                var ap1 = new PointF(topLeft.X, r.Top);
                var ap2 = new PointF(topLeft.X, r.Bottom);
                v.DrawLines(new[] { ap1, ap2 });
            }

            // Ending the path here keeps the accent bar and the leader in separate strokes; in
            // vector output the leader is drawn once instead of retraced.
            v.EndPath();
            v.DrawLines(new[] { topLeft, bottomRight, point, vp });
        }
    }
}
