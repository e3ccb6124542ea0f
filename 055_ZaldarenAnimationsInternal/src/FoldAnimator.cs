/*
 * Builds a fold effect by overriding three tween hooks of Animator: position, alpha and scale.
 * Each hook picks its entrance or exit form from Animation.Exit. Position points come from
 * DirectionAnimator's static helpers and the object's rotated origin. Alpha returns null when
 * ShouldFade is false, and scale runs between fixed percentages.
 */
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Drawing;
using Zaldaren.Model.Animations;
using Zaldaren;

namespace Zaldaren.Animations.Internal
{
    internal sealed class FoldAnimator : Animator
    {
        internal FoldAnimator(IAnimation animation) : base (animation) { }

        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            return Animation.Exit ? CreateExitTweenPosition(animatable) : CreateEntranceTweenPostition(animatable);
        }
        private bwTweenPosition CreateEntranceTweenPostition(IAnimatable animatable)
        {
            // The point from GetStartPointF goes to CreateTweenPosition as the first coordinate
            // pair and the GetEndPointF point as the second, so the tween runs from the
            // TopLeft-derived point to the end point.
            PointF startPoint = DirectionAnimator.GetEndPointF(animatable);
            PointF endPoint = DirectionAnimator.GetStartPointF(animatable, Direction.TopLeft, false, 5);
            return CreateTweenPosition(Duration, endPoint.X, endPoint.Y, startPoint.X, startPoint.Y, eEasingType.cubic,eEasingDirection.easein);
        }
        private bwTweenPosition CreateExitTweenPosition(IAnimatable animatable)
        {
            // X is the rotated origin's X in both pairs; only Y differs, pairing the TopLeft
            // point's Y with the origin's Y, so the motion is purely vertical.
            PointF rotatedOrigin = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            PointF endPointF = DirectionAnimator.GetStartPointF(animatable,Direction.TopLeft,false,5);
            return CreateTweenPosition(Duration, rotatedOrigin.X, endPointF.Y, rotatedOrigin.X, rotatedOrigin.Y, eEasingType.quintic, eEasingDirection.easeout);
        }
        protected override bwTweenAlpha AddTweenAlpha()
        {
            if (!ShouldFade) return null;
            // Exit eases in and out from 100 to 0, entrance eases in from 0 to 100; the first two
            // segment values swap between the two.
            return new bwTweenAlpha(Duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeinout : eEasingDirection.easein)
            {
                Segments = { Animation.Exit ? new bwAlphaSegment(100, 0, 0, 0) : new bwAlphaSegment(0, 100, 0, 0) }
            };
        }
        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            // Exit scales from (100,100) to (250,50) and entrance from (250,0) to (100,100), so
            // the off end of each is stretched unevenly.
            return Animation.Exit
                  ? CreateTweenScale(Duration, 100, 100, 250, 50, eEasingType.quintic, eEasingDirection.easeout)
                  : CreateTweenScale(Duration, 250, 0, 100, 100, eEasingType.quintic, eEasingDirection.easein);
        }
    }
}
