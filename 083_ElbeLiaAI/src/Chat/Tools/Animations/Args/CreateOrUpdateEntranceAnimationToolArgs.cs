using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents the parameters for the AddOrUpdateEntranceAnimationTool tool. This class is used to specify the 
/// properties to create or update an entrance animation on a shape in the current slide.
/// </summary>
/// <remarks>To remove an existing entrance animation, set the <see cref="EntranceAnimationArgs.Delete"/> property
/// in the path for the shape to true. When not removing, always include the <see cref="EntranceAnimationArgs.NameOrId"/>
/// property with the name or id of the shape. Always include the <see cref="AnimationArgsBase.SlideId"/> property with
/// the id of the slide that the shape belongs to.</remarks>
sealed class CreateOrUpdateEntranceAnimationToolArgs
{
    /// <summary>
    /// The animations to create/update
    /// </summary>
    [Description("The animations to create/update")]
    public EntranceAnimationArgs[]? Animations { get; init; }
}
