using System.ComponentModel;
using Zaldaren.Design.Animations;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents arguments for removing an emphasis animation from a shape.
/// </summary>
sealed class RemoveEmphasisAnimationItemArgs : AnimationArgsBase
{
    /// <summary>
    /// The emphasis animation type to remove
    /// </summary>
    [Description("The emphasis animation type to remove")]
    public required ShapeEmphasisAnimation EmphasisType { get; init; }
}
