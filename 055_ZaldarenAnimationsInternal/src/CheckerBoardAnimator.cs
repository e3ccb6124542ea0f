/*
 * Reveals or hides the shape through a checkerboard mask over the whole duration with exponential
 * ease-out, and adds no alpha tween of its own.
 */
namespace Zaldaren.Animations.Internal;

using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

internal sealed class CheckerBoardAnimator : DirectionAnimator
{
    public CheckerBoardAnimator(IDirectionAnimation animation)
        : base(animation)
    {
    }

    private eMaskType eMaskType => eMaskType.checkerboard;

    private eMaskSettingName eMaskSettingName => eMaskSettingName.Squares;

    /// <summary>
    /// This sets the square count for the mask: Four for the vertical direction, and Three for
    /// horizontal and for any other value.
    /// </summary>
    private eMaskSettingValue eMaskSettingValue =>
        this.DirectionAnimation.Direction switch
        {
            Direction.Vertical => eMaskSettingValue.Four,
            Direction.Horizontal => eMaskSettingValue.Three,
            _ => eMaskSettingValue.Three,
        };

    protected override bwTweenMask AddTweenMask(IAnimatable animatable)
    {
        // An exit hides the shape through the mask, and an entrance shows it.
        var effectType = this.Animation.Exit
            ? eMaskEffectType.Hide
            : eMaskEffectType.Show;

        return new bwTweenMask(this.Duration, eEasingType.exponential, eEasingDirection.easeout, this.eMaskType, effectType)
        {
            Settings = { new bwMaskSetting(this.eMaskSettingName, this.eMaskSettingValue) },
        };
    }

    protected override bwTweenAlpha? AddTweenAlpha() => null;
}
