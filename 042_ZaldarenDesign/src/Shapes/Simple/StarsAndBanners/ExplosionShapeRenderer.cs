/*
 * Shared renderer for explosion outlines. Each subclass supplies a vertex list through GetPoints,
 * and AddToPath closes it into one polygon and passes it to Warp. Explosions expose no handles, so
 * the hit-test always fails and handle moves do nothing. Painting builds the path, fills and
 * outlines it, then transforms it and keeps it with SetPath.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.StarsAndBanners
{
    /// <summary>
    /// Exposion.
    /// </summary>
    [Serializable]
    public abstract class ExplosionShapeRenderer : DrawingShapeRenderer
    {
        public abstract PointF[] GetPoints(RectangleF r);

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return Array.Empty<PointF>();
        }

        protected override bool HandleContains(int x, int y)
        {
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF r = bounds.NormalizeRectangle();
            // GetPoints receives the normalized rectangle, and Warp receives that same rectangle
            // along with the raw bounds.
            PointF[] points = GetPoints(r);
            path.AddPolygon(points);
            path.CloseAllFigures();
            Warp(path, bounds, r);
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);

            RectangleF r = e.Bounds.NormalizeRectangle();
            // Order matters: the path is filled and outlined first, and only then passed through
            // TransformPath and kept by SetPath.
            FillAndOutlinePath(e, path, r);

            TransformPath(path, e.Bounds);
            SetPath(path);
        }


        protected ExplosionShapeRenderer(IShape shape) : base(shape)
        {
        }

        protected ExplosionShapeRenderer(ExplosionShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        protected ExplosionShapeRenderer(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        protected ExplosionShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
