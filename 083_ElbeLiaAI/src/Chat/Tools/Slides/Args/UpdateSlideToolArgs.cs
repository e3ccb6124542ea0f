using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.Slides;

namespace ElbeLia.AI.Chat.Tools.Slides.Args;

/// <summary>
/// Arguments for updating the properties of a slide in the Storyline document.
/// </summary>
internal sealed class UpdateSlideToolArgs
{
    /// <summary>
    /// The Id of the slide
    /// </summary>
    [JsonRequired]
    [Description("The Id of the slide")]
    public string? Id { get; init; }
    
    /// <summary>
    /// The duration of the slide in milliseconds
    /// </summary>
    [Description("The duration of the slide in milliseconds")]
    public float? DurationMilliseconds { get; init; }
}
