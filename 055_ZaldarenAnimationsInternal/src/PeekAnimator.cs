/*
 * Slides a shape along one straight line between its resting position and a far point, offset from
 * it by its bounding box plus Offset in the chosen direction. Entrances start at that point and
 * end at rest, and exits do the reverse, both with cubic ease-in over the whole Duration. When the
 * shape allows full mask use, a directional mask reveals it on entry or hides it on exit over the
 * same Duration; no alpha tween is supplied.
 */
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class PeekAnimator : DirectionAnimator
    {
        public PeekAnimator(IOffsetAnimation animation)
            : base(animation)
        {
        }

        private IOffsetAnimation PeekAnimation => Animation as IOffsetAnimation;
        /// <summary>
        /// Extra stage distance added beyond the bounding box size on each moved axis.
        /// </summary>
        private int Offset => PeekAnimation.Offset;

        /// <summary>
        /// Animation.Exit picks the direction of travel; both builders compute the same far point
        /// for a given direction.
        /// </summary>
        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            if (!Animation.Exit)
            {
                return CreateEntranceTweenPosition(animatable);
            }
            return CreateExitTweenPosition(animatable);
        }

        /// <summary>
        /// The exit starts at the end point and travels outward, sized by the stage bounding box.
        /// </summary>
        private bwTweenPosition CreateExitTweenPosition(IAnimatable animatable)
        {
            // If the direction matches none of the eight cases, anchorB keeps PointF.Empty, so the
            // segment ends at local (0, 0).
            PointF anchorB = PointF.Empty;
            PointF anchorA = GetEndPointF(animatable);
            float x = animatable.StageGeometry.RotatedOrigin.X;
            float y = animatable.StageGeometry.RotatedOrigin.Y;
            float width = animatable.StageGeometry.BoundingBox.Width;
            float height = animatable.StageGeometry.BoundingBox.Height;
            // The far point is the rotated origin shifted by one full box width or height plus
            // Offset on each moved axis; for example Up with origin (400, 300), box height 100 and
            // Offset 20 gives stage point (400, 180), which is then converted to local space.
            switch (DirectionAnimation.Direction)
            {
                case Direction.Up:
                    anchorB = animatable.TransformStagePointToLocalPoint(x, y - height - Offset);
                    break;
                case Direction.Down:
                    anchorB = animatable.TransformStagePointToLocalPoint(x, y + height + Offset);
                    break;
                case Direction.Left:
                    anchorB = animatable.TransformStagePointToLocalPoint(x - width - Offset, y);
                    break;
                case Direction.Right:
                    anchorB = animatable.TransformStagePointToLocalPoint(x + width + Offset, y);
                    break;
                case Direction.BottomRight:
                    anchorB = animatable.TransformStagePointToLocalPoint(x + width + Offset, y - height - Offset);
                    break;
                case Direction.TopRight:
                    anchorB = animatable.TransformStagePointToLocalPoint(x + width + Offset, y + height + Offset);
                    break;
                case Direction.TopLeft:
                    anchorB = animatable.TransformStagePointToLocalPoint(x - width - Offset, y - height - Offset);
                    break;
                case Direction.BottomLeft:
                    anchorB = animatable.TransformStagePointToLocalPoint(x - width - Offset, y + height + Offset);
                    break;
            }

            // One line segment from the resting end point out to the far point.
            return new bwTweenPosition(Duration, eEasingType.cubic, eEasingDirection.easein)
            {
                Segments =
                {
                    new bwPositionSegment(new bwVarPoint(anchorA.X, anchorA.Y), new bwVarPoint(anchorB.X, anchorB.Y), eSegmentType.line)
                }
            };
        }

        private bwTweenPosition CreateEntranceTweenPosition(IAnimatable animatable)
        {
            // Mirror of the exit case: the far point becomes the start, and the end point from the
            // base class, already a bwVarPoint, becomes the finish.
            bwVarPoint anchorB = GetEndPoint(animatable);
            // Also stays at local (0, 0) for a direction outside the eight cases.
            PointF anchorA = PointF.Empty;
            float x = animatable.StageGeometry.RotatedOrigin.X;
            float y = animatable.StageGeometry.RotatedOrigin.Y;
            float width = animatable.StageGeometry.BoundingBox.Width;
            float height = animatable.StageGeometry.BoundingBox.Height;
            switch (DirectionAnimation.Direction)
            {
                case Direction.Up:
                    anchorA = animatable.TransformStagePointToLocalPoint(x, y - height - Offset);
                    break;
                case Direction.Down:
                    anchorA = animatable.TransformStagePointToLocalPoint(x, y + height + Offset);
                    break;
                case Direction.Left:
                    anchorA = animatable.TransformStagePointToLocalPoint(x - width - Offset, y);
                    break;
                case Direction.Right:
                    anchorA = animatable.TransformStagePointToLocalPoint(x + width + Offset, y);
                    break;
                case Direction.BottomRight:
                    anchorA = animatable.TransformStagePointToLocalPoint(x + width + Offset, y - height - Offset);
                    break;
                case Direction.TopRight:
                    anchorA = animatable.TransformStagePointToLocalPoint(x + width + Offset, y + height + Offset);
                    break;
                case Direction.TopLeft:
                    anchorA = animatable.TransformStagePointToLocalPoint(x - width - Offset, y - height - Offset);
                    break;
                case Direction.BottomLeft:
                    anchorA = animatable.TransformStagePointToLocalPoint(x - width - Offset, y + height + Offset);
                    break;
            }

            return new bwTweenPosition(Duration, eEasingType.cubic, eEasingDirection.easein)
            {
                Segments =
                {
                    new bwPositionSegment(new bwVarPoint(anchorA.X, anchorA.Y), anchorB, eSegmentType.line)
                }
            };
        }

        /// <summary>
        /// Maps each direction to the mask direction of the same name, falling back to ToRight for
        /// anything else; AddTweenMask uses it as its only mask setting.
        /// </summary>
        public eMaskSettingValue EMaskSettingValue
        {
            get
            {
                switch (DirectionAnimation.Direction)
                {
                    case Direction.Up:
                        return eMaskSettingValue.ToTop;
                    case Direction.Down:
                        return eMaskSettingValue.ToBottom;
                    case Direction.Left:
                        return eMaskSettingValue.ToLeft;
                    case Direction.Right:
                        return eMaskSettingValue.ToRight;
                    case Direction.BottomLeft:
                        return eMaskSettingValue.ToBottomLeft;
                    case Direction.BottomRight:
                        return eMaskSettingValue.ToBottomRight;
                    case Direction.TopLeft:
                        return eMaskSettingValue.ToTopLeft;
                    case Direction.TopRight:
                        return eMaskSettingValue.ToTopRight;
                    default:
                        return eMaskSettingValue.ToRight;
                }
            }
        }

        /// <summary>
        /// The mask runs over the same Duration as the movement but with quintic ease-in-out rather
        /// than the cubic ease-in of the position tween; without full mask usage this returns null.
        /// </summary>
        protected override bwTweenMask AddTweenMask(IAnimatable animatable)
        {
            if (animatable.AllowFullMaskUsage)
            {
                return new bwTweenMask(Duration, eEasingType.quintic, eEasingDirection.easeinout, eMaskType.Directional, Animation.Exit ? eMaskEffectType.Hide : eMaskEffectType.Reveal)
                {
                    Settings =
                    {
                        new bwMaskSetting(eMaskSettingName.direction, EMaskSettingValue)
                    }
                };
            }

            return null;
        }

        /// <summary>
        /// Returning null means this animator contributes no fade of its own.
        /// </summary>
        protected override bwTweenAlpha AddTweenAlpha()
        {
            return null;
        }
    }
}
