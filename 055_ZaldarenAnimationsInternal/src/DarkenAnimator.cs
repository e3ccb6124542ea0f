/*
 * Darkens the shape by adding a text tween to the base colour tweens, all running over the full
 * duration with exponential ease-out and no fade. Each segment carries Color.Empty and sets only
 * adjustment values, so the change comes from those values rather than from a target colour.
 */
using System.Collections.Generic;
namespace Zaldaren.Animations.Internal;

using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

internal sealed class DarkenAnimator : Animator
{
    public DarkenAnimator(IAnimation animation)
        : base(animation)
    {
    }

    protected override List<bwTweenColor> AddTweenColors()
    {
        // This keeps whatever the base list contains and appends the text tween to it.
        var list = base.AddTweenColors();
        list.Add(this.AddTweenColorText());
        return list;
    }

    private bwTweenColor AddTweenColorText() =>
        new bwTweenColor(this.Duration, eEasingType.exponential, eEasingDirection.easeout, false, false, true)
        {
            Segments = { new bwColorSegment(Color.Empty, 0, 0, 0, -50, 0, 0) },
        };

    /// <summary>
    /// The border and fill tween puts -65 in both the third and fourth adjustment slots, while the
    /// text tween puts -50 in the fourth slot only.
    /// </summary>
    protected override bwTweenColor AddTweenColor() =>
        new bwTweenColor(this.Duration, eEasingType.exponential, eEasingDirection.easeout, true, true, false)
        {
            Segments = { new bwColorSegment(Color.Empty, 0, 0, -65, -65, 0, 0) },
        };

    protected override bool ShouldFade => false;
}
