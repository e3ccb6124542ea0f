/*
 * Draws a right triangle with its right angle at the bottom-left corner of the bounds;
 * OnPaintAppearance fills, outlines, transforms and stores the path that AddToPath builds. The
 * shape has no adjustment handle, so the handle overrides return no points, match no hit and
 * ignore drags.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class RightTriangleShapeRenderer : DrawingShapeRenderer<RightTriangleShapeRendererModel>
    {
        internal RightTriangleShapeRenderer(IShape shape, RightTriangleShapeRendererModel model) : base(shape, model)
        {
        }

        private RightTriangleShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            FillAndOutlinePath(e, path);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        /// <summary>
        /// Bounds are used without normalizing, so a negative width or height mirrors the triangle
        /// and moves the right angle to another corner.
        /// </summary>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            path.AddPolygon(new[]
            {
                new PointF(bounds.Left, bounds.Bottom),
                new PointF(bounds.Left, bounds.Top),
                new PointF(bounds.Right, bounds.Bottom)
            });
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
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
