/*
 * Describes a turn path with three parts: a straight line from a corner of the bounds to the
 * middle of an edge, a quarter arc of the inscribed ellipse, and a line from another edge middle
 * to the opposite corner. The direction picks which diagonal the start and end points lie on, and
 * which edges and arc the path follows. GetPath reads a negative width or height as a mirror and
 * handles it by flipping the direction. Dragging a handle rebuilds Location from the rotated
 * endpoints. Any direction outside the four handled ones throws NotSupportedException.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    /// <summary>
    /// Shape that moves along a turn path
    /// </summary>
    [Serializable]
    public sealed class TurnMotionPath : DirectionMotionPath, ITurnMotionPath
    {
        public new const string LocalName = "turnPath";

        protected override XName XName => LocalName;

        protected override Type LayerType => typeof(TurnMotionPathLayer);

        protected override StockImages TimeLayerIconType => StockImages.MotionPathTurnView;

        protected override string DefaultTypeName => Properties.Resources.TurnMotionPath;

        /// <inheritdoc />
        public TurnMotionPath()
        { }

        /// <inheritdoc />
        public TurnMotionPath(TurnMotionPath other, CopyOptions copyOptions)
            : base(other, copyOptions)
        { }

        /// <inheritdoc />
        public TurnMotionPath(XElement xelement, IXContext context)
            : base(xelement, context)
        { }

        #region Serialization

        /// <inheritdoc />
        public TurnMotionPath(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion

        #region ITurnMotionPath Members

        /// <inheritdoc />
        public override PointF GetHandleLocation(MotionPathEndpointType motionPathEndpointType)
        {
            // The handles sit at the direction-dependent start and end points of Location.
            return motionPathEndpointType switch
            {
                MotionPathEndpointType.Start => GetStartPoint(Location),
                MotionPathEndpointType.End => GetEndPoint(Location),
                _ => throw new NotSupportedException()
            };
        }

        /// <inheritdoc />
        protected override void SetHandleLocationInternal(MotionPathEndpointType motionPathEndpointType, PointF newLocation)
        {
            var startPoint = GetStartPoint(Location);
            var endPoint = GetEndPoint(Location);

            //rotate the start and end points along the same center of the path
            var center = Location.CenterPt();
            // The dragged endpoint is taken as given, already in on-screen rotated space. The
            // other endpoint is rotated by Rotation about the current centre to find where it
            // appears.
            var s = motionPathEndpointType == MotionPathEndpointType.Start ? newLocation : startPoint.RotatePoint(center, Rotation);
            var e = motionPathEndpointType == MotionPathEndpointType.End ? newLocation : endPoint.RotatePoint(center, Rotation);
            // For a Direction outside the four handled cases, loc stays at (0, 0) and height stays
            // 0.
            PointF loc = PointF.Empty;
            float height = 0;

            //find the center of the rotated start and end rect
            var center2 = RectangleF.FromLTRB(s.X, s.Y, e.X, e.Y).CenterPt();
            // Turning both points back by -Rotation about their own midpoint gives an unrotated
            // rectangle with that same centre. Rotating the new Location about its centre
            // therefore puts the endpoints back at s and e. With Rotation 0, s (0, 0) and the end
            // dragged to (400, 200), the result is Location (0, 0, 400, 200) for RightDown.
            var nstart = s.RotatePoint(center2, -Rotation);
            var nend = e.RotatePoint(center2, -Rotation);
            // The width goes negative when the end lands left of the start. It is stored as is,
            // and GetPath handles it by flipping.
            var width = nend.X - nstart.X;
            switch (Direction)
            {
                case MotionPathDirection.RightDown:
                case MotionPathDirection.LeftUp:
                    //topLeft -> bottomRight
                    loc = nstart;
                    height = nend.Y - nstart.Y;
                    break;
                case MotionPathDirection.LeftDown:
                case MotionPathDirection.RightUp:
                    //bottomLeft -> topRight
                    loc = new PointF(nstart.X, nend.Y);
                    // Example with the default LeftDown bounds LTRB(0, -180, 320, 0): the start is
                    // (0, 0) and the end (320, -180), so loc is (0, -180) and height is 180.
                    height = nstart.Y - nend.Y;
                    break;
            }

            var size = new SizeF(width, height);
            Location = new RectangleF(loc, size);
        }

        #endregion

        public override GraphicsPath GetPath(RectangleF bounds)
        {
            // The geometry is built on r. The sign of the original bounds is applied afterwards,
            // by flipping the direction and choosing corners again.
            var r = bounds.NormalizeRectangle();
            var start = GetStartPoint(r);
            var end = GetEndPoint(r);
            var path = new GraphicsPath();

            var dir = Direction;

            // For example, RightDown with a negative width becomes RightUp, whose corners are
            // bottom-left and top-right of r.
            if (bounds.Width < 0)
            {
                //flip the direction X
                dir = FlipDirectionX(dir);
                start = GetStartPoint(r, dir);
                end = GetEndPoint(r, dir);
            }
            if (bounds.Height < 0)
            {
                //flip the direction Y
                dir = FlipDirectionY(dir);
                start = GetStartPoint(r, dir);
                end = GetEndPoint(r, dir);
            }

            // A degenerate rectangle gets no arc, so only the two straight lines are added.
            var canDrawArc = r.Width > 0 && r.Height > 0;

            switch (dir)
            {
                case MotionPathDirection.RightDown:
                {
                    // RightDown runs along the top edge to its middle, arcs from 270° to the right
                    // middle, then follows the right edge down to the bottom-right corner.
                    path.AddLine(start, r.TopMiddle());

                    if (canDrawArc)
                        path.AddArc(r, 270, 90);

                    path.AddLine(r.RightMiddle(), end);
                    break;
                }
                case MotionPathDirection.LeftUp:
                {
                    path.AddLine(start, r.LeftMiddle());

                    // A negative sweep runs counter-clockwise, here from the left middle (180°)
                    // down to the bottom middle (90°).
                    if (canDrawArc)
                        path.AddArc(r, 180, -90);

                    path.AddLine(r.BottomMiddle(), end);
                    break;
                }
                case MotionPathDirection.LeftDown:
                {
                    path.AddLine(start, r.BottomMiddle());

                    if (canDrawArc)
                        path.AddArc(r, 90, -90);

                    path.AddLine(r.RightMiddle(), end);
                    break;
                }
                case MotionPathDirection.RightUp:
                {
                    path.AddLine(start, r.LeftMiddle());

                    if (canDrawArc)
                        path.AddArc(r, 180, 90);

                    path.AddLine(r.TopMiddle(), end);
                    break;
                }
                default:
                    throw new NotSupportedException();
            }

            // Only a negative width reverses the finished path; a negative height is handled by
            // the Y flip alone.
            if (bounds.Width < 0)
            {
                path.Reverse();
            }

            return path;
        }

        internal override PointF GetStartPoint(RectangleF bounds, MotionPathDirection? direction)
        {
            // RightDown and LeftUp share the same corners, as do LeftDown and RightUp. Within each
            // pair, the directions differ only in the edge the path follows first.
            var dir = direction ?? Direction;
            switch (dir)
            {
                case MotionPathDirection.RightDown:
                case MotionPathDirection.LeftUp:
                    return bounds.TopLeft();
                case MotionPathDirection.LeftDown:
                case MotionPathDirection.RightUp:
                    return bounds.BottomLeft();
                default:
                    throw new NotSupportedException();
            }
        }

        internal override PointF GetEndPoint(RectangleF bounds, MotionPathDirection? direction = null)
        {
            // With no direction given, the path's own Direction is used, as it is in
            // GetStartPoint.
            var dir = direction ?? Direction;
            switch (dir)
            {
                case MotionPathDirection.RightDown:
                case MotionPathDirection.LeftUp:
                    return bounds.BottomRight();
                case MotionPathDirection.LeftDown:
                case MotionPathDirection.RightUp:
                    return bounds.TopRight();
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Both defaults are 320 by 180 and put the start point at the origin. RightDown and LeftUp
        /// extend downward from top-left (0, 0), while LeftDown and RightUp extend upward from
        /// bottom-left (0, 0).
        /// </summary>
        protected override void UpdateBoundsFromDirection(MotionPathDirection pathDirection)
        {
            switch (pathDirection)
            {
                case MotionPathDirection.RightDown:
                case MotionPathDirection.LeftUp:
                    _location = RectangleF.FromLTRB(0, 0, 320, 180);
                    break;
                case MotionPathDirection.LeftDown:
                case MotionPathDirection.RightUp:
                    _location = RectangleF.FromLTRB(0, -180, 320, 0);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Swaps RightDown with RightUp and LeftUp with LeftDown. Each mapping is its own inverse.
        /// </summary>
        private static MotionPathDirection FlipDirectionX(MotionPathDirection direction)
        {
            switch (direction)
            {
                case MotionPathDirection.RightDown:
                    return MotionPathDirection.RightUp;
                case MotionPathDirection.LeftUp:
                    return MotionPathDirection.LeftDown;
                case MotionPathDirection.LeftDown:
                    return MotionPathDirection.LeftUp;
                case MotionPathDirection.RightUp:
                    return MotionPathDirection.RightDown;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Swaps RightDown with LeftDown and LeftUp with RightUp. Each mapping is its own inverse.
        /// </summary>
        private static MotionPathDirection FlipDirectionY(MotionPathDirection direction)
        {
            switch (direction)
            {
                case MotionPathDirection.RightDown:
                    return MotionPathDirection.LeftDown;
                case MotionPathDirection.LeftUp:
                    return MotionPathDirection.RightUp;
                case MotionPathDirection.LeftDown:
                    return MotionPathDirection.RightDown;
                case MotionPathDirection.RightUp:
                    return MotionPathDirection.LeftUp;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
