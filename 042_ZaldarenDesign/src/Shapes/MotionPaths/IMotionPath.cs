using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Model;
using Zaldaren.Model.Animations;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.MotionPaths
{
    /// <summary>
    /// Base contract for a path that animates one target shape.
    /// </summary>
    public interface IMotionPath : IShape
    {

        IShape Shape { get; set; }

        /// <summary>
        /// ShapeGuid identifies the target shape even when the shape reference itself is not held.
        /// </summary>
        Guid ShapeGuid { get; }

        TimeSpan AnimationDuration { get; set; }

        /// <summary>
        /// If this property is set then when the user moves the motion path then the startpoint remains fixed at the shape's location (which is not visible when the it is locked).
        /// This allows a motion path to move one shape (the shape being animated) by moving another shape (the origin of the motion path).
        /// </summary>
        bool OriginLocked { get; set; }

        bool ReversePathDirection { get; set; }

        bool AutoReverse { get; set; }

        string Vml { get; }

        bool RelativeStartPoint { get; set; }

        bool OrientShapeToPath { get; set; }

        EasingDirection EasingDirection { get; set; }
        EasingType EasingType { get; set; }

        /// <summary>
        /// The time is in milliseconds.
        /// </summary>
        bool IsVisibleAtTime(int timeMs);

        void CopyTo(IShape destinationShape);

        /// <summary>
        /// Start point, end point and path are all worked out from the bounds passed in, not from
        /// stored coordinates.
        /// </summary>
        PointF GetStartPoint(RectangleF bounds);

        PointF GetEndPoint(RectangleF bounds);

        float GetEndPointAngle(RectangleF bounds, PointF endPoint);

        GraphicsPath GetPath(RectangleF bounds);

        IAnimation CreateAnimation(string animationId);

        /// <summary>
        /// With addDefaultTrigger left true, a trigger to run the path is added as well.
        /// </summary>
        void Initialize(IShape sourceShape, bool addDefaultTrigger = true);
    }
}
