using System.ComponentModel;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
/// Represents the parameters for an exit animation, including the shape to which the animation is applied and the
/// animation properties to set. This class is used to specify the target shape and animation details for the AddOrUpdateExitAnimationTool.
/// 
/// The <see cref="AnimationArgsBase.NameOrId"/> property is required to identify the target shape, and an Id is needed to update names. Always include the <see cref="AnimationArgsBase.SlideId"/> property with
/// the id of the slide that the shape belongs to.
/// </summary>
class ExitAnimationArgs : AnimationArgsBase
{
    /// <summary>
    /// The animation properties to set
    /// </summary>
    [Description("The animation properties to set")]
    public AnimationModel? Animation { get; init; }

    /// <summary>
    /// The end time of the shape in milliseconds, measured from the start of the slide, so 4000
    /// means the shape is gone 4 seconds in. The description places this point after the exit
    /// animation, if there is one. It is nullable so the assistant can leave it out when no
    /// specific time is asked for. Per-line end times go in LinesOfTextEndTimesMilliseconds
    /// instead.
    /// </summary>
    [Description("The end time of the shape in milliseconds, relative to the start of the slide. Set this if the shape should disappear at a specified time, after the exit animation (if any)")]
    public float? EndTimeMilliseconds { get; init; }

    /// <summary>
    /// If syncing individual lines of text end times with audio, use this array to set the end times in milliseconds. The number of items in this array need to match the number of lines in the text.
    /// The Animation ByParagraph must be set to true.
    /// </summary>
    [Description("If syncing individual lines of text end times with audio, use this array to set the end times in milliseconds. The number of items in this array need to match the number of lines in the text. The Animation ByParagraph must be set to true.")]
    public float[]? LinesOfTextEndTimesMilliseconds { get; init; }

    /// <summary>
    /// Set to true to delete (remove) the exit animation
    /// </summary>
    [Description("Set to true to delete (remove) the exit animation")]
    public bool Delete { get; init; }
}
