/*
 * Holds the character and text-to-speech prompt given to avatar generation.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiConnectAvatarFeedbackInput
{
    public string CharacterId { get; set; } = default!;
    public string TtsPrompt { get; set; } = default!;
}
