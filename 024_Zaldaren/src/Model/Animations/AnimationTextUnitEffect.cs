namespace Zaldaren.Model.Animations;

/// <summary>
/// The unit by which an animation plays an object's text.
/// </summary>
public enum AnimationTextUnitEffect
{
    None,
    All,
    Mixed,
    ByCharacter,
    Letter,
    ByWord,
    ByParagraph,
    ByVisbilityPercentageZero
}
