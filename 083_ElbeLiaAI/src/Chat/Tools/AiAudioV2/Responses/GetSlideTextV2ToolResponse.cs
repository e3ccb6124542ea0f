using System.ComponentModel;
using System.Text.Json.Serialization;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;

/// <summary>
/// Structured response payload returned by <see cref="GetSlideTextV2ToolArgsSchema" />.
/// Includes the current slide's metadata and every slide-text shape with its text.
/// </summary>
/// <param name="Slide">The current slide's high-level metadata.</param>
/// <param name="TextShapes">All non-audio slide-text rectangle shapes on the slide.</param>
[Description("Slide 'text fields' for the currently selected slide: the slide's metadata, plus every non-audio slide-text rectangle shape (Label + Text).")]
[method: JsonConstructor]
internal sealed record GetSlideTextV2ToolResponse(
    [property: JsonPropertyName("slide"), Description("The current slide's high-level metadata.")]
    SlideTextSlideInfo Slide,

    [property: JsonPropertyName("textShapes"), Description("All non-audio slide-text rectangle shapes on the slide.")]
    SlideTextShapeInfo[] TextShapes
);
