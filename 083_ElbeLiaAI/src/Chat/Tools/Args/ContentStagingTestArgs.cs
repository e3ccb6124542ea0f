/*
 * Holds one topic prompt, which must appear in the JSON or deserialization throws.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class ContentStagingTestArgs
{
    [JsonRequired]
    [Description("Topic or subject for the new content.")]
    public string Prompt { get; set; }
}
