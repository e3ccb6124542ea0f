using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools.Animations.Args;

/// <summary>
///     Base class for animation arguments, containing common properties.
/// </summary>
internal abstract class AnimationArgsBase
{
    /// <summary>
    ///     The id of the shape to add or update the animation on
    /// </summary>
    [JsonRequired, Description("The id of the shape to add or update the animation on")]
    public string? ShapeId { get; init; }

    /// <summary>
    ///     A title for the changes applied, something like '[Entrance|Exit|Emphasis] animation added'. 
    ///     Do not include the shape name.
    /// </summary>
    [JsonRequired, Description("A title for the changes applied, something like '[Entrance|Exit|Emphasis] animation added'. Do not include the shape name.")]
    public string ActionTitle { get; init; } = null!;

    /// <summary>
    ///     A longer description of the changes applied, such as the specific effect and options
    /// </summary>
    [JsonRequired, Description("A longer description of the changes applied, such as the specific effect and options")]
    public string ActionDescription { get; init; } = null!;

    /// <summary>
    ///     The duration the shape is displayed in milliseconds.
    ///     If the shape should disappear after a certain duration, set ShowUntilEnd and AlwaysShow to false when this is set.
    /// </summary>
    [Description("The duration the shape is displayed in milliseconds. If the shape should disappear after a certain duration, set ShowUntilEnd and AlwaysShow to false when this is set."), SchemaIgnore]
    public float? DurationMilliseconds { get; init; }

    /// <summary>
    ///     Whether the shape shows until the end of the slide (true) or only during its duration (false)
    /// </summary>
    [Description("Whether the shape shows until the end of the slide (true) or only during its duration (false)"), SchemaIgnore]
    public bool? ShowUntilEnd { get; init; }

    /// <summary>
    ///     Whether the shape is always shown, regardless of its duration
    /// </summary>
    [Description("Whether the shape is always shown, regardless of its duration"), SchemaIgnore]
    public bool? AlwaysShow { get; init; }
}
