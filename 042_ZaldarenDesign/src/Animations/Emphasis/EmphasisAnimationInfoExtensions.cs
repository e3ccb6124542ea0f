namespace Zaldaren.Design.Animations.Emphasis;

/// <summary>
/// Lets call sites write animationType.GetInfo() on both plain and nullable values.
/// </summary>
public static class EmphasisAnimationInfoExtensions
{
    /// <summary>
    /// Returns the <see cref="EmphasisAnimationInfo"/> for this animation type.
    /// </summary>
    public static EmphasisAnimationInfo GetInfo(this ShapeEmphasisAnimation animation)
    {
        // Throws for an enum value with no info entry.
        return EmphasisAnimationInfo.GetInfo(animation);
    }

    /// <summary>
    /// Returns the <see cref="EmphasisAnimationInfo"/> for this nullable animation type, or <c>null</c> if not set.
    /// </summary>
    public static EmphasisAnimationInfo? GetInfo(this ShapeEmphasisAnimation? animation)
    {
        // Returns null for a null value instead of throwing.
        return EmphasisAnimationInfo.GetInfo(animation);
    }
}
