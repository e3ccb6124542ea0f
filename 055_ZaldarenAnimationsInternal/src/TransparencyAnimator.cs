/*
 * Holds an element at a fixed transparency. A single tween from time zero carries an instant alpha
 * segment to the configured percentage, plus the base color tweens and an extra text color tween.
 * When ShowUntilEnd is false, that tween is cut 1 ms short, and a final 1 ms tween sets the alpha
 * back to 100.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Model.Animations;
using System;
using System.Drawing;

namespace Zaldaren.Animations.Internal;

internal sealed class TransparencyAnimator(ITransparencyAnimation animation) : Animator(animation)
{
    public ITransparencyAnimation TransparencyAnimation => Animation as ITransparencyAnimation;

    protected override bwAnimation CreateAnimation(IAnimatable animatable)
    {
        var result = CreateBwAnimation(animatable);

        var duration = Duration;

        if (!Animation.ShowUntilEnd)
        {
            // This leaves the last millisecond for the restoring tween below. For example, 2000 ms
            // gives a main tween of 1999 ms and a restore tween from 1999 to 2000 ms.
            duration = Duration - TimeSpan.FromMilliseconds(1);
        }

        var bwAnimationTween = new bwAnimationTween(TimeSpan.Zero, duration)
        {
            TweenAlpha = CreateTweenAlpha(TransparencyAnimation.Percentage)
        };

        result.Tweens.Add(bwAnimationTween);

        var colorTweens = AddTweenColors();

        if (colorTweens != null)
        {
            foreach (var bwTweenColor in colorTweens)
            {
                bwAnimationTween.AddColorTween(bwTweenColor);
            }
        }

        if (!Animation.ShowUntilEnd)
        {
            var bwAnimationTweenB = new bwAnimationTween(duration, TimeSpan.FromMilliseconds(1))
            {
                TweenAlpha = CreateTweenAlpha(100)
            };

            result.Tweens.Add(bwAnimationTweenB);
        }

        return result;
    }

    private bwTweenAlpha CreateTweenAlpha(float alphaPercentage)
    {
        // Zero duration applies the alpha at once. The segment runs from 0 to the given
        // percentage.
        return new bwTweenAlpha(0, eEasingType.cubic, eEasingDirection.easeinout)
        {
            Segments = { new bwAlphaSegment(0, alphaPercentage, 0, 0) }
        };
    }

    protected override System.Collections.Generic.List<bwTweenColor> AddTweenColors()
    {
        // Falls back to an empty list when the base returns null, so the text color tween is
        // always added.
        var tweens = base.AddTweenColors() ?? new System.Collections.Generic.List<bwTweenColor>();

        tweens.Add(AddTweenColorText());

        return tweens;
    }

    private bwTweenColor AddTweenColorText()
    {
        // Zero duration, so this color tween takes effect immediately at the start of the tween it
        // is added to.
        return new bwTweenColor(0, eEasingType.cubic, eEasingDirection.easeinout, false, false, true)
        {
            Segments = { new bwColorSegment(Color.Empty, 0, 0, 10, 10, 0, 0) }
        };
    }
}
