/*
 * Draws a cloud callout. The body is eight elliptical arcs placed as fractions of a 628x94
 * reference box. When the vertex lies outside that outline, two bubbles lead toward it: a small
 * one on the tip and a larger one halfway between the tip and an ellipse inside the body. The same
 * geometry is built twice, once into a GraphicsPath by AddToPath for painting and bounds, and once
 * into vector data by AddToVectorData, so a change to one must be mirrored in the other.
 * Zero-width or zero-height bounds produce no geometry.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing;
using System;

namespace Zaldaren.Design.Shapes.Simple.Callouts
{
    [Serializable]
    public sealed class CloudCalloutShapeRenderer : CalloutBaseShapeRenderer
    {
        public new const string LocalName = "cloudCallout";

        protected override XName XName => LocalName;

        /// <summary>
        /// Puts the tip 10% of the width in from the right and 15% of the height below the bottom
        /// edge.
        /// </summary>
        protected override PointF DefaultVertex => new PointF(0.9F, 1.15F);

        protected override void GetVectorData(VectorDataArgs e)
        {
            var rectangle = e.Bounds.NormalizeRectangle();
            // Returns early so that no empty geometry reaches the vector data.
            if (rectangle.Width == 0 || rectangle.Height == 0)
            {
                return;
            }
            AddToVectorData(e.VectorData, e.Bounds);
        }

        private void AddToVectorData(bwVectorData vData, RectangleF bounds)
        {
            using var path = new GraphicsPath();
            this.AddCloud(path, bounds);

            // The cloud goes in as a single path, built from the GraphicsPath's points and types,
            // before any bubble is added.
            vData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
            vData.EndPath();

            var vertex = this.GetVertexCore(bounds);
            var rect = bounds.NormalizeRectangle();
            if (rect.Width == 0 || rect.Height == 0)
            {
                return;
            }
            var width = rect.Width;
            // If the vertex is outside the path draw the vertex circle...
            if (ShowVertex && !path.IsVisible(vertex))
            {
                // Small bubble on the tip: 40/628 of the width, capped at 20, so any width of 314
                // or more gives 20.
                var diameter = Math.Min(
                    width * (float)(40.0 / 628.0),
                    20);
                var circleRect = new RectangleF(
                    vertex.X - diameter / 2,
                    vertex.Y - diameter / 2,
                    diameter,
                    diameter);


                // Next step is to find where line from center x,y of ellipse (minx+a,miny+b)
                // to the vertex intersects with ellipse.
                float a = rect.Width / (2 + 16 / rect.Width);
                // a and b are the semi-axes of an ellipse anchored at the top-left corner, each a
                // little under half the size; width 200 gives a = 200 / 2.08 ≈ 96.2.
                float b = rect.Height / (2 + 16 / rect.Height);
                float xc = vertex.X - (rect.Left + a);
                float yc = vertex.Y - (rect.Top + b);
                // Scaling the centre-to-vertex offset by ab/√(b²xc² + a²yc²) puts the point
                // exactly on that ellipse, on the line toward the tip.
                float x = (float)(a * b * xc / Math.Sqrt(b * xc * (b * xc) + a * yc * (a * yc)));
                float y = (float)(a * b * yc / Math.Sqrt(b * xc * (b * xc) + a * yc * (a * yc)));
                x = x + rect.Left + a;
                y = y + rect.Top + b;

                // The larger bubble sits midway between that ellipse point and the tip.
                x = (x + vertex.X) / 2;
                y = (y + vertex.Y) / 2;
                diameter = Math.Min(
                    width * (float)(64.0 / 628.0),
                    32);
                // Each bubble is its own filled shape with the line style, separate from the cloud
                // path.
                vData.CreateShape(allowadjust: true);
                vData.SetLineStyle();
                vData.StartFill();
                vData.DrawEllipse(x - diameter / 2, y - diameter / 2, diameter, diameter);
                vData.CreateShape(allowadjust: true);
                vData.SetLineStyle();
                vData.StartFill();
                vData.DrawEllipse(circleRect);
                vData.EndPath();
            }
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            this.AddCloud(path, bounds);
            var vertex = this.GetVertexCore(bounds);
            var rect = bounds.NormalizeRectangle();
            if (rect.Width == 0 || rect.Height == 0)
            {
                return;
            }

            // Closing the figures first lets IsVisible test the vertex against a closed cloud
            // outline.
            path.CloseAllFigures();
            var width = rect.Width;
            // If the vertex is outside the path draw the vertex circle...
            if (ShowVertex && !path.IsVisible(vertex))
            {
                var diameter = Math.Min(
                width * (float)(40.0 / 628.0), 20);
                var circleRect = new RectangleF(
                vertex.X - diameter / 2,
                vertex.Y - diameter / 2,
                diameter,
                diameter);

                // Next step is to find where line from center x,y of ellipse (minx+a,miny+b)
                // to the vertex intersects with ellipse.
                float a = rect.Width / (2 + 16 / rect.Width);
                float b = rect.Height / (2 + 16 / rect.Height);
                float xc = vertex.X - (rect.Left + a);
                float yc = vertex.Y - (rect.Top + b);
                float x = (float)(a * b * xc / Math.Sqrt(b * xc * (b * xc) + a * yc * (a * yc)));
                float y = (float)(a * b * yc / Math.Sqrt(b * xc * (b * xc) + a * yc * (a * yc)));
                x = x + rect.Left + a;
                y = y + rect.Top + b;

                x = (x + vertex.X) / 2;
                y = (y + vertex.Y) / 2;
                diameter = Math.Min(width * (float)(64.0 / 628.0), 32);
                // These are the same bubbles as in the vector output: the larger one at the
                // midpoint, with a diameter of 64/628 of the width capped at 32, then the small
                // one on the tip.
                path.AddEllipse(x - diameter / 2, y - diameter / 2, diameter, diameter);
                path.AddEllipse(circleRect);
            }
        }


        private void AddCloud(GraphicsPath path, RectangleF bounds)
        {
            var vertex = this.GetVertexCore(bounds);
            var rect = bounds.NormalizeRectangle();
            if (rect.Width == 0 || rect.Height == 0)
            {
                return;
            }

            var width = rect.Width;
            var height = rect.Height;
            var circleArcRect = new RectangleF(
                rect.Left + width * (float)(208 / 628.0),
                rect.Top + height * (float)(1.5 / 94.0),
                width * (float)(340 / 628.0),
                height * (float)(60 / 94.0));
            // The first and last arcs share this ellipse, so the outline runs from its top at 270
            // degrees all the way round back to the same point.
            path.AddArc(circleArcRect, 270, 88);

            circleArcRect = new RectangleF(
            rect.Left + width * (float)(436 / 628.0),
            rect.Top + height * (float)(31 / 94.0),
            width * (float)(190 / 628.0),
            height * (float)(41 / 94.0));
            path.AddArc(circleArcRect, 282, 156);

            circleArcRect = new RectangleF(
            rect.Left + width * (float)(320 / 628.0),
            rect.Top + height * (float)(57.5 / 94.0),
            width * (float)(228 / 628.0),
            height * (float)(26.5 / 94.0));
            path.AddArc(circleArcRect, 3, 100);

            circleArcRect = new RectangleF(
            rect.Left + width * (float)(310 / 628.0),
            rect.Top + height * (float)(65 / 94.0),
            width * (float)(114 / 628.0),
            height * (float)(28.5 / 94.0));
            path.AddArc(circleArcRect, 25, 152);

            circleArcRect = new RectangleF(
            rect.Left + width * (float)(192 / 628.0),
            rect.Top + height * (float)(63 / 94.0),
            width * (float)(174 / 628.0),
            height * (float)(17 / 94.0));
            path.AddArc(circleArcRect, 80, 95);

            circleArcRect = new RectangleF(
                rect.Left + width * (float)(0 / 628.0),
                rect.Top + height * (float)(28.5 / 94.0),
                width * (float)(260 / 628.0),
                height * (float)(45 / 94.0));
            path.AddArc(circleArcRect, 90, 148);

            circleArcRect = new RectangleF(
                rect.Left + width * (float)(78 / 628.0),
                rect.Top + height * (float)(15 / 94.0),
                width * (float)(158 / 628.0),
                height * (float)(26 / 94.0));
            // This sweep and the last arc's start both shift by 314/width. For width 628 this arc
            // sweeps 159.5, and the last arc starts at 197.5 and sweeps 72.5, ending at 270 where
            // the first arc began.
            path.AddArc(circleArcRect, 175, 159 + 314 / width);

            circleArcRect = new RectangleF(
                rect.Left + width * (float)(208 / 628.0),
                rect.Top + height * (float)(1.5 / 94.0),
                width * (float)(340 / 628.0),
                height * (float)(60 / 94.0));
            path.AddArc(circleArcRect, 197 + 314 / width, (90 - (17 + 314 / width)));
        }



        #region Shape rendering members

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var path = new GraphicsPath();
            // With winding fill, the overlapping bubbles and cloud fill as one area instead of
            // cancelling where they overlap.
            path.FillMode = FillMode.Winding;

            var rect = e.Bounds.NormalizeRectangle();
            if (rect.Width == 0 || rect.Height == 0)
            {
                // Degenerate bounds still get an empty path set.
                SetPath(path);
                return;
            }
            this.AddToPath(path, e.Bounds);
            // Filling and outlining use the untransformed path; TransformPath runs only
            // afterwards, before the path is stored.
            this.FillAndOutlinePath(e, path, rect);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }
        #endregion

        #region Constructors

        public CloudCalloutShapeRenderer(IShape shape)
        : base(shape)
        { }

        public CloudCalloutShapeRenderer(CloudCalloutShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        { }

        public CloudCalloutShapeRenderer(XElement xelement, IXContext context)
            : base(xelement, context)
        { }

        #endregion

        #region Serialization

        private CloudCalloutShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
