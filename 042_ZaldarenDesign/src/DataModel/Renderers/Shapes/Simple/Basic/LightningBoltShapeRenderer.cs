/*
 * Draws a fixed lightning-bolt outline scaled to the shape bounds and offers no handles, so the
 * shape can only be resized as a whole. AddToPath places the vertices inside the normalized
 * bounds, OnPaintAppearance fills and outlines the resulting path before transforming and storing
 * it, and the three handle overrides leave nothing for HandleContains to hit or SetHandlePos to
 * change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class LightningBoltShapeRenderer : DrawingShapeRenderer<LightningBoltShapeRendererModel>
    {
        internal LightningBoltShapeRenderer(IShape shape, LightningBoltShapeRendererModel model)
            : base(shape, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LightningBoltShapeRenderer"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data. </param>
        /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
        private LightningBoltShapeRenderer(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF r = ImagingHelper.NormalizeRectangle(bounds);

            float width = r.Width;
            float height = r.Height;
            // Eleven vertices, each placed at a fixed fraction of the normalized width and height;
            // only (Right, Bottom) sits exactly on a corner. For a 100x200 rectangle at the
            // origin, the first vertex is (35.89, 0).
            PointF[] points = new PointF[]
			{
				new PointF(r.Left + width * 0.3589F, r.Top),
				new PointF(r.Left + width * 0.0194F, r.Top + height * 0.1746F),
				new PointF(r.Left + width * 0.3201F, r.Top + height * 0.3589F),
				new PointF(r.Left + width * 0.2328F, r.Top + height * 0.4171F),
				new PointF(r.Left + width * 0.5141F, r.Top + height * 0.6014F),
				new PointF(r.Left + width * 0.4462F, r.Top + height * 0.6402F),
				new PointF(r.Right, r.Bottom),
				new PointF(r.Left + width * 0.6402F, r.Top + height * 0.5626F),
				new PointF(r.Left + width * 0.7081F, r.Top + height * 0.5238F),
				new PointF(r.Left + width * 0.485F, r.Top + height * 0.3007F),
				new PointF(r.Left + width * 0.5432F, r.Top + height * 0.2619F)
			};
            path.AddLines(points);
            // AddLines leaves the figure open, so CloseAllFigures joins the last vertex back to
            // the first.
            path.CloseAllFigures();


            Warp(path, bounds, r);
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
            // The path is filled and outlined before TransformPath runs; SetPath then keeps the
            // transformed path.
            FillAndOutlinePath(e, path, r);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            // An empty handle array, together with HandleContains always returning false, means no
            // drag state ever reaches SetHandlePos.
            return new PointF[0];
        }

        protected override bool HandleContains(int x, int y)
        {
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {

        }
    }
}
