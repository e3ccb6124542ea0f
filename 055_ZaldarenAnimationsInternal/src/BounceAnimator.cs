/*
 * Moves an object through a series of shrinking bounces built from chained quadratic Bezier arcs,
 * written as offsets on the object's RawXPos and RawYPos variables. GetPoints builds eight arcs of
 * 20 samples each, AddPoints negates and optionally shifts them, and AddPointsToTween links every
 * neighbouring pair into a cubic segment. On exit the bounce takes all but the last 100 ms; in
 * that final 100 ms a second move and an alpha fade run together. The lastPoint field carries the
 * end of the bounce path into that second move, so the bounce tween must be built first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class BounceAnimator : Animator
    {
        #region private

        /// <summary>
        /// Every CalculateBezierPoints call sets this to its final sample, so after GetPoints it
        /// holds the end of the last arc, which GetTweenPositionB reads as its start.
        /// </summary>
        private PointF lastPoint;
        private const int StartXoffset = 155;
        private const int StartYoffset = 180;
        private const int BounceCount = 4;

        /// <summary>
        /// On exit the first tween ends 100 ms early to leave room for DurationB; on entrance it
        /// spans the whole duration.
        /// </summary>
        private TimeSpan DurationA => Animation.Exit ? Duration - DurationB : Duration;
        private TimeSpan DurationB => TimeSpan.FromMilliseconds(100);

        #endregion

        #region protected methods

        protected override bwAnimation CreateAnimation(IAnimatable animatable)
        {
            var bwAnimation = CreateBwAnimation(animatable);
            // Must precede CreateAnimationTweenB, which relies on lastPoint having been set while
            // this tween's points were computed.
            bwAnimation.Tweens.Add(CreateAnimationTweenA(animatable, DurationA));

            if (Animation.Exit)
            {
                bwAnimation.Tweens.Add(CreateAnimationTweenB(animatable, DurationB));
                bwAnimation.Tweens.Add(CreateAnimationTweenC());
            }

            return bwAnimation;
        }

        private bwAnimationTween CreateAnimationTweenC()
        {
            return new bwAnimationTween(DurationA, DurationB)
            {
                TweenAlpha = CreateTweenAlpha(DurationB, 100, 0, eEasingType.exponential, eEasingDirection.easeinout)

            };
        }

        private bwAnimationTween CreateAnimationTweenA(IAnimatable animatable, TimeSpan timespan)
        {
            return new bwAnimationTween(TimeSpan.Zero, timespan)
            {
                TweenPosition = GetTweenPosition(animatable, timespan)
            };
        }

        private bwAnimationTween CreateAnimationTweenB(IAnimatable animatable, TimeSpan timespan)
        {
            return new bwAnimationTween(DurationA, timespan)
            {
                TweenPosition = GetTweenPositionB(animatable, timespan)
            };
        }

        /// <summary>
        /// Relative move from the end of the bounce path to (155, 200), run only on exit.
        /// </summary>
        private bwTweenPosition GetTweenPositionB(IAnimatable animatable, TimeSpan timespan)
        {
            var fromPoint = lastPoint;
            var toPoint = new PointF(155, 200);
            return CreateRelativeTweenPosition(timespan, fromPoint.X, fromPoint.Y, toPoint.X, toPoint.Y,eEasingType.exponential, eEasingDirection.easeinout);
        }

        private bwTweenPosition GetTweenPosition(IAnimatable animatable, TimeSpan timespan)
        {
            var tween = new bwTweenPosition(timespan, eEasingType.exponential, eEasingDirection.easein);
            AddPointsToTween(GetPoints(animatable,155f, 180, 4), tween);
            return tween;
        }

        private IList<bwVarPoint> GetPoints(IAnimatable animatable, float initialX, float initialY, int bounceCount)
        {
            var points = new List<bwVarPoint>();
            // Each arc starts where the previous one ended, because newX carries the previous
            // arc's end X forward.
            var newX = (float)(initialX * 0.42);

            float newYEvenNumber = 0, newYOddNumber = 0;

            // First arc: from (initialX, initialY) through (0.6·initialX, initialY) down to
            // (0.42·initialX, 0); with 155 and 180 that is (155, 180), (93, 180), (65.1, 0).
            AddPoints(points, animatable, initialX, initialY,
                (float)(initialX * 0.6), initialY,
                (float)(initialX * 0.42), 0);

            // Runs bounceCount*2 - 1 times (7 for a count of 4). Even passes rise from Y 0 to
            // newYOddNumber and odd passes fall back to 0, with each odd pass reusing the Y values
            // computed on the even pass before it.
            for (int i = 0; i < bounceCount * 2 - 1; i++)
            {
                // X shrinks geometrically: for initialX 155 and i = 0, newXHalf = 155·0.45² ≈
                // 31.39 and newX2 = 155·0.38² ≈ 22.38; at i = 1 they are about 14.12 and 8.51.
                float newXHalf = (float)(initialX * Math.Pow(0.45, i + 2)), newX2 = (float)(initialX * Math.Pow(0.38, i + 2));
                if (i % 2 == 0)
                {
                    // For initialY 180 and i = 0 the heights are 90 and 99; at i = 2 they drop to
                    // 180·0.5³ = 22.5 and 180·0.55³ ≈ 29.95.
                    newYEvenNumber = (float)(initialY * Math.Pow(0.5, i + 1));
                    newYOddNumber = (float)(initialY * Math.Pow(0.55, i + 1));

                    AddPoints(points, animatable, newX, 0, newXHalf, newYEvenNumber, newX2, newYOddNumber);
                }
                else
                    AddPoints(points, animatable, newX, newYOddNumber, newXHalf, newYEvenNumber, newX2, 0);
                newX = newX2;
            }
            return points;
        }

        private void AddPoints(ICollection<bwVarPoint> points, IAnimatable animatable, float startX, float startY, float middleX, float middleY, float endX, float endY)
        {
            var stagePoint = PointF.Empty;
            if (Animation.Exit)
                stagePoint = new PointF(155, 180);

            // Coordinates are negated, and on exit shifted by (155, 180), so the exit's first arc
            // starts at (-155+155, -180+180) = (0, 0). The point named toPoint is the arc's start
            // and fromPoint is its end.
            var toPoint = new PointF(-startX + stagePoint.X, -startY + stagePoint.Y);
            var middlePoint = new PointF(-middleX + stagePoint.X, -middleY + stagePoint.Y);
            var fromPoint = new PointF(-endX + stagePoint.X, -endY + stagePoint.Y);

            var refPoints = new List<PointF> { toPoint, middlePoint, fromPoint };

            var beizerPoints = CalculateBezierPoints(refPoints);

            foreach (var beizerPoint in beizerPoints)
            {
                // Each sample becomes a point on the RawXPos and RawYPos variables, with the
                // sample's X and Y written as invariant-culture strings.
                points.Add(new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, beizerPoint.X.ToString(CultureInfo.InvariantCulture),
                         eValueType.str, beizerPoint.Y.ToString(CultureInfo.InvariantCulture), eValueType.str, "1", eValueType.str, "1", eValueType.str));
            }
        }

        private void AddPointsToTween(IList<bwVarPoint> points, bwTweenPosition positionTween)
        {
            // Joins points i and i+1. Neighbouring arcs share an exact joint sample, so each joint
            // yields one zero-length segment; 160 points give 159 segments.
            for (int i = 0; i < points.Count - 1; i++)
            {
                positionTween.Segments.Add(new bwPositionSegment(points[i], points[i + 1], eSegmentType.cubic));
            }
        }

        private IEnumerable<PointF> CalculateBezierPoints(IList<PointF> refPoints, int pointsToGet = 20)
        {
            var returnPoints = new List<PointF>(pointsToGet);

            // starting point 
            double t = 0.0;

            // step length 
            double stepLength = 1.0 / (pointsToGet - 1);

            // Uses the same sampling as ArcUpAnimator (20 samples at a t step of 1/19 per arc),
            // but sums in float without truncating.
            for (int counter = 0; counter != pointsToGet; counter++)
            {

                /* 
                ensure that t value is 1, even if cumulative error has been 
                produced when adding step length at successive steps 
                */
                if ((1.0 - t) < 5E-6)
                    t = 1.0;

                float tmpX = 0;
                float tmpY = 0;

                for (int i = 0; i != refPoints.Count; i++)
                {
                    var bezierBasis = BezeirAnimationHelper.BezeirBasis(2, i, t);
                    tmpX += (float)(bezierBasis * refPoints[i].X);
                    tmpY += (float)(bezierBasis * refPoints[i].Y);
                }

                returnPoints.Add(new PointF(tmpX, tmpY));

                t += stepLength;
            }

            lastPoint = returnPoints[returnPoints.Count - 1];

            return returnPoints;
        }
        
        /// <summary>
        /// Opts out of the base fade; exit fades through its own alpha tween instead.
        /// </summary>
        protected override bool ShouldFade
        {
            get { return false; }
        }

        #endregion

        #region ctor

        public BounceAnimator(IAnimation animation)
            : base(animation)
        {
        }
        #endregion
    }
}
