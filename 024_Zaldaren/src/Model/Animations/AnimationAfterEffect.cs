namespace Zaldaren.Model.Animations;

/// <summary>
/// What becomes of an animated object once its animation has played.
/// </summary>
public enum AnimationAfterEffect
{
    None,
    Remove,
    Hide,
    HideAfterAnimation,
    HideOnNextMouseClick,
    HideTextOnNextMouseClick
}
