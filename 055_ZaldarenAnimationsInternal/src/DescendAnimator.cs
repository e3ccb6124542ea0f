/*
 * Floats the shape by FloatPixels on Y using variable points anchored at RawXPos and RawYPos, so
 * the path is relative to wherever the shape sits. An exit moves from the resting offset 0 to
 * -FloatPixels. An entrance runs the same two points the other way, from -FloatPixels back to 0.
 * Both use exponential ease-in over the full duration.
 */
namespace Zaldaren.Animations.Internal;

using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Model.Animations;

internal sealed class DescendAnimator : BaseFloatAnimator
{
    internal DescendAnimator(IAnimation animation)
        : base(animation)
    {
    }

    protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
    {
        var tweenPosition = new bwTweenPosition(this.Duration, eEasingType.exponential, eEasingDirection.easein);

        if (this.Animation.Exit)
        {
            this.CreateDescendTween(tweenPosition, animatable);
        }
        else
        {
            this.CreateAscendTween(tweenPosition, animatable);
        }

        return tweenPosition;
    }

    private void CreateAscendTween(bwTweenPosition tweenPosition, IAnimatable animatable)
    {
        var start = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0", eValueType.str, "0", eValueType.str, "1", eValueType.str, "1", eValueType.str);
        // The offsets are passed as strings of value type str, and InvariantCulture keeps a '.'
        // decimal separator whatever the machine locale; if FloatPixels were 20, the Y offset
        // string would be "-20".
        var end = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0", eValueType.str, (-FloatPixels).ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str, "1", eValueType.str, "1", eValueType.str);

        // End and start are swapped here, so the entrance finishes at the resting point.
        tweenPosition.Segments.Add(new bwPositionSegment(end, start));
    }

    private void CreateDescendTween(bwTweenPosition tweenPosition, IAnimatable animatable)
    {
        var start = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0", eValueType.str, "0", eValueType.str, "1", eValueType.str, "1", eValueType.str);
        var end = new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var, "0", eValueType.str, (-FloatPixels).ToString(System.Globalization.CultureInfo.InvariantCulture), eValueType.str, "1", eValueType.str, "1", eValueType.str);
        // These are the same two points as in the entrance; only the order of the segment differs.
        tweenPosition.Segments.Add(new bwPositionSegment(start, end));
    }
}
