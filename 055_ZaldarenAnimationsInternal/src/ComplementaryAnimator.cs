/*
 * Tints the fill, border and text toward fixed complementary colours, using one exponential
 * ease-out colour tween for each. Fill and border keep the saturation and luminosity of the
 * animation's own colours but take a fixed hue. Text always goes to one fixed RGB colour.
 */
using System;
using System.Collections.Generic;
namespace Zaldaren.Animations.Internal;

using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Drawing;
using Zaldaren.Model.Animations;
using ColorConverter = Zaldaren.Drawing.ColorConverter;

internal sealed class ComplementaryAnimator : Animator
{
    public ComplementaryAnimator(IFillColorAnimation animation)
        : base(animation)
    {
    }

    private IFillColorAnimation FillColorAnimation => (IFillColorAnimation)this.Animation;

    /// <summary>
    /// This property shadows the type name inside the class; the fill and border tweens take their
    /// length from Animation.Duration through it, while the text tween uses Duration.
    /// </summary>
    private TimeSpan TimeSpan => this.Animation.Duration;

    private Color GetComplementaryColor(Color baseColor, float hue)
    {
        // The result takes its saturation and luminosity from the base colour and its hue from the
        // argument; for example, any fill colour ends at hue 0.075 with its own saturation and
        // luminosity.
        ColorConverter.RGB2HSL(baseColor, out var baseHue, out var baseSaturation, out var baseLuminosity);

        return ColorConverter.HSL2RGB(hue, baseSaturation, baseLuminosity);
    }

    private Color ComplementaryFillColor => this.GetComplementaryColor(this.FillColorAnimation.FillColor, 0.075f);

    private Color ComplementaryBorderColor => this.GetComplementaryColor(this.FillColorAnimation.BorderColor, 0.55f);

    /// <summary>
    /// The text colour is fixed at R 165, G 112, B 241, whatever colours the animation has.
    /// </summary>
    private Color ComplementaryTextColor => Color.FromArgb(165, 112, 241);

    protected override List<bwTweenColor> AddTweenColors()
    {
        var list = new List<bwTweenColor>();

        // The flags here select fill only; the next tween selects border only, and the last one
        // text only.
        var tween = new bwTweenColor(this.TimeSpan, eEasingType.exponential, eEasingDirection.easeout, false, true, false);

        tween.Segments.Add(new bwColorSegment(this.ComplementaryFillColor, 0, 100, 0, 0, 0, 0));
        list.Add(tween);

        tween = new bwTweenColor(this.TimeSpan, eEasingType.exponential, eEasingDirection.easeout, true, false, false);

        tween.Segments.Add(new bwColorSegment(this.ComplementaryBorderColor, 0, 100, 0, 0, 0, 0));
        list.Add(tween);

        tween = new bwTweenColor(this.Duration, eEasingType.exponential, eEasingDirection.easeout, false, false, true);
        tween.Segments.Add(new bwColorSegment(this.ComplementaryTextColor, 0, 100, 0, 0, 0, 0));
        list.Add(tween);

        return list;
    }

    protected override bool ShouldFade => false;
}
