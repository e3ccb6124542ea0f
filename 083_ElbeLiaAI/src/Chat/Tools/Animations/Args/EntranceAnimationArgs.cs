using System.ComponentModel;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents the parameters for an entrance animation, including the shape to which the animation is applied and the
/// animation properties to set. This class is used to specify the target shape and animation details for the AddOrUpdateEntranceAnimationTool.
/// 
/// The <see cref="AnimationArgsBase.NameOrId"/> property is required to identify the target shape, and an Id is needed to update names. Always include the <see cref="AnimationArgsBase.SlideId"/> property with
/// the id of the slide that the shape belongs to.
/// </summary>
/// <remarks>To remove an existing entrance animation, set the <see cref="Delete"/> property
/// to true.</remarks>
class EntranceAnimationArgs : AnimationArgsBase
{
    /// <summary>
    /// The animation properties to set
    /// </summary>
    [Description("The animation properties to set")]
    public AnimationModel? Animation { get; init; }

    /// <summary>
    /// The start time of the shape in milliseconds, measured from the start of the slide rather
    /// than from any other animation, so 1500 means the shape starts 1.5 seconds into the slide. It
    /// is nullable so the assistant can leave it out when no specific time is asked for. It sets
    /// one time for the whole shape. Per-line timing goes in LinesOfTextStartTimesMilliseconds,
    /// which also needs ByParagraph set on the animation.
    /// </summary>
    [Description("The start time of the shape in milliseconds, relative to the start of the slide. Set this if the entrance animation should start at a specified time")]
    public float? StartTimeMilliseconds { get; init; }

    /// <summary>
    /// If syncing individual lines of text start times with audio, use this array to set the start times in milliseconds. The number of items in this array need to match the number of lines in the text.
    /// The Animation ByParagraph must be set to true.
    /// </summary>
    [Description("If syncing individual lines of text start times with audio, use this array to set the start times in milliseconds. The number of items in this array need to match the number of lines in the text. The Animation ByParagraph must be set to true.")]
    public float[]? LinesOfTextStartTimesMilliseconds { get; init; }

    /// <summary>
    /// Set to true to delete (remove) the entrance animation
    /// </summary>
    [Description("Set to true to delete (remove) the entrance animation")]
    public bool Delete { get; init; }
}
