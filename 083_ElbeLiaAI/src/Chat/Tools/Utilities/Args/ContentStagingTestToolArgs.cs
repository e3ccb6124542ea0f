/*
 * Arguments for the content staging test tool: a single topic prompt, which the tool checks for
 * blankness.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Utilities.Args;

internal sealed class ContentStagingTestToolArgs
{
    [JsonRequired]
    [Description("Topic or subject for the new content.")]
    public string? Prompt { get; set; }
}
