namespace Zaldaren.Model.Animations;

/// <summary>
/// The mask setting that a mask animation or transition passes to the player.
/// </summary>
public enum MaskSettingName
{
    Type,
    Direction,
    DiamondAngle,
    Squares,
    ClipBox,
    MaskShape,
    AnimationType,
    TransitionMask,
    MaskLogoTextEffectValue
}
