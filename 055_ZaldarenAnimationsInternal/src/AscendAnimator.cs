/*
 * Moves an object a short straight distance on the Y value of a variable-based point, using the
 * shared FloatPixels distance of 60. Entrance slides from the offset back to zero, and exit slides
 * from zero out to the offset. Each is a single cubic segment with an exponential ease-in.
 */
using System.Globalization;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal
{
    internal sealed class AscendAnimator : BaseFloatAnimator
    {
        #region overrides

        protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
        {
            var tweenPosition = new bwTweenPosition(Duration, eEasingType.exponential, eEasingDirection.easein);

            if (Animation.Exit)
            {
                CreateDescendTween(tweenPosition, animatable);
            }
            else
            {
                CreateAscendTween(tweenPosition, animatable);
            }

            return tweenPosition;
        }

        #endregion
       
        #region private methods

        private void CreateAscendTween(bwTweenPosition tweenPosition, IAnimatable animatable)
        {
            // Both points read the live position through the RawXPos and RawYPos variables, so
            // only the literals differ: the start carries FloatPixels in the fourth value and the
            // end carries 0.
            var toPoint = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0",
                eValueType.str, "0", eValueType.str, "1", eValueType.str, "1",
                eValueType.str);
            // InvariantCulture keeps the number's text independent of the machine's culture
            // settings.
            var fromPoint = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0",
                eValueType.str, FloatPixels.ToString(CultureInfo.InvariantCulture), eValueType.str, "1",
                eValueType.str, "1", eValueType.str);

            tweenPosition.Segments.Add(new bwPositionSegment(fromPoint, toPoint, eSegmentType.cubic));
        }

        private void CreateDescendTween(bwTweenPosition tweenPosition, IAnimatable animatable)
        {
            // This mirrors CreateAscendTween: the zero point is now the start and the FloatPixels
            // point is the end.
            var fromPoint = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0",
                eValueType.str, "0", eValueType.str, "1", eValueType.str, "1",
                eValueType.str);
            var toPoint = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0",
                eValueType.str, FloatPixels.ToString(CultureInfo.InvariantCulture), eValueType.str, "1",
                eValueType.str, "1", eValueType.str);

            tweenPosition.Segments.Add(new bwPositionSegment(fromPoint, toPoint, eSegmentType.cubic));
        }

        #endregion

        #region ctor
        internal AscendAnimator(IAnimation animation) : base(animation)
        {
        }
        #endregion
    }
}
