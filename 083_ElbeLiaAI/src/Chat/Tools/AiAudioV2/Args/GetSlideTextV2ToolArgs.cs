/*
 * Holds the single optional slide or layer id for reading slide text.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Args;

internal sealed class GetSlideTextV2ToolArgs
{
    [Description("Optional root slide or slide layer id. Omit to use the current slide.")]
    public string? SlideId { get; set; }
}
