/*
 * Draws an oval callout as one closed figure: an ellipse arc with a 30° gap facing the vertex,
 * joined through the vertex by straight lines. It derives from the newer callout base, so the
 * vertex can come from a placeholder and can be hidden, while it also carries the legacy callout
 * interface.
 */
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts
{
    [Serializable()]
    public sealed class LegacyOvalCalloutShapeRenderer : CalloutBaseShapeRenderer<LegacyOvalCalloutShapeRendererModel>, ILegacyCalloutBaseShapeRenderer
    {

        internal LegacyOvalCalloutShapeRenderer(IShape shape, LegacyOvalCalloutShapeRendererModel model) : base(shape, model)
        {
        }

        private LegacyOvalCalloutShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF normalizeRect = bounds.NormalizeRectangle();
            float w = normalizeRect.Width;
            float ht = normalizeRect.Height;
            // The outline is built in a square of side min(width, height) at the origin and
            // stretched to the bounds afterwards, so the vertex fraction applies to that square.
            float d = Math.Min(w, ht);
            normalizeRect = new RectangleF(0, 0, d, d);
            PointF vertexPoint = GetVertexCore(normalizeRect);
            PointF centerPoint = new PointF(normalizeRect.Left + normalizeRect.Width / 2, normalizeRect.Top + normalizeRect.Height / 2);
            double deltaX = centerPoint.X - vertexPoint.X;
            // Angle from the centre toward the vertex: in a 100 square the default vertex sits at
            // (80, 112.3), offset (30, 62.3) from the centre, giving about 64.3°.
            float angle = ImagingHelper.Radian2Degree((float)Math.Atan2(centerPoint.Y - vertexPoint.Y, deltaX)) + 180;
            angle = ImagingHelper.NormalizeAngle(angle);
            if (!FloatingPointHelper.Equal(normalizeRect.Width, 0) && !FloatingPointHelper.Equal(normalizeRect.Height, 0))
            {
                // Starting 15° past that angle and sweeping 330° leaves a 30° gap centred on the
                // vertex; the lines run to the vertex, and closing returns to the arc start.
                path.AddArc(normalizeRect, angle + 15, 330);
                path.AddLines(new PointF[] { vertexPoint, vertexPoint });
                path.CloseAllFigures();

                float rx = bounds.Width / normalizeRect.Width;
                float ry = bounds.Height / normalizeRect.Height;
                // Translate is prepended, so points are shifted first and then scaled: bounds (10,
                // 20, 200, 100) give rx = 2, ry = 1, which maps the square's centre (50, 50) to
                // (110, 70).
                using (Matrix Mtx = new Matrix(rx, 0, 0, ry, 0, 0))
                {
                Mtx.Translate(bounds.Left / rx, bounds.Top / ry);
                path.Transform(Mtx);
                }
            }
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var gp = new GraphicsPath();
            AddToPath(gp, e.Bounds);
            FillAndOutlinePath(e, gp);
            TransformPath(gp, e.Bounds);
            SetPath(gp);
        }
    }
}
