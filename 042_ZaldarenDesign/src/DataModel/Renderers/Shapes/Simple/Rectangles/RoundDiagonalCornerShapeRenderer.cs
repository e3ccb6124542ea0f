/*
 * Rounds one diagonal pair of corners of a rectangle: the left value rounds the top-left and
 * bottom-right corners, and the right value rounds the top-right and bottom-left. It reuses the
 * two-corner base for handles, values, undo and loading, and only replaces the outline built by
 * AddPolygon.
 */
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.Design.DataModel.Renderers.Shapes;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Rectangles
{


    [System.Serializable]
    public sealed class RoundDiagonalCornerShapeRenderer : DoubleCornerRectangleShapeRenderer<RoundDiagonalCornerShapeRendererModel>, IRoundDiagonalCornerShapeRenderer
    {
        internal RoundDiagonalCornerShapeRenderer(IShape shape, RoundDiagonalCornerShapeRendererModel model) : base(shape, model)
        {
        }

        RoundDiagonalCornerShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Goes clockwise from the top-right corner, adding an arc where that corner's width is
        /// positive and square-corner lines otherwise; GDI+ joins each piece to the previous one
        /// with a straight edge, and CloseAllFigures closes the figure. Arc angles run clockwise
        /// from the positive x axis in screen coordinates, so 270 points up.
        /// </summary>
        protected override void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
        {
            // Grows only the local copy by one unit each way, like the square-corner case in
            // AddToPath.
            r.Width++;
            r.Height++;
            if (rw > 0)
            {
                // Top-right arc of radius rw in a 2*rw square flush with the top and right edges;
                // with rw 10 and Right 110 the square starts at x 90.
                path.AddArc(r.Right - (rw * 2), r.Top,
                    rw * 2, rw * 2, 270, 90);

            }
            else
            {
                path.AddLines(new PointF[] {
                        new PointF(r.Left + lw, r.Top),
                        new PointF(r.Right, r.Top),
                        new PointF(r.Right, r.Bottom - lw)});

            }

            if (lw > 0)
            {
                // Bottom-right arc of radius lw, from the right edge round to the bottom edge.
                path.AddArc(r.Right - (lw * 2), r.Bottom - (lw * 2),
                    lw * 2, lw * 2, 360, 90);

            }
            else
            {
                path.AddLines(new PointF[] {
                        new PointF(r.Right, r.Top + rw),
                        new PointF(r.Right, r.Bottom),
                        new PointF(r.Left + rw, r.Bottom)});

            }

            if (rw > 0)
            {
                // Bottom-left arc of radius rw, from the bottom edge up to the left edge.
                path.AddArc(r.Left, r.Bottom - (rw * 2),
                    rw * 2, rw * 2, 90, 90);
            }
            else
            {
                path.AddLines(new PointF[] {
                        new PointF(r.Right - lw, r.Bottom),
                        new PointF(r.Left, r.Bottom),
                        new PointF(r.Left, r.Top + lw)});

            }
            if (lw > 0)
            {
                // Top-left arc of radius lw, ending on the top edge where the figure began.
                path.AddArc(r.Left, r.Top,
                    lw * 2, lw * 2, 180, 90);
            }
            else
            {
                path.AddLines(new PointF[] {
                        new PointF(r.Left, r.Bottom - rw),
                        new PointF(r.Left, r.Top),
                        new PointF(r.Right - rw, r.Top)});

            }
            path.CloseAllFigures();

        }
    }


}
