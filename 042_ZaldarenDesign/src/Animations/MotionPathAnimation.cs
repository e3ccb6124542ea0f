/*
 * Represents a motion-path animation as a fixed snapshot. The main constructor copies the path's
 * VML text and its reverse, auto-reverse and orientation flags into readonly fields. It copies the
 * timing values into the inherited Duration, easing and start-point properties. The copy
 * constructor copies the base state and the four fields, and the XML constructor hands the element
 * to the base class. The fields have no setters, so each property returns what a constructor
 * stored.
 */
using JetBrains.Annotations;
using System.Xml.Linq;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Animations
{
    public sealed class MotionPathAnimation : Animation, IMotionPathAnimation
    {
        public new const string LocalName = "motion";

        private readonly bool autoReverse;

        private readonly bool reversePath;

        private readonly bool orientShapeToPath;

        private readonly string vmlPath;

        public override XName XName => LocalName;

        public override ShapeAnimation ShapeAnimation => ShapeAnimation.Motion;

        public override AnimationType AnimationType => AnimationType.Motion;

        public bool AutoReverse => autoReverse;

        public bool ReversePath => reversePath;

        public bool OrientShapeToPath => orientShapeToPath;

        public string VmlPath => vmlPath;

        /// <summary>
        /// Reads motionPath once and keeps no reference to it, so later changes to the path do not
        /// reach this object. A null motionPath throws NullReferenceException at the first member
        /// access.
        /// </summary>
        public MotionPathAnimation(IMotionPath motionPath)
        {
            reversePath = motionPath.ReversePathDirection;
            vmlPath = motionPath.Vml;
            autoReverse = motionPath.AutoReverse;
            EasingType = motionPath.EasingType;
            EasingDirection = motionPath.EasingDirection;
            Duration = motionPath.AnimationDuration;
            RelativeStartPoint = motionPath.RelativeStartPoint;
            orientShapeToPath = motionPath.OrientShapeToPath;
        }

        /// <summary>
        /// Copies the base settings and the four path fields from other.
        /// </summary>
        public MotionPathAnimation(MotionPathAnimation other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            autoReverse = other.autoReverse;
            reversePath = other.reversePath;
            orientShapeToPath = other.orientShapeToPath;
            vmlPath = other.vmlPath;
        }

        public MotionPathAnimation([NotNull] XElement xelement, [NotNull] IXContext context)
            : base(xelement, context)
        {
        }
    }
}
