/*
 * Identifies a trigger by its slide and its own id; both keys must appear in the JSON or binding
 * fails, and neither can change afterwards.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class DeleteTriggerArgs
{
    [JsonRequired]
    [Description("The Id property of the slide the trigger is on.")]
    public string SlideId { get; init; }

    [JsonRequired]
    [Description("The Id property of the trigger to be deleted.")]
    public string TriggerId { get; init; }
}
