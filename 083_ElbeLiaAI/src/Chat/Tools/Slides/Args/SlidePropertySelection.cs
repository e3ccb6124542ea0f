using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Slides.Args;

/// <summary>
/// One object of the jq output of <see cref="UpdateSlidePropertiesTool"/>: a slide whose properties are read or set.
/// </summary>
internal sealed class SlidePropertySelection
{
    [Description("Id of the slide (from .slides[].id).")]
    public string? Id { get; init; }
}
