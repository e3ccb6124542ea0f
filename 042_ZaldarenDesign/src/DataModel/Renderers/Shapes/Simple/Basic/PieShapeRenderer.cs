/*
 * Draws a pie slice between two stored angles and closes it with straight lines through the
 * centre. When the width or height is negative, it adjusts the start angle and reverses the sweep
 * so the slice follows the mirrored bounds. A degenerate slice or bounds leaves the path empty,
 * and painting then stores the empty path without filling it.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.DataModel.SimpleTypes;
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
    public sealed class PieShapeRenderer : ArcDrawingShapeRenderer<PieShapeRendererModel>
    {
        internal PieShapeRenderer(IShape shape, PieShapeRendererModel model) : base(shape, model)
        {
        }
        #region Serialzation

        private PieShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF nr = ImagingHelper.NormalizeRectangle(bounds);
            float a1 = ImagingHelper.NormalizeAngle(AngleOne);
            float a2 = ImagingHelper.NormalizeAngle(AngleTwo);

            // Pushing a2 to or below a1 makes the sweep zero or negative; a1=30 and a2=90 give
            // a2=-270 and a sweep of -300, while a1=90 and a2=30 give -60.
            if (a2 > a1)
                a2 -= 360f;
            float arcwidth = a2 - a1;
            // Equal angles, or zero width or height, add nothing to the path.
            if (!FloatingPointHelper.Equal(arcwidth, 0) && !FloatingPointHelper.Equal(bounds.Height, 0) && !FloatingPointHelper.Equal(bounds.Width, 0))
            {
                // Each flip mirrors the start angle and reverses the sweep, so flipping both axes
                // reverses it twice.
                if (bounds.Height < 0)
                {
                    a1 = ImagingHelper.RotateFlipAngle(a1, RotateFlipType.Rotate180FlipX);
                    arcwidth *= -1;
                }
                if (bounds.Width < 0)
                {
                    a1 = ImagingHelper.RotateFlipAngle(a1, RotateFlipType.RotateNoneFlipX);
                    arcwidth *= -1;
                }
                PointF center = ImagingHelper.CenterPt(nr);
                path.AddArc(nr, a1, arcwidth);
                // Because the figure is still open, AddLine also joins the arc's end to the centre
                // before running back to the arc's first point, which closes the wedge.
                path.AddLine(center, path.PathPoints[0]);
            }
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            this.AddToPath(path, e.Bounds);
            // Filling and transforming are skipped for an empty path, but SetPath still receives
            // it.
            if (path.PointCount > 0)
            {
                FillAndOutlinePath(e, path);
                this.TransformPath(path, e.Bounds);
            }
            SetPath(path);
        }
    }
}
