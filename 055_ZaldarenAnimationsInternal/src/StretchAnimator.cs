/*
 * Stretches an element into or out of view along one axis chosen by its direction. Top and Bottom
 * scale the height, while Left, Right and LeftRight scale the width. The scale runs from 5% to
 * 100% on entry and from 100% to 0% on exit, and the element's stage rotation is passed to the
 * scale tween. The position tween moves the element from a start point built from player-side
 * variables to its rotated origin, whether entering or exiting. LeftRight gets no position tween.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal;

internal sealed class StretchAnimator(IDirectionAnimation animation) : DirectionAnimator(animation)
{
    protected override bwTweenScale AddTweenScale(IAnimatable animatable)
    {
        // All four values start at 100, so any direction not listed in the switch yields a
        // 100%-to-100% scale with no visible change.
        var startWidth = 100;
        var startHeight = 100;
        var endWidth = 100;
        var endHeight = 100;
        switch (DirectionAnimation.Direction)
        {
            case Direction.Bottom:
            case Direction.Top:
                // Entry starts from 5% rather than 0%, while exit ends at 0%.
                startHeight = Animation.Exit ? 100 : 5;
                endHeight = Animation.Exit ? 0 : 100;
                break;
            case Direction.Left:
            case Direction.Right:
            case Direction.LeftRight:
                startWidth = Animation.Exit ? 100 : 5;
                endWidth = Animation.Exit ? 0 : 100;
                break;
        }

        return CreateTweenScale(Duration, startWidthPercentage: startWidth, startHeightPercentage: startHeight,
            endWidthPercentage: endWidth, endHeightPercentage: endHeight,
            easingType: eEasingType.cubic, easingDirection: eEasingDirection.easeinout, rotationDegrees: animatable.StageGeometry.RotationDegrees);
    }

    protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
    {
        // LeftRight returns null instead of a position tween.
        if (DirectionAnimation.Direction == Direction.LeftRight)
        {
            return null;
        }

        // This stays null for any direction the switch does not handle. The ??= below then sets it
        // to the current point, giving a zero-length segment.
        bwVarPoint startPoint = null;
        var currentPoint =
            animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);
        var endPoint = currentPoint;

        switch (DirectionAnimation.Direction)
        {
            case Direction.Left:
                // Each pair of arguments is a value and its type: eValueType.var names a variable
                // the player resolves, and eValueType.str is a literal number string. Left and
                // Right put RotatedMidXOffset in the first slot and, in the third, its negation
                // for Left or the plain variable for Right. Top and Bottom keep literal X and Y
                // and put RotatedMidYOffset in the fourth slot, plain for Top and negated for
                // Bottom.
                startPoint = new bwVarPoint("RotatedMidXOffset", eValueType.var,
                    BridgeWaterValueHelper.GetNumberString(currentPoint.Y), eValueType.str,
                    "-RotatedMidXOffset", eValueType.var,
                    BridgeWaterValueHelper.GetNumberString(0), eValueType.str,
                    "1", eValueType.str, "1", eValueType.str);
                break;
            case Direction.Right:
                startPoint = new bwVarPoint("RotatedMidXOffset", eValueType.var,
                    BridgeWaterValueHelper.GetNumberString(currentPoint.Y), eValueType.str,
                    "RotatedMidXOffset", eValueType.var,
                    BridgeWaterValueHelper.GetNumberString(0), eValueType.str,
                    "1", eValueType.str, "1", eValueType.str);
                break;
            case Direction.Top:
                startPoint = new bwVarPoint(BridgeWaterValueHelper.GetNumberString(currentPoint.X),
                    eValueType.str,
                    BridgeWaterValueHelper.GetNumberString(currentPoint.Y), eValueType.str,
                    BridgeWaterValueHelper.GetNumberString(0), eValueType.str,
                    "RotatedMidYOffset", eValueType.var,
                    "1", eValueType.str, "1", eValueType.str);
                break;
            case Direction.Bottom:
                startPoint = new bwVarPoint(BridgeWaterValueHelper.GetNumberString(currentPoint.X),
                    eValueType.str,
                    BridgeWaterValueHelper.GetNumberString(currentPoint.Y), eValueType.str,
                    BridgeWaterValueHelper.GetNumberString(0), eValueType.str,
                    "-RotatedMidYOffset", eValueType.var,
                    "1", eValueType.str, "1", eValueType.str);
                break;
        }

        startPoint ??= new bwVarPoint(currentPoint.X, currentPoint.Y, 0, 0, 1, 1);

        // The duration is cast to whole milliseconds, dropping any fraction. The single segment
        // ends at the element's current local point.
        return new bwTweenPosition((int)Duration.TotalMilliseconds, eEasingType.cubic, eEasingDirection.easeinout)
        {
            Segments = { new bwPositionSegment(startPoint, new bwVarPoint(endPoint.X, endPoint.Y, 0, 0, 1, 1), eSegmentType.line) }
        };
    }

    protected override bool ShouldFade => false;
}
