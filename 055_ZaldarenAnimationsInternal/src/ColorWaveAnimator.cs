/*
 * Builds two colour tweens toward the emphasis Color. The first lasts only 1 ms and applies the
 * colour to border, fill and text as the animation's Change flags select, with Text off. The
 * second runs for the full duration, allows only the text flag, and has Text on.
 */
using System;
using System.Collections.Generic;
namespace Zaldaren.Animations.Internal;

using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;

internal sealed class ColorWaveAnimator : EmphasisAnimator
{
    public ColorWaveAnimator(IEmphasisAnimation animation)
        : base(animation)
    {
    }

    protected override List<bwTweenColor> AddTweenColors()
    {
        var list = new List<bwTweenColor>();

        var tween = new bwTweenColor(TimeSpan.FromMilliseconds(1), eEasingType.exponential, eEasingDirection.easeout, this.EmphasisAnimation.ChangeBorderColor, this.EmphasisAnimation.ChangeFillColor, this.EmphasisAnimation.ChangeTextColor)
        {
            Text = false,
        };

        tween.Segments.Add(new bwColorSegment(this.EmphasisAnimation.Color, 100, 100, 0, 0, 0, 0));
        list.Add(tween);

        // The border and fill flags are false here, so over the full duration only the text colour
        // can change.
        tween = new bwTweenColor(this.Duration, eEasingType.exponential, eEasingDirection.easeout, false, false, this.EmphasisAnimation.ChangeTextColor)
        {
            Text = true,
        };

        tween.Segments.Add(new bwColorSegment(this.EmphasisAnimation.Color, 100, 100, 0, 0, 0, 0));
        list.Add(tween);

        return list;
    }
}
