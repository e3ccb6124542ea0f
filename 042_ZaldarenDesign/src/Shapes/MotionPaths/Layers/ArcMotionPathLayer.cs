/*
 * Two layers stroke a shape's motion path with the layer's motion path pen. Each reads the path
 * through a property that casts Shape with as, so the shape must implement the matching interface.
 * ArcMotionPathLayer works from IArcMotionPath and puts its handle on a bounds edge chosen by the
 * path direction. CustomMotionPathLayer works from ICustomMotionPath: it paints the start and end
 * handles, then the path, and dims every endpoint except the one where travel begins.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers
{
    internal sealed class ArcMotionPathLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : OffsetRotationMotionPathLayer(layers, shape)
    {
        /// <summary>
        ///     Path
        /// </summary>
        protected override IDirectionMotionPath MotionPath => Shape as IArcMotionPath;

        /// <summary>
        /// Provides the default handles to display for the layer
        /// </summary>
        protected override Handles DefaultSizeHandles => base.DefaultSizeHandles & ~Handles.SideT;

        /// <summary>
        ///     Draws the motion path.
        /// </summary>
        /// <param name="graphics">Graphics</param>
        /// <param name="bounds">Rectangle</param>
        protected override void DrawMotionPath(Graphics graphics, RectangleF bounds)
        {
            // The pen and the GraphicsPath are created on each call, and the using blocks dispose
            // them once the path is drawn.
            using (var pen = CreateMotionPathPen())
            using (var m = MotionPath.GetPath(bounds))
            {
                graphics.DrawPath(pen, m);
            }
        }

        /// <summary>
        ///     Gets the handle center point.
        /// </summary>
        /// <param name="bounds">Rectangle</param>
        /// <returns></returns>
        protected override PointF GetHandleCenterPoint(RectangleF bounds)
        {
            // The default is bottom-centre. LeftDown moves it to top-centre, Left and Right move
            // it to the middle of that side, and any other direction keeps the default. For bounds
            // (0, 0, 100, 40) and Right, the handle centre is (100, 20).
            var p = new PointF(bounds.Center().X, bounds.Bottom);
            switch (MotionPath.Direction)
            {
                case MotionPathDirection.LeftDown:
                    p = new PointF(bounds.Center().X, bounds.Top);
                    break;
                case MotionPathDirection.Left:
                    p = new PointF(bounds.Left, bounds.Center().Y);
                    break;
                case MotionPathDirection.Right:
                    p = new PointF(bounds.Right, bounds.Center().Y);
                    break;
            }

            return p;
        }
    }

    internal sealed class CustomMotionPathLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : MotionPathLayer(layers, shape)
    {
        private ICustomMotionPath MotionPath => Shape as ICustomMotionPath;

        /// <inheritdoc />
        protected override void DrawMotionPath(Graphics graphics, RectangleF bounds)
        {
            using (var pen = CreateMotionPathPen())
            using (var m = MotionPath.GetPath(bounds))
            {
                graphics.DrawPath(pen, m);
            }
        }

        /// <inheritdoc />
        protected override System.Collections.Generic.IList<PointF> GetDragEndPoints(RectangleF bounds)
        {
            // Returns start then end, taken straight from the path, without the swap that painting
            // applies for ReversePathDirection.
            return new[] { MotionPath.GetStartPoint(bounds), MotionPath.GetEndPoint(bounds) };
        }

        /// <inheritdoc />
        protected override void PaintMotionPathEndPoints(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            var start = MotionPath.GetStartPoint(bounds);
            var end = MotionPath.GetEndPoint(bounds);
            // With a reversed path, the handle marked Start is drawn at the path's geometric end,
            // where travel actually begins.
            if (MotionPath.ReversePathDirection)
                DirectionMotionPath.SwapPoints(ref start, ref end);

            DrawSelectedHandle(e.Graphics, true, start, MotionPathEndpointType.Start, 0);
            DrawSelectedHandle(e.Graphics, true, end, MotionPathEndpointType.End, 0);

            // The path is drawn after the two handles, so it paints over them.
            DrawMotionPath(e.Graphics, bounds);
        }

        protected override float GetEndpointOpacity(PointF endpointLocation)
        {
            // Travel begins at the geometric end when the path is reversed, found from Location.
            // Any endpoint that is not exactly equal to that point, compared as PointF, gets
            // StopEndpointOpacity; only the travel start falls back to the base opacity.
            var isStop = (MotionPath.ReversePathDirection ? MotionPath.GetEndPoint(Location) : MotionPath.GetStartPoint(Location)) != endpointLocation;
            return isStop ? StopEndpointOpacity : base.GetEndpointOpacity(endpointLocation);
        }
    }
}
