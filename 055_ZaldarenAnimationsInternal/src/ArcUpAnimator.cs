/*
 * Builds an arcing move and a matching scale change for an animated object. AddTweenPosition takes
 * three local points (the object's rotated origin, that origin offset by (500, 250) in stage
 * coordinates, and an upward start point lined up with the origin's X) and samples a quadratic
 * Bezier curve through them into 20 points. It then chains those points into 19 cubic segments.
 * Exit runs the chain from the origin outward, and entrance runs the same chain backwards, so the
 * object finishes on its origin.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class ArcUpAnimator : Animator
    {
        #region private methods

        protected override bwTweenScale AddTweenScale(IAnimatable animatable)
        {
            // Entrance passes the exit's scale values in reverse order (250, 250 then 100, 100),
            // so each direction undoes the other.
            return Animation.Exit
                ? CreateTweenScale(Duration,
                    100, 100, 250, 250, eEasingType.exponential, eEasingDirection.easeinout, 0)
                : CreateTweenScale(Duration,
                    250, 250, 100, 100, eEasingType.exponential, eEasingDirection.easeinout, 0);
        }
        
        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            var tween = new bwTweenPosition(Duration, eEasingType.exponential, eEasingDirection.easeinout);
            var stagePointF = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X,
                animatable.StageGeometry.RotatedOrigin.Y);

            var offsetPoint = animatable.TransformStagePointToLocalPoint(animatable.StageGeometry.RotatedOrigin.X + 500,
                animatable.StageGeometry.RotatedOrigin.Y + 250);
            
            var startPointF = DirectionAnimator.GetStartPointF(animatable, Direction.Up, true,5);
            // Only the Y of the direction start point is kept; its X is replaced with the origin's
            // X, so the arc's far end lies straight along Y from the origin.
            startPointF.X = stagePointF.X;
            
            List<PointF> refPoints = new List<PointF>();
            refPoints.Add(stagePointF);
            refPoints.Add(offsetPoint);
            refPoints.Add(startPointF);

            var returnPoints = new List<bwVarPoint>(20);

            CalculateBezierPoints(refPoints, 20, returnPoints);

            if (Animation.Exit)
            {
                // Exit walks forward: segment k joins point k to point k+1, giving 19 segments for
                // 20 points; an empty list adds none.
                for (int i = 0; i <= returnPoints.Count - 2; i++)
                {
                    tween.Segments.Add(new bwPositionSegment(returnPoints[i], returnPoints[i + 1], eSegmentType.cubic));
                }
            }
            else
            {
                // Entrance walks the same points from the last back to the first, so the path ends
                // at point 0, the origin.
                for (int i = returnPoints.Count - 1; i >= 1; i--)
                {
                    tween.Segments.Add(new bwPositionSegment(returnPoints[i], returnPoints[i - 1], eSegmentType.cubic));
                }
            }

            return tween;
        }

        /// <summary>
        /// Samples pointsToGet evenly spaced t values from 0 to 1 (a step of 1/19 for 20 points)
        /// and adds one point per value; a count of 0 adds nothing.
        /// </summary>
        private static void CalculateBezierPoints(IList<PointF> refPoints, int pointsToGet,
            ICollection<bwVarPoint> points)
        {
            // starting point 
            double t = 0.0;

            // step length 
            double stepLength = 1.0 / (pointsToGet - 1);

            for (int counter = 0; counter != pointsToGet; counter++)
            {

                /* 
                ensure that t value is 1, even if cumulative error has been 
                produced when adding step length at successive steps 
                */
                if ((1.0 - t) < 5E-6)
                    t = 1.0;

                int tmpX = 0;
                int tmpY = 0;

                for (int i = 0; i != refPoints.Count; i++)
                {
                    var bezierBasis = BezeirAnimationHelper.BezeirBasis(2, i, t);

                    // Each weighted term is truncated to int before summing, so a point can sit up
                    // to one unit per term off the exact curve; at t = 0 and t = 1 the weights are
                    // 1 and 0, so the first and last points are the first and last reference
                    // points truncated.
                    tmpX += (int)(bezierBasis * refPoints[i].X);
                    tmpY += (int)(bezierBasis * refPoints[i].Y);

                }

                points.Add(new bwVarPoint(tmpX, tmpY, 0f, 0f, 1f, 1f));

                t += stepLength;
            }
        }

        #endregion

        #region ctor
        public ArcUpAnimator(IAnimation animation) : base(animation)
        {

        }

        #endregion
    }
}
