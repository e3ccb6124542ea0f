/*
 * Computes positions for animations that slide an element in from, or out to, a side or corner of
 * the stage. GetTweenPosition builds a single-line position tween, using CreateEntranceTween to
 * run from an off-stage start point to the element's resting point, or CreateExitTween to run that
 * path backwards, depending on Animation.Exit. The static point helpers are also called by
 * DropAnimator, so changes to their geometry affect that animation too.
 */
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal class DirectionAnimator : Animator
    {
        protected virtual bwTweenPosition GetTweenPosition(IAnimatable animatable, TimeSpan timeSpan, eEasingType easingType, eEasingDirection easingDirection)
        {
            // The tween always uses Duration with circular ease-out; the segment added next
            // decides which way it runs.
            var tweenPosition = new bwTweenPosition(Duration, eEasingType.circular, eEasingDirection.easeout);
            if (Animation.Exit)
            {
                CreateExitTween(tweenPosition, animatable);
            }
            else
            {
                CreateEntranceTween(tweenPosition, animatable);
            }

            return tweenPosition;
        }

        protected virtual void CreateEntranceTween(bwTweenPosition tweenPosition, IAnimatable animatable)
        {
            // Entrance path runs from the start point computed with exit false (half-size
            // overshoot, no offset) to the top-left of the local bounds.
            tweenPosition.Segments.Add(new bwPositionSegment(
                GetStartPoint(animatable, DirectionAnimation.Direction, false), 
                GetEndPoint(animatable), eSegmentType.line));

        }

        protected virtual void CreateExitTween(bwTweenPosition tweenPosition, IAnimatable animatable)
        {
            // Exit path reverses the entrance: from the resting top-left to a start point computed
            // with exit true, which lies a full size plus the offset beyond the edge.
            tweenPosition.Segments.Add(new bwPositionSegment(
                GetEndPoint(animatable), 
                GetStartPoint(animatable, DirectionAnimation.Direction, true), eSegmentType.line));
        }

        /// <summary>
        /// Uses an as-cast, so this is null if Animation does not implement IDirectionAnimation;
        /// the constructor only accepts that interface.
        /// </summary>
        public IDirectionAnimation DirectionAnimation => Animation as IDirectionAnimation;

        public static bwVarPoint GetStartPoint(IAnimatable animatable, Direction direction, bool exit, int offsetValue = 5)
        {
            PointF pointF = GetStartPointF(animatable, direction, exit, offsetValue);
            return new bwVarPoint(pointF.X, pointF.Y, 0.0f, 0.0f, 1f, 1f);
        }

        public static bwVarPoint GetEndPoint(IAnimatable animatable)
        {
            // The resting point is the top-left of the local bounds, built with the same trailing
            // values as GetStartPoint so both ends of a segment match.
            return new bwVarPoint(animatable.LocalGeometry.Bounds.Left, animatable.LocalGeometry.Bounds.Top, 0.0f, 0.0f, 1f, 1f);
        }

        public static PointF GetEndPointF(IAnimatable animatable)
        {
            return new PointF(animatable.LocalGeometry.Bounds.Left, animatable.LocalGeometry.Bounds.Top);
        }

        public static PointF GetStartPointF(IAnimatable animatable, Direction direction, bool exit,
            int offsetValue = 5)
        {
            PointF pt;
            // On exit the full width or height is subtracted, so the element clears the left or
            // top edge entirely, plus offsetValue; on entrance only half is subtracted and no
            // offset is added. Example: bounding width 200 and offsetValue 5 give a left edge of
            // -205 on exit and -100 on entrance.
            var half = exit ? 1f : 2f;
            var offset = exit ? offsetValue : 0;
            var stageLeftEdge = 0 - animatable.StageGeometry.BoundingBox.Width / half - offset;
            var stageTopEdge = 0 - animatable.StageGeometry.BoundingBox.Height  / half - offset;
            // Right and bottom edges add only the offset, because an element whose top-left sits
            // at the stage size already extends beyond that edge.
            var stageRightEdge = animatable.StageSize.Width + offset;
            var stageBottomEdge = animatable.StageSize.Height + offset;
            // Horizontal position that centres the bounding box across the stage width, including
            // the offset; only Right270 uses it.
            var pictureMiddleHorizontal = (stageRightEdge - animatable.StageGeometry.BoundingBox.Width) / 2;
            PointF pointMiddle = new PointF(((float)(stageRightEdge / 2)), (float)(stageBottomEdge / 2));
            // Each case picks a stage-space point and converts it with
            // TransformStagePointToLocalPoint; cases that name a single edge keep the other
            // coordinate at the rotated origin, so the element moves along one axis.
            switch (direction)
            {
                case Direction.Top:
                case Direction.Right30:
                    pt = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, stageTopEdge);
                    break;

                case Direction.Right:
                    pt = animatable.TransformStagePointToLocalPoint(stageRightEdge, animatable.StageGeometry.RotatedOrigin.Y);
                    break;
                case Direction.Bottom:
                case Direction.Right120:
                    {
                        // On exit the bounding height is added, so the point lies a further
                        // element height below the bottom edge.
                        float bottomOfPicture = stageBottomEdge + (exit ? animatable.StageGeometry.BoundingBox.Height : 0);
                        pt = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, bottomOfPicture);
                    }
                    break;
                case Direction.Bottom30:
                    pt = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, stageBottomEdge);
                    break;
                case Direction.Left:
                    pt = animatable.TransformStagePointToLocalPoint(stageLeftEdge, animatable.StageGeometry.RotatedOrigin.Y);
                    break;
                case Direction.TopLeft:
                case Direction.Right315:
                    pt = animatable.TransformStagePointToLocalPoint(stageLeftEdge, stageTopEdge);
                    break;
                case Direction.TopRight:
                case Direction.Right225:
                    pt = animatable.TransformStagePointToLocalPoint(stageRightEdge, stageTopEdge);
                    break;
                case Direction.BottomRight:
                case Direction.Right135:
                    pt = animatable.TransformStagePointToLocalPoint(stageRightEdge, stageBottomEdge);
                    break;
                case Direction.BottomLeft:
                case Direction.Right45:
                    pt = animatable.TransformStagePointToLocalPoint(stageLeftEdge, stageBottomEdge);
                    break;
                case Direction.FromCenter:
                case Direction.FromCenterHorizontal:
                case Direction.FromCenterVertical:
                    PointF pfCenterMiddle = animatable.TransformStagePointToLocalPoint(pointMiddle.X, pointMiddle.Y);
                    // On entrance half is 2, so subtracting half the local size centres the
                    // element on the stage centre; on exit half is 1, so the full size is
                    // subtracted.
                    pt = new PointF(pfCenterMiddle.X - (animatable.LocalGeometry.Bounds.Width / half),
                         pfCenterMiddle.Y - (animatable.LocalGeometry.Bounds.Height / half));
                    break;

                case Direction.HorizontalIn:
                case Direction.VerticalIn:
                    // Computes a centring position, then subtracts the rotated origin before
                    // converting it.
                    float start = ((stageRightEdge - animatable.StageGeometry.BoundingBox.Width) / 2f) - animatable.StageGeometry.RotatedOrigin.X;
                    float top = ((stageBottomEdge - animatable.StageGeometry.BoundingBox.Height) / 2f) - animatable.StageGeometry.RotatedOrigin.Y;
                    pt = animatable.TransformStagePointToLocalPoint(start, top);
                    break;

                case Direction.FromCurrent:
                case Direction.Right180:
                    pt = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
                    break;
                case Direction.Right270:
                    pt = animatable.TransformStagePointToLocalPoint(pictureMiddleHorizontal, stageBottomEdge);
                    break;
                // Unlisted directions fall back to the bottom edge at the current horizontal
                // position, the same point as Bottom30.
                default:
                    pt = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X, stageBottomEdge);
                    break;
            }

            return pt;
        }

        public DirectionAnimator(IDirectionAnimation animation) : base(animation)
        {
        }
    }
}
