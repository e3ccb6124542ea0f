/*
 * Describes closed motion paths of four kinds (circle, square, equal triangle and trapezoid). A
 * switch on ShapeType picks the outline, start point, timeline icon, display name and default
 * bounds. Setting ShapeType resets the path, replaces the location with that kind's fixed default
 * rectangle and marks the object dirty. The copy constructor, Initialize and both deserialization
 * paths write the field directly and skip that reset. Start and end are the same point because
 * every outline is closed, and SetLocation shifts a resized rectangle so the rotated start point
 * stays where it was.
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
    /// Describes a shape motion path. Note: Must be serializable.
    /// </summary>
    [Serializable]
    public sealed class ShapeMotionPath : MotionPath, IShapeMotionPath
    {
        /// <summary>
        /// Hides the base LocalName and serves as the XML element name through XName.
        /// </summary>
        public new const string LocalName = "shapePath";

        /// <summary>
        /// Backing field for ShapeType. Writing it directly changes the kind without resetting the
        /// path or replacing the location.
        /// </summary>
        private ShapeMotionPathType shapeType;

        /// <summary>
        /// Shape type for this path.
        /// </summary>
        public ShapeMotionPathType ShapeType
        {
            get { return shapeType; }
            set
            {
                shapeType = value;
                // The field is stored first, then the path is reset and the bounds replaced for
                // the new kind. Only after that is the object marked dirty.
                UpdatePathFromShapeType(shapeType);
                MakeDirty(true);
            }
        }

        protected override XName XName => LocalName;

        protected override Type LayerType => typeof(ShapeMotionPathLayer);

        protected override StockImages TimeLayerIconType
        {
            get
            {
                switch (ShapeType)
                {
                    case ShapeMotionPathType.Circle:
                        return StockImages.MotionPathShape;

                    case ShapeMotionPathType.Square:
                        return StockImages.MotionPathShapeSquare;

                    case ShapeMotionPathType.EqualTriangle:
                        return StockImages.MotionPathShapeTriangle;

                    case ShapeMotionPathType.Trapezoid:
                        return StockImages.MotionPathShapeTrapezoid;

                    default:
                        // Any value outside the four handled kinds throws here, as it does in
                        // every other switch on ShapeType in this class.
                        throw new ArgumentOutOfRangeException(nameof(ShapeType), ShapeType, $"Unrecognized {nameof(ShapeMotionPathType)}: {ShapeType}");
                }
            }
        }

        protected override string DefaultTypeName
        {
            get
            {
                switch (ShapeType)
                {
                    case ShapeMotionPathType.Circle:
                        return Properties.Resources.CircleMotionPath;

                    case ShapeMotionPathType.Square:
                        return Properties.Resources.SquareMotionPath;

                    case ShapeMotionPathType.EqualTriangle:
                        return Properties.Resources.EqualTriangleMotionPath;

                    case ShapeMotionPathType.Trapezoid:
                        return Properties.Resources.TrapezoidMotionPath;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(ShapeType), ShapeType, $"Unrecognized {nameof(ShapeMotionPathType)}: {ShapeType}");
                }
            }
        }

        /// <inheritdoc />
        public ShapeMotionPath()
        { }

        /// <inheritdoc />
        public ShapeMotionPath(ShapeMotionPath other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // Copying the field rather than using the property keeps the location the base copied,
            // instead of the kind's default rectangle.
            shapeType = other.shapeType;
        }

        /// <inheritdoc />
        public ShapeMotionPath(XElement xelement, IXContext context)
            : base(xelement, context)
        { }

        #region Serialization

        /// <inheritdoc />
        private ShapeMotionPath(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion

        #region IShapeMotionPath Members

        public void Initialize(IShape shape, ShapeMotionPathType shapePathType, bool addDefaultTrigger = true)
        {
            // Assigned before base.Initialize, so any override that runs during base
            // initialization already reads the requested kind.
            this.shapeType = shapePathType;
            base.Initialize(shape, addDefaultTrigger);
        }

        #endregion

        public override void SetLocation(RectangleF newLocation)
        {
            // Only a change of size triggers the correction; a pure move goes straight to the
            // base. With float.Epsilon as the threshold, almost any difference counts.
            var shouldResizeLocation = Math.Abs(newLocation.Width - Location.Width) > float.Epsilon ||
                                       Math.Abs(newLocation.Height - Location.Height) > float.Epsilon;
            if (shouldResizeLocation)
            {
                var curStart = GetStartPoint(Location);
                var curRotStart = curStart.RotatePoint(Location.CenterPt(), Rotation);

                var newStart = GetStartPoint(newLocation);
                var newRotStart = newStart.RotatePoint(newLocation.CenterPt(), Rotation);

                // Circle example with Rotation 0: Location (-200, 0, 400, 255) starts at
                // top-middle (0, 0). A new rectangle (-200, 0, 600, 255) would start at (100, 0),
                // so it is offset by -100 to X -300, and the start stays at (0, 0).
                newLocation.Offset(curRotStart.X - newRotStart.X, curRotStart.Y - newRotStart.Y);
            }

            base.SetLocation(newLocation);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The key "shapeType" must match the one read back in SetObjectData.
            info.AddValue("shapeType", shapeType);
        }

        public override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);

            shapeType = (ShapeMotionPathType)info.GetValue("shapeType", typeof(ShapeMotionPathType));
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xe = base.CreateXElement(writer);
            // Written as an XML attribute under the same name that ReadXElement reads.
            xe.Add(EnumValue.ToXAttribute("shapeType", shapeType));
            return xe;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // Set on the field, so the location the base just read is kept rather than reset to
            // defaults.
            shapeType = xelement.Attribute<ShapeMotionPathType>("shapeType");
        }

        public override GraphicsPath GetPath(RectangleF bounds)
        {
            var graphicsPath = new GraphicsPath();

            switch (ShapeType)
            {
                case ShapeMotionPathType.Circle:
                    {
                        // GDI+ begins an ellipse figure at its 0° point, so the ellipse is added
                        // on the rectangle from RotateRectangle(90) and then rotated about the
                        // bounds centre. The rotation moves where the path begins; the angle is 90
                        // when Height is negative and -90 otherwise.
                        var ellipse = bounds.RotateRectangle(90);
                        
                        graphicsPath.AddEllipse(ellipse);

                        using (var matrix = new Matrix())
                        {
                            matrix.RotateAt(bounds.Height < 0 ? 90 : -90, bounds.Center());
                            graphicsPath.Transform(matrix);
                        }
                        // Exactly one negative dimension mirrors the outline, and the path is then
                        // reversed. When both dimensions are negative, or neither is, the path is
                        // left as it is.
                        if ((bounds.Width < 0) ^ (bounds.Height < 0))
                        {
                            graphicsPath.Reverse();
                        }
                        break;
                    }
                case ShapeMotionPathType.Square:
                    // Begins and closes at TopLeft, the point GetStartPoint returns for Square.
                    graphicsPath.AddLines([bounds.TopLeft(), bounds.TopRight(), bounds.BottomRight(), bounds.BottomLeft(), bounds.TopLeft()]);
                    break;
                case ShapeMotionPathType.EqualTriangle:
                    graphicsPath.AddLines([bounds.TopMiddle(), bounds.BottomRight(), bounds.BottomLeft(), bounds.TopMiddle()]);
                    break;
                case ShapeMotionPathType.Trapezoid:
                    // The top edge is inset by Width / 6 on each side. For Width 400, it runs from
                    // Left + 66.67 to Right - 66.67, and the first point matches GetStartPoint.
                    graphicsPath.AddLines([
                        new PointF(bounds.Left + (bounds.Width / 6), bounds.Top),
                        new PointF(bounds.Right - (bounds.Width / 6), bounds.Top), 
                        bounds.BottomRight(), 
                        bounds.BottomLeft(),
                        new PointF(bounds.Left + (bounds.Width / 6), bounds.Top)
                    ]);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ShapeType), ShapeType, $"Unrecognized {nameof(ShapeMotionPathType)}: {ShapeType}");
            }

            return graphicsPath;
        }

        public override PointF GetStartPoint(RectangleF bounds)
        {
            switch (ShapeType)
            {
                case ShapeMotionPathType.Circle:
                    // Circle and EqualTriangle both start at top-middle, the first point of their
                    // outlines.
                    return bounds.TopMiddle();
                case ShapeMotionPathType.Square:
                    return bounds.TopLeft();
                case ShapeMotionPathType.EqualTriangle:
                    return bounds.TopMiddle();
                case ShapeMotionPathType.Trapezoid:
                    var p = bounds.TopLeft();
                    p.X = p.X + (bounds.Width / 6);
                    return p;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ShapeType), ShapeType, $"Unrecognized {nameof(ShapeMotionPathType)}: {ShapeType}");
            }
        }

        public override PointF GetEndPoint(RectangleF bounds)
        {
            // Every outline is closed, so the end point is the start point.
            return GetStartPoint(bounds);
        }

        protected override void SetDefaultBounds()
        {
            // Resets the path as well as the bounds, the same work the ShapeType setter does apart
            // from marking the object dirty.
            UpdatePathFromShapeType(ShapeType);
        }

        private void UpdatePathFromShapeType(ShapeMotionPathType shapeMotionPathType)
        {
            ResetPath();
            UpdateBoundsFromShapeType(shapeMotionPathType);
        }

        private void UpdateBoundsFromShapeType(ShapeMotionPathType shapeMotionPathType)
        {
            // Each default rectangle puts the start point at the origin. For Circle and
            // EqualTriangle, top-middle of X -200 and width 400 is (0, 0). For Square, top-left is
            // (0, 0). For Trapezoid, -66.666664 + 400 / 6 is about 0.
            switch (shapeMotionPathType)
            {
                case ShapeMotionPathType.Circle:
                    // Assigns _location directly, bypassing SetLocation and its start-point
                    // correction.
                    _location = new RectangleF(-200, 0, 400, 255);
                    break;
                case ShapeMotionPathType.Square:
                    _location = new RectangleF(0, 0, 320, 180);
                    break;
                case ShapeMotionPathType.EqualTriangle:
                    _location = new RectangleF(-200, 0, 400, 195);
                    break;
                case ShapeMotionPathType.Trapezoid:
                    _location = new RectangleF(-66.666664f, 0f, 400, 150);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(shapeMotionPathType), shapeMotionPathType, $"Unrecognized {nameof(ShapeMotionPathType)}: {shapeMotionPathType}");
            }
        }
    }
}
