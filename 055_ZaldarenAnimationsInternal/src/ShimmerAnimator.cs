/*
 * Shakes a shape in place and returns it to where it began, with no fade. Rotation, scale, skew
 * and position tweens each run two segments over Duration: the first segment leaves the start and
 * the second comes back. Rotation goes to -5 and back, one scale component dips from 100 to 90,
 * the skew moves one value to -5, and the position shifts by +15 in X and -15 in Y on the stage.
 */
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class ShimmerAnimator : Animator
    {
        protected override bwTweenRotation AddTweenRotation(IAnimatable animatable)
        {
            return new bwTweenRotation(Duration, eEasingType.quintic, eEasingDirection.easeinout)
            {
                Segments =
                {
                    CreateRelativeBwRotationSegment(0, -5), CreateRelativeBwRotationSegment(-5, 0)
                }
            };
        }

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            return new bwTweenScale(Duration, eEasingType.quintic, eEasingDirection.easeinout)
            {
                Segments =
                {
                    CreateRelativeBwScaleSegment(100, 100, 90, 100), CreateRelativeBwScaleSegment(90, 100, 100, 100)
                }
            };
        }

        protected override bwTweenSkew AddTweenSkew(IAnimatable animatable)
        {
            return new bwTweenSkew(Duration, eEasingType.quintic, eEasingDirection.easeinout, new bwVarPoint(0, 0))
            {
                Segments =
                {
                    new bwSkewSegment(0, 0, 0, 0, 0, -5, 0, 0, 100, 100, 100, 100),
                    new bwSkewSegment(0, -5, 0, 0, 0, 0, 0, 0, 100, 100, 100, 100),
                }
            };
        }

        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            PointF anchorA = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            // Offset from the rotated origin in stage units, then converted to local space like
            // the start point, so both segments use local coordinates.
            PointF anchorB = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X + 15, animatable.StageGeometry.RotatedOrigin.Y - 15);

            // Unlike the other three tweens, this one eases in only.
            return new bwTweenPosition(Duration, eEasingType.quintic, eEasingDirection.easein)
            {
                Segments =
                {
                    CreateBwPositionSegment(anchorA.X, anchorA.Y, anchorB.X, anchorB.Y),
                    CreateBwPositionSegment(anchorB.X, anchorB.Y, anchorA.X, anchorA.Y)
                }
            };
        }

        protected override bool ShouldFade => false;

        public ShimmerAnimator(IAnimation animation)
            : base(animation)
        {
        }
    }
}
