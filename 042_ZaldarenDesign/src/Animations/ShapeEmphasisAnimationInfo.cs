/*
 * Adds a description lookup to emphasis animation values, reading Description from their GetInfo
 * result.
 */
using Zaldaren.Design.Animations.Emphasis;

namespace Zaldaren.Design.Animations;

internal static class ShapeEmphasisAnimationInfo
{
    public static string GetDescription(this ShapeEmphasisAnimation animation)
        => animation.GetInfo().Description;
}
