using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents the parameters for the AddOrUpdateExitAnimationTool tool. This class is used to specify the properties to create or update an exit animation on a shape in the current slide.
/// </summary>
/// <remarks>To remove an existing exit animation, set the <see cref="ExitAnimationArgs.Delete"/> property
/// in the path for the shape to true. When not removing, always include the <see cref="ExitAnimationArgs.NameOrId"/>
/// property with the name or id of the shape. Always include the <see cref="AnimationArgsBase.SlideId"/> property with
/// the id of the slide that the shape belongs to.</remarks>
sealed class CreateOrUpdateExitAnimationToolArgs
{
    /// <summary>
    /// The animations to create/update
    /// </summary>
    [Description("The animations to create/update")]
    public ExitAnimationArgs[]? Animations { get; init; }
}
