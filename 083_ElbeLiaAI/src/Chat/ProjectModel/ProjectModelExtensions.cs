/*
 * Converts between the animation direction enum and the general direction enum across the eight
 * compass points, mapping each member to the one with the same name. The two methods handle any
 * other value differently: converting to Direction throws, while converting back yields null, so a
 * caller must check the nullable result.
 */
using System;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Direction = Zaldaren.Enums.Direction;

namespace ElbeLia.AI.Chat.ProjectModel;

internal static class ProjectModelExtensions
{
    internal static Direction ToDirection(this AnimationDirection animationDirection)
    {
        return animationDirection switch
        {
            AnimationDirection.Bottom => Direction.Bottom,
            AnimationDirection.BottomLeft => Direction.BottomLeft,
            AnimationDirection.Left => Direction.Left,
            AnimationDirection.TopLeft => Direction.TopLeft,
            AnimationDirection.Top => Direction.Top,
            AnimationDirection.TopRight => Direction.TopRight,
            AnimationDirection.Right => Direction.Right,
            AnimationDirection.BottomRight => Direction.BottomRight,
            _ => throw new ArgumentOutOfRangeException(nameof(animationDirection), animationDirection, null)
        };
    }

    internal static AnimationDirection? ToAnimationDirection(this Direction direction)
    {
        return direction switch
        {
            Direction.Bottom => AnimationDirection.Bottom,
            Direction.BottomLeft => AnimationDirection.BottomLeft,
            Direction.Left => AnimationDirection.Left,
            Direction.TopLeft => AnimationDirection.TopLeft,
            Direction.Top => AnimationDirection.Top,
            Direction.TopRight => AnimationDirection.TopRight,
            Direction.Right => AnimationDirection.Right,
            Direction.BottomRight => AnimationDirection.BottomRight,
            _ => null
        };
    }
}
