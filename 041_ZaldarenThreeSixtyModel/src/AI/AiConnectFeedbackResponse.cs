/*
 * Reply to a feedback submission, carrying an identifier, a message and an error string.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiConnectFeedbackResponse
{
    public string Id { get; set; }
    public string Message { get; set; }
    public string Error { get; set; }
}
