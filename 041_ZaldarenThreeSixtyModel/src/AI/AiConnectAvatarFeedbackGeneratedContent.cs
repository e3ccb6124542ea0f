/*
 * Groups the input given to avatar generation, the resulting output and a free-form string map of
 * extra metadata.
 */
using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiConnectAvatarFeedbackGeneratedContent
{
    public AiConnectAvatarFeedbackInput Input { get; set; } = default!;
    public AiConnectAvatarFeedbackOutput Output { get; set; } = default!;
    public Dictionary<string, string> Metadata { get; set; } = default!;
}
