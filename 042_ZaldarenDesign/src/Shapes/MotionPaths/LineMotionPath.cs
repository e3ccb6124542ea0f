/*
 * Defines a straight-line motion path from the top-left corner of Location to its bottom-right
 * corner. Width and height may be negative, so the sign encodes which way the line runs. Each
 * direction sets bounds of length 180 from the origin. Dragging the Start or End handle rewrites
 * the matching corner and keeps the other corner. Length reads the diagonal and, when set, moves
 * the End point along the same angle. Vml turns the two points into coordinates relative to the
 * shape centre, scaled by slide size.
 */
using System;
using Zaldaren.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Design.Properties;
using Math = System.Math;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    [Serializable]
    public sealed class LineMotionPath : DirectionMotionPath, ILineMotionPath
    {
        /// <summary>
        /// Also used as the XML element name through XName.
        /// </summary>
        public const string LocalName = "linePath";

        #region Constructors and Destructors

        public LineMotionPath()
        {
        }

        public LineMotionPath(LineMotionPath other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public LineMotionPath(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        public LineMotionPath(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Public Properties

        public override string Vml
        {
            get
            {
                var start = Location.Location;
                var end = new PointF(Location.Right, Location.Bottom);
                // Both points are made relative to the centre of the normalized shape bounds and
                // divided by slide width and height. For example, with Location (100,100,200,0),
                // centre (100,100) and a 1000×500 slide, start becomes (0,0) and end becomes
                // (0.2,0).
                var center = Shape.Location.NormalizeRectangle().Center();
                start.X -= center.X;
                start.Y -= center.Y;
                end.X -= center.X;
                end.Y -= center.Y;
                start.X = start.X / Slide.Size.Width;
                start.Y = start.Y / Slide.Size.Height;
                end.X = end.X / Slide.Size.Width;
                end.Y = end.Y / Slide.Size.Height;
                if (ReversePathDirection)
                {
                    // When the path is reversed, the VML starts at the end corner.
                    SwapPoints(ref start, ref end);
                }

                var vml = new VmlBuilder(new[] { start, end });

                return vml.ToString();
            }
        }

        public float Length
        {
            // Uses the diagonal of the bounds. Width 3 and height 4 give 5; the signs of width and
            // height do not matter.
            get => (float)Math.Sqrt(Math.Pow(Location.Width, 2) + Math.Pow(Location.Height, 2));
            set
            {
                var startPoint = GetStartPoint(Location);
                var endPoint = GetEndPoint(Location);

                var deltaY = Math.Abs(startPoint.Y - endPoint.Y);
                var deltaX = Math.Abs(startPoint.X - endPoint.X);
                // When deltaX is zero the float division gives infinity and Atan returns π/2, so a
                // vertical line keeps offsetX at 0 and offsetY equal to the new length.
                var rads = (float)Math.Atan(deltaY / deltaX);
                // value / (1 / sin) equals value × sin, and offsetX works out to value × cos.
                // Example: start (0,0), end (30,40), new length 10: the angle has sin 0.8, offsetY
                // is 8 and offsetX is 6.
                var offsetY = (float)(value / (1 / Math.Sin(rads)));
                var offsetX = (float)Math.Sqrt(Math.Pow(value, 2) - Math.Pow(offsetY, 2));

                // Start stays fixed, and the branch picks the signs that keep End on the same side
                // of Start. In the example, End is right of and below Start, so it moves to (6,8).
                if (endPoint.X < startPoint.X)
                {
                    if (endPoint.Y < startPoint.Y)
                    {
                        // SetHandleLocationInternal is called directly, so, unlike
                        // SetHandleLocation, Layer.HasMoved is not set here.
                        SetHandleLocationInternal(MotionPathEndpointType.End,
                            new PointF(startPoint.X - offsetX, startPoint.Y - offsetY));
                    }
                    else
                    {
                        SetHandleLocationInternal(MotionPathEndpointType.End,
                            new PointF(startPoint.X - offsetX, startPoint.Y + offsetY));
                    }
                }
                else
                {
                    if (endPoint.Y < startPoint.Y)
                    {
                        SetHandleLocationInternal(MotionPathEndpointType.End,
                            new PointF(startPoint.X + offsetX, startPoint.Y - offsetY));
                    }
                    else
                    {
                        SetHandleLocationInternal(MotionPathEndpointType.End, new PointF(startPoint.X + offsetX, startPoint.Y + offsetY));
                    }
                }
            }
        }

        #endregion

        #region Properties

        protected override XName XName => LocalName;

        protected override Type LayerType => typeof(LineMotionPathLayer);

        protected override StockImages TimeLayerIconType => StockImages.Line;

        protected override string DefaultTypeName => Properties.Resources.LineMotionPath;
        #endregion

        #region Implementation

        #region Methods

        public override GraphicsPath GetPath(RectangleF bounds)
        {
            // Returns a new GraphicsPath on each call, which the caller then owns and disposes.
            var gp = new GraphicsPath();
            gp.AddLine(bounds.Location, new PointF(bounds.Right, bounds.Bottom));
            return gp;
        }

        public override PointF GetHandleLocation(MotionPathEndpointType motionPathEndpointType)
        {
            switch (motionPathEndpointType)
            {
                case MotionPathEndpointType.Start:
                    return Location.Location;
                case MotionPathEndpointType.End:
                    return Location.BottomRight();
                default:
                    throw new NotSupportedException();
            }
        }

        protected override void SetHandleLocationInternal(MotionPathEndpointType motionPathEndpointType, PointF newLocation)
        {
            switch (motionPathEndpointType)
            {
                case MotionPathEndpointType.Start:
                    // FromLTRB keeps the opposite corner. For example, with Location (0,0,180,0),
                    // moving End to (50,-20) gives left 0, top 0, width 50 and height -20.
                    Location = RectangleF.FromLTRB(newLocation.X, newLocation.Y, Location.Right, Location.Bottom);
                    break;
                case MotionPathEndpointType.End:
                    // Types other than Start and End fall through without changing Location,
                    // whereas GetHandleLocation throws for them.
                    Location = RectangleF.FromLTRB(Location.Left, Location.Top, newLocation.X, newLocation.Y);
                    break;
            }
        }

        internal override PointF GetStartPoint(RectangleF bounds, MotionPathDirection? direction)
        {
            // The direction argument is ignored, because the corners of the bounds already fix
            // both ends.
            return bounds.Location;
        }

        internal override PointF GetEndPoint(RectangleF bounds, MotionPathDirection? direction = null)
        {
            return bounds.BottomRight();
        }

        protected override void UpdateBoundsFromDirection(MotionPathDirection pathDirection)
        {
            switch (pathDirection)
            {
                case MotionPathDirection.Up:
                    // Writes the backing field rather than the Location property. Each case puts
                    // Start at the origin and End 180 units away; here Up gives height -180, so
                    // End lies above Start.
                    _location = RectangleF.FromLTRB(0, 0, 0, -180);
                    break;
                case MotionPathDirection.Left:
                    _location = RectangleF.FromLTRB(0, 0, -180, 0);
                    break;
                case MotionPathDirection.Right:
                    _location = RectangleF.FromLTRB(0, 0, 180, 0);
                    break;
                case MotionPathDirection.Down:
                    _location = RectangleF.FromLTRB(0, 0, 0, 180);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion

        #endregion
    }
}
