/*
 * Slides an object horizontally between its rotated origin and a point to its left, while its
 * horizontal scale runs between 0 and 100. Both position tweens compute the same offset point, so
 * entrance and exit cover the same path in opposite directions with different easing.
 */
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using Zaldaren.Enums;
using System.Drawing;

namespace Zaldaren.Animations.Internal
{
    internal sealed class GlideAnimator : Animator
    {
        #region Constants

        /// <summary>
        /// Extra stage-space gap, added to half the bounding-box width, that sets how far left of
        /// the rotated origin the offset point lies.
        /// </summary>
        private const int OffsetX = 80;

        #endregion

        #region Constructors
     
        public GlideAnimator(IAnimation animation) : base (animation) { }

        #endregion

        #region Methods
        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            return Animation.Exit ? CreateExitTweenPosition(animatable) : CreateEntranceTweenPosition(animatable);
        }
        private bwTweenPosition CreateExitTweenPosition(IAnimatable animatable)
        {
            PointF _rotatedOrigin = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            // The offset point shares the origin's Y and lies OffsetX plus half the box width to
            // its left: origin X 400 and width 200 give 400 - 80 - 100 = 220 before conversion to
            // local space.
            PointF _startPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X - OffsetX - animatable.StageGeometry.BoundingBox.Width / 2, animatable.StageGeometry.RotatedOrigin.Y);
            // Exit runs from origin to offset point with quintic ease-out.
            return new bwTweenPosition(Duration, eEasingType.quintic, eEasingDirection.easeout) { Segments = { CreateBwPositionSegment(_rotatedOrigin.X, _rotatedOrigin.Y, _startPoint.X, _startPoint.Y) } };
        }
        private bwTweenPosition CreateEntranceTweenPosition(IAnimatable animatable)
        {
            PointF _startPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X - OffsetX - animatable.StageGeometry.BoundingBox.Width / 2, animatable.StageGeometry.RotatedOrigin.Y);
            PointF _rotatedOrigin = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            // Entrance reverses the segment, offset point to origin, with cubic ease-in.
            return new bwTweenPosition(Duration, eEasingType.cubic, eEasingDirection.easein) { Segments = { CreateBwPositionSegment(_startPoint.X, _startPoint.Y, _rotatedOrigin.X, _rotatedOrigin.Y) } };
        }
        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            // Only the first value of each pair moves: exit goes from 100 to 0 and entrance from 0
            // to 100, with the second held at 100.
            return Animation.Exit
          ? CreateTweenScale(Duration, 100, 100, 0, 100, eEasingType.quintic, eEasingDirection.easeout)
          : CreateTweenScale(Duration, 0, 100, 100, 100, eEasingType.quintic, eEasingDirection.easein);
        }
        #endregion
    }

}
