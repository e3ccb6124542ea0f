/*
 * Holds the locations of the generated avatar video and audio.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiConnectAvatarFeedbackOutput
{
    public string VideoUrl { get; set; } = default!;
    public string AudioUrl { get; set; } = default!;
}
