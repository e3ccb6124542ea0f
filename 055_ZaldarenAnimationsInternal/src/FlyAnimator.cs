/*
 * Builds the fly effect, which moves an object along one straight position segment between its
 * place and a start point that DirectionAnimator gives for the chosen Direction. CreateAnimation
 * wraps a single position tween spanning Duration, built by AddTweenPosition, which takes its
 * segment from GetPositionSegment. Entrances use offsets relative to the origin. Exits use
 * absolute points for All and Letter text effects, and RawXPos/RawYPos variables otherwise.
 * Diagonal directions also mark the tween with AbsoluteTextStart and a bounding-box corner as
 * TextStartOffset. Exit end points are corrected by the gap between the stage and local bounding
 * boxes.
 */
using System;
using System.Drawing;
using System.Globalization;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;
using Direction = Zaldaren.Enums.Direction;

namespace Zaldaren.Animations.Internal
{
    internal sealed class FlyAnimator : DirectionAnimator
    {
        /// <summary>
        /// Animation viewed as IFlyAnimation, read again on each access. The constructor accepts
        /// only an IFlyAnimation.
        /// </summary>
        private IFlyAnimation FlyAnimation => Animation as IFlyAnimation;

        /// <summary>
        /// True only for the eight non-Small diagonal directions and false for straight and Small
        /// directions. Any other defined Direction value also gives false, and a number outside the
        /// enum throws ArgumentOutOfRangeException.
        /// </summary>
        private bool UseAbsoluteTextStart
        {
            get
            {
                switch (FlyAnimation.Direction)
                {
                    case Direction.FromBottomLeft:
                    case Direction.FromBottomRight:
                    case Direction.FromTopLeft:
                    case Direction.FromTopRight:
                    case Direction.ToBottomLeft:
                    case Direction.ToBottomRight:
                    case Direction.ToTopLeft:
                    case Direction.ToTopRight:
                        return true;

                    case Direction.FromTop:
                    case Direction.FromBottom:
                    case Direction.FromLeft:
                    case Direction.FromRight:
                    case Direction.ToTop:
                    case Direction.ToBottom:
                    case Direction.ToLeft:
                    case Direction.ToRight:
                    case Direction.FromSmallTop:
                    case Direction.FromSmallBottom:
                    case Direction.FromSmallLeft:
                    case Direction.FromSmallRight:
                    case Direction.FromSmallTopLeft:
                    case Direction.FromSmallTopRight:
                    case Direction.FromSmallBottomLeft:
                    case Direction.FromSmallBottomRight:
                    case Direction.ToSmallTop:
                    case Direction.ToSmallBottom:
                    case Direction.ToSmallLeft:
                    case Direction.ToSmallRight:
                    case Direction.ToSmallTopLeft:
                    case Direction.ToSmallTopRight:
                    case Direction.ToSmallBottomLeft:
                    case Direction.ToSmallBottomRight:
                        return false;
                    default:
                        if (Enum.IsDefined(typeof(Direction), FlyAnimation.Direction))
                            return false;
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            var animation = CreateBwAnimation(animatable);
            var animationTween = new bwAnimationTween(TimeSpan.Zero, Duration)
            {
                TweenPosition = AddTweenPosition(animatable),
            };
            animation.Tweens.Add(animationTween);

            return animation;
        }
        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            // Easing type and direction come from the animation settings through GetEasingType and
            // GetEasingDirection.
            var bwTweenPosition = new bwTweenPosition(Duration, GetEasingType(Animation.EasingType),
                GetEasingDirection(Animation.EasingDirection))
            {
                AbsoluteTextStart = UseAbsoluteTextStart
            };

            // The offset is computed only for diagonals, because GetTextStartOffset throws for
            // every other direction.
            if (UseAbsoluteTextStart)
                bwTweenPosition.TextStartOffset = GetTextStartOffset(animatable);

            bwTweenPosition.Segments.Add(GetPositionSegment(animatable, FlyAnimation.Direction));

            return bwTweenPosition;
        }
        /// <summary>
        /// Picks the bounding-box corner that matches the diagonal, with the From and To variants
        /// sharing one corner. For example, FromTopLeft and ToTopLeft both use Left, Top. The
        /// corner is then converted from stage to local coordinates.
        /// </summary>
        private bwVarPoint GetTextStartOffset(IAnimatable animatable)
        {
            PointF position;
            switch (FlyAnimation.Direction)
            {
                case Direction.FromBottomRight:
                case Direction.ToBottomRight:
                    position = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.BoundingBox.Right,
                        animatable.StageGeometry.BoundingBox.Bottom);
                    break;
                case Direction.FromBottomLeft:
                case Direction.ToBottomLeft:
                    position = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.BoundingBox.Left,
                        animatable.StageGeometry.BoundingBox.Bottom);
                    break;
                case Direction.FromTopLeft:
                case Direction.ToTopLeft:
                    position = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.BoundingBox.Left,
                        animatable.StageGeometry.BoundingBox.Top);
                    break;
                case Direction.FromTopRight:
                case Direction.ToTopRight:
                    position = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.BoundingBox.Right,
                        animatable.StageGeometry.BoundingBox.Top);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("FlyAnimator -> GetTextStartOffset" + FlyAnimation.Direction.ToString());
            }

            return new bwVarPoint(position.X, position.Y);
        }
        private bwPositionSegment GetPositionSegment(IAnimatable animatable, Direction direction)
        {
            // Exits with All or Letter text units get absolute end points. Exits with other text
            // units keep the runtime RawXPos or RawYPos position on the axis that is not moving.
            if (Animation.Exit)
            {
                if (Animation.AnimationTextUnitEffect == AnimationTextUnitEffect.All ||
                    Animation.AnimationTextUnitEffect == AnimationTextUnitEffect.Letter)
                        return GetFlyOutPositionSegment(animatable, direction);
                    
                return GetRelativeFlyOutPositionSegment(animatable, direction);
            }

            return GetFlyInPositionSegment(animatable);
        }

        /// <summary>
        /// Passes CreateRelativeBwPositionSegment the start point minus the local origin as the
        /// first pair and 0, 0 as the second. With a start x of 500 and an origin x of 120, the
        /// first x is 380. Parsing uses the invariant culture, matching the string form of the
        /// start point.
        /// </summary>
        private bwPositionSegment GetFlyInPositionSegment(IAnimatable animatable)
        {
            var to = GetStartPoint(animatable);
            var from = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin);

            return CreateRelativeBwPositionSegment(float.Parse(to.x, CultureInfo.InvariantCulture) - from.X, float.Parse(to.y, CultureInfo.InvariantCulture) - from.Y, 0.0f, 0.0f);
        }

        private bwPositionSegment GetRelativeFlyOutPositionSegment(IAnimatable animatable, Direction direction)
        {
            // The start point is read from the RawXPos and RawYPos variables, with fixed string
            // values in the remaining four fields.
            var from = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0", eValueType.str,
                "0", eValueType.str, "1", eValueType.str, "1", eValueType.str);
            var to = GetStartPointF(animatable, direction, true, 5);

            // Top and bottom directions keep x as RawXPos and move only y, while FromLeft and
            // FromRight keep y as RawYPos and move only x. The correction is the gap between the
            // stage and local bounding-box tops or lefts. With a stage top of 200 and a local top
            // of 50, FromTop adds 150 to y.
            switch (direction)
            {
                case Direction.FromTop:
                case Direction.ToBottom:
                    to.Y = to.Y + (animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top);
                    // Written with the invariant culture, so the decimal separator is always a
                    // period.
                    return new bwPositionSegment(from,
                        new bwVarPoint("RawXPos", eValueType.var, to.Y.ToString(CultureInfo.InvariantCulture)
                        , eValueType.str, "0", eValueType.str,
                            "0", eValueType.str, "1", eValueType.str, "1", eValueType.str), eSegmentType.line);

                case Direction.FromBottom:
                case Direction.ToTop:
                    to.Y = to.Y - (animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top);
                    return new bwPositionSegment(from,
                        new bwVarPoint("RawXPos", eValueType.var, to.Y.ToString(CultureInfo.InvariantCulture)
                        , eValueType.str, "0", eValueType.str,
                            "0", eValueType.str, "1", eValueType.str, "1", eValueType.str), eSegmentType.line);

                case Direction.FromLeft:
                    to.X = to.X - (animatable.StageGeometry.BoundingBox.Left - animatable.LocalGeometry.BoundingBox.Left);
                    return new bwPositionSegment(from,
                        new bwVarPoint(to.X.ToString(CultureInfo.InvariantCulture), eValueType.str, "RawYPos", eValueType.var
                        , "0", eValueType.str,
                            "0", eValueType.str, "1", eValueType.str, "1", eValueType.str), eSegmentType.line);

                case Direction.FromRight:
                    to.X = to.X + (animatable.StageGeometry.BoundingBox.Left - animatable.LocalGeometry.BoundingBox.Left);
                    return new bwPositionSegment(from,
                        new bwVarPoint(to.X.ToString(CultureInfo.InvariantCulture), eValueType.str, "RawYPos", eValueType.var
                        , "0", eValueType.str,
                            "0", eValueType.str, "1", eValueType.str, "1", eValueType.str), eSegmentType.line);

                // Diagonals get only the vertical correction and then leave the switch for an end
                // point with both coordinates fixed. Directions not listed, such as ToLeft,
                // ToRight and every Small direction, reach that end point with no correction.
                case Direction.FromTopLeft:
                case Direction.FromTopRight:
                case Direction.ToTopLeft:
                case Direction.ToTopRight:
                    to.Y = to.Y + (animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top);
                    break;

                case Direction.FromBottomRight:
                case Direction.FromBottomLeft:
                case Direction.ToBottomRight:
                case Direction.ToBottomLeft:
                    to.Y = to.Y - (animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top);
                    break;
            }

            return new bwPositionSegment(from, new bwVarPoint(to.X, to.Y), eSegmentType.line);
        }
        /// <summary>
        /// Runs from DirectionAnimator.GetEndPoint to the start point for the given direction. Only
        /// the eight non-Small From directions are corrected here, so To directions and Small
        /// directions keep the start point unchanged.
        /// </summary>
        private bwPositionSegment GetFlyOutPositionSegment(IAnimatable animatable, Direction direction)
        {
            var from = DirectionAnimator.GetEndPoint(animatable);
            var to = DirectionAnimator.GetStartPointF(animatable, direction, true, 5);

            switch (direction)
            {
                case Direction.FromTop:
                case Direction.FromTopLeft:
                case Direction.FromTopRight:
                    to.Y = to.Y + (animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top);
                    break;

                case Direction.FromBottom:
                case Direction.FromBottomRight:
                case Direction.FromBottomLeft:
                    to.Y = to.Y - (animatable.StageGeometry.BoundingBox.Top - animatable.LocalGeometry.BoundingBox.Top);
                    break;

                case Direction.FromLeft:
                    to.X = to.X - (animatable.StageGeometry.BoundingBox.Left - animatable.LocalGeometry.BoundingBox.Left);
                    break;

                case Direction.FromRight:
                    to.X = to.X + (animatable.StageGeometry.BoundingBox.Left - animatable.LocalGeometry.BoundingBox.Left);
                    break;
            }

            return new bwPositionSegment(from, new bwVarPoint(to.X, to.Y), eSegmentType.line);
        }
        /// <summary>
        /// Uses the same true and 5 arguments as the exit paths. The returned point holds its
        /// coordinates as strings, which GetFlyInPositionSegment parses.
        /// </summary>
        private bwVarPoint GetStartPoint(IAnimatable animatable) 
        {
            return DirectionAnimator.GetStartPoint(animatable, FlyAnimation.Direction, true, 5);
        }

        public FlyAnimator(IFlyAnimation animation) : base(animation) { }
    }
}
