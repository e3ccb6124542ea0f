using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents arguments for removing emphasis animations from a shape.
/// </summary>
sealed class RemoveEmphasisAnimationToolArgs
{
    /// <summary>
    /// The emphasis animations to remove
    /// </summary>
    [Description("The emphasis animations to remove")]
    public RemoveEmphasisAnimationItemArgs[]? Animations { get; init; }
}
