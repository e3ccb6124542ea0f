/*
 * Names the slide whose text is read; null means the current slide.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.AiAudio.Args;

internal sealed class GetSlideTextToolArgs
{
    [Description("Optional root slide or slide layer id. Omit to use the current slide.")]
    public string? SlideId { get; set; }
}
