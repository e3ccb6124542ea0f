/*
 * Turns a motion path's space-separated path string into position tween segments for the player.
 * GetPointsFromVmlPath reduces the path to number and command tokens. GetCoordinateSets walks
 * those tokens and turns each line or curve command into stage points converted to the shape's
 * local space. GetTweenPosition adds those points as line or cubic segments and appends a closing
 * line when the path ends in z or Z. With AutoReverse set, each leg takes half of Duration and
 * CreateAnimationTweens appends a second tween that runs the path backwards; fading is switched
 * off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal class MotionPathAnimator : Animator
    {
        public MotionPathAnimator(IMotionPathAnimation animation)
            : base(animation)
        {
        }

        private IMotionPathAnimation MotionPathAnimation => Animation as IMotionPathAnimation;
        /// <summary>
        /// Computed again on every read: after collapsing double spaces and trimming, the path
        /// counts as closed when its last character is z or Z, which makes GetTweenPosition add a
        /// straight segment back to the first anchor.
        /// </summary>
        private bool ClosePath
        {
            get
            {
                string vmlPath = MotionPathAnimation.VmlPath.Replace("  ", " ", StringComparison.Ordinal).Trim();
                return vmlPath.EndsWith("z", StringComparison.Ordinal) ||
                       vmlPath.EndsWith("Z", StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// The whole Duration normally, or half of it with AutoReverse so that the forward leg and
        /// the reversed leg from CreateExtraTween together fill Duration; for example 2 s gives two
        /// 1 s legs.
        /// </summary>
        protected TimeSpan AdjustedDurationMilliseconds
        {
            get
            {
                return !MotionPathAnimation.AutoReverse ? Duration : PercentageOfDuration(50);
            }
        }

        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            return GetTweenPosition(animatable, false);
        }

        /// <summary>
        /// Builds one position tween from the parsed coordinate sets, with reverse false for the
        /// base tween and true for the AutoReverse tween; easing comes from the animation, and
        /// OrientShapeToPath and RelativeStartPoint are copied onto the tween.
        /// </summary>
        private bwTweenPosition GetTweenPosition(IAnimatable animatable, bool reverse)
        {
            IList<ICoordinates> coordinateSets = GetCoordinateSets(animatable);
            var bwTweenPosition = new bwTweenPosition(AdjustedDurationMilliseconds, GetEasingType(Animation.EasingType), GetEasingDirection(Animation.EasingDirection))
            {
                RelativeRotation = MotionPathAnimation.OrientShapeToPath,
                RelativeStartPoint = Animation.RelativeStartPoint
            };

            if (reverse)
            {
                // Walking the sets from last to first and swapping each set's anchors, and for
                // curves its control points, makes every segment run from AnchorB to AnchorA along
                // the same shape, so consecutive segments stay joined.
                for (int index = coordinateSets.Count - 1; index >= 0; index--)
                {
                    ICoordinates coordinates = coordinateSets[index];
                    switch (coordinates.CoordinatesType)
                    {
                        case PointSetType.Line:
                            bwTweenPosition.Segments.Add(new bwPositionSegment(coordinates.AnchorB, coordinates.AnchorA, eSegmentType.line));
                            break;
                        case PointSetType.Curve:
                            bwTweenPosition.Segments.Add(new bwPositionSegment(coordinates.AnchorB, coordinates.ControlB, coordinates.ControlA, coordinates.AnchorA, eSegmentType.cubic));
                            break;
                    }
                }

                if (ClosePath)
                {
                    // The reversed path ends at the first set's AnchorA, so the closing line runs
                    // from there to the last set's AnchorB, mirroring the forward closing line;
                    // both index the first and last sets, so they rely on at least one parsed
                    // command.
                    bwTweenPosition.Segments.Add(new bwPositionSegment(coordinateSets[0].AnchorA, coordinateSets[coordinateSets.Count - 1].AnchorB, eSegmentType.line));
                }
            }
            else
            {
                foreach (ICoordinates coordinates in coordinateSets)
                {
                    switch (coordinates.CoordinatesType)
                    {
                        case PointSetType.Line:
                            bwTweenPosition.Segments.Add(new bwPositionSegment(coordinates.AnchorA, coordinates.AnchorB, eSegmentType.line));
                            break;
                        case PointSetType.Curve:
                            bwTweenPosition.Segments.Add(new bwPositionSegment(coordinates.AnchorA, coordinates.ControlA, coordinates.ControlB, coordinates.AnchorB, eSegmentType.cubic));
                            break;
                    }
                }

                if (ClosePath)
                {
                    bwTweenPosition.Segments.Add(new bwPositionSegment(coordinateSets[coordinateSets.Count - 1].AnchorB, coordinateSets[0].AnchorA, eSegmentType.line));
                }
            }

            return bwTweenPosition;
        }

        protected override IList<bwAnimationTween> CreateAnimationTweens(IAnimatable animatable)
        {
            IList<bwAnimationTween> tweens = base.CreateAnimationTweens(animatable);
            bwAnimationTween tween = CreateExtraTween(animatable);
            if (tween != null)
            {
                tweens.Add(tween);
            }

            return tweens;
        }

        private bwAnimationTween CreateExtraTween(IAnimatable animatable)
        {
            if (!MotionPathAnimation.AutoReverse)
            {
                return null;
            }
            TimeSpan adjustedDuration = AdjustedDurationMilliseconds;
            // The first argument places the tween's start and the second its length, both set to
            // the half duration, so with Duration 2 s the backward leg starts at 1 s and lasts 1
            // s, right after the forward leg ends.
            var bwAnimationTween = new bwAnimationTween(adjustedDuration, adjustedDuration)
            {
                TweenPosition = GetTweenPosition(animatable, true)
            };

            return bwAnimationTween;
        }

        private IList<ICoordinates> GetCoordinateSets(IAnimatable animatable)
        {
            IList<ICoordinates> coordinateSets = new List<ICoordinates>();
            // Upper-case commands offset their points from here: the stage position of the shape's
            // local origin when the start point is relative, otherwise the rotated origin of its
            // stage geometry.
            PointF referencePoint = Animation.RelativeStartPoint ? animatable.TransformLocalPointToStagePoint(new PointF(0, 0)) : new PointF(animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y);
            string[] points = GetPointsFromVmlPath();
            int index = 2;
            int indexIncrement = 0;
            PointF anchorA = CalculatePoint(animatable, points, 0, 0, 1, referencePoint);

            // Tokens 0 and 1 hold the first point, so parsing starts at index 2. Example: "M 0 0 L
            // 0.5 0 E" gives tokens 0, 0, L, 0.5, 0 with upper bound 4; index 2 reads a line from
            // tokens 0–1 to tokens 3–4, then moves to 5 and the loop ends.
            while (index < points.GetUpperBound(0))
            {
                switch (points[index]) // type
                {
                    // Relative points are offset from anchorA, the end of the previous command,
                    // and anchorA then moves to this curve's end; the letter plus its six numbers
                    // take seven tokens.
                    case "c": // curve, lower case means the coordinates are relative
                        coordinateSets.Add(Coordinates.Curve(
                            anchorA,
                            CalculatePoint(animatable, points, index, 1, 2, anchorA),
                            CalculatePoint(animatable, points, index, 3, 4, anchorA),
                            CalculatePoint(animatable, points, index, 5, 6, anchorA), Animation.RelativeStartPoint));
                        anchorA = CalculatePoint(animatable, points, index, 5, 6, anchorA);
                        indexIncrement = 7;
                        break;
                    // Absolute commands take their start from the two tokens just before the
                    // letter and leave anchorA unchanged.
                    case "C": // curve, upper case means the coordinates are absolute
                        coordinateSets.Add(Coordinates.Curve(
                            CalculatePoint(animatable, points, index, -2, -1, referencePoint),
                            CalculatePoint(animatable, points, index, 1, 2, referencePoint),
                            CalculatePoint(animatable, points, index, 3, 4, referencePoint),
                            CalculatePoint(animatable, points, index, 5, 6, referencePoint), Animation.RelativeStartPoint));
                        indexIncrement = 7;
                        break;
                    case "l": // line, lower case means the coordinates are relative
                        coordinateSets.Add(Coordinates.Line(anchorA, CalculatePoint(animatable, points, index, 1, 2, anchorA), Animation.RelativeStartPoint));
                        anchorA = CalculatePoint(animatable, points, index, 1, 2, anchorA);
                        indexIncrement = 3;
                        break;
                    case "L": // line, upper case means the coordinates are absolute
                        coordinateSets.Add(Coordinates.Line(CalculatePoint(animatable, points, index, -2, -1, referencePoint),
                            CalculatePoint(animatable, points, index, 1, 2, referencePoint), Animation.RelativeStartPoint));
                        indexIncrement = 3;
                        break;
                    default:
                        break;
                }

                index += indexIncrement;
            }


            return coordinateSets;
        }

        private PointF CalculatePoint(IAnimatable animatable, string[] points, int index, int indexX, int indexY, PointF referencePoint)
        {
            // Each token is a fraction of the stage: x is multiplied by the stage width and y by
            // the height, the reference point is added, and the result is converted to local
            // space; e.g. 0.5 on an 800-wide stage with reference X 100 gives stage X 500.
            return animatable.TransformStagePointToLocalPoint(GetPoint(points, index, indexX, animatable.StageSize.Width, referencePoint.X), GetPoint(points, index, indexY, animatable.StageSize.Height, referencePoint.Y));
        }

        private float GetPoint(string[] points, int index, int indexOffset, int multiplier, float offsetBy)
        {
            return float.Parse(points[index + indexOffset], CultureInfo.InvariantCulture) * multiplier + offsetBy;
        }

        private string[] GetPointsFromVmlPath()
        {
            string vmlPath = MotionPathAnimation.VmlPath.Replace("  ", " ", StringComparison.Ordinal).Trim();
            // The test is whether the last character is a digit: if so, only the first character
            // is dropped; otherwise the first and last are. The remainder is then split on single
            // spaces.
            bool isRelative = Regex.IsMatch(vmlPath.Substring(vmlPath.Length - 1), @"^\d+$");
            string pathCoordinates = isRelative ? vmlPath.Substring(1, vmlPath.Length - 1).Trim() : vmlPath.Substring(1, vmlPath.Length - 2).Trim();
            return Regex.Split(pathCoordinates, " ", RegexOptions.IgnoreCase);
        }

        protected override bool ShouldFade => false;
    }
}
