/*
 * Renders a plain ellipse with no adjustment handles: the handle list is empty, hit-testing
 * returns false and handle moves are ignored. It also works out text margins from a point on the
 * ellipse and writes the ellipse as vector data. Painting follows the same path, fill, transform
 * and SetPath order as the other basic shapes.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Utility;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class OvalShapeRenderer : DrawingShapeRenderer<OvalShapeRendererModel>
    {
        /// <summary>
        /// This public constructor gives the renderer a fresh default model.
        /// </summary>
        public OvalShapeRenderer(IShape shape) : this(shape, new OvalShapeRendererModel())
        {
        }

        internal OvalShapeRenderer(IShape shape, OvalShapeRendererModel model) : base(shape, model)
        {
        }
        #region Serialzation

        private OvalShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            // The raw bounds go straight to AddEllipse, with no normalizing or warp step.
            path.AddEllipse(bounds);
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            RectangleF nr = ImagingHelper.NormalizeRectangle(e.Bounds);
            FillAndOutlinePath(e, path, nr);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        public override IMargins GetMargins(RectangleF bounds, IMargins margins)
        {
            bounds = ImagingHelper.NormalizeRectangle(bounds);
            // Moving the normalized rectangle to the origin makes the computed ellipse point an
            // offset from the top-left corner. Its x becomes the left and right margins and its y
            // becomes the top and bottom margins, truncated to int.
            bounds = new RectangleF(0, 0, bounds.Width, bounds.Height);
            PointF pt = ImagingHelper.PointFromEllipse(bounds, ImagingHelper.CalcAngle(bounds.Center(), PointF.Empty) - 90f);
            margins.Set((int)pt.X, (int)pt.Y, (int)pt.X, (int)pt.Y);
            return margins;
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
        { }

        protected override void GetVectorData(VectorDataArgs e)
        {
            bwVectorData model = e.VectorData;
            RectangleF nr = ImagingHelper.NormalizeRectangle(e.Bounds);
            // Ellipses with zero width or height are left out of the vector output.
            if (!FloatingPointHelper.Equal(nr.Width, 0) && !FloatingPointHelper.Equal(nr.Height, 0))
            {
                model.DrawEllipse(nr);
            }
        }
    }
}
