/*
 * Holds the identifiers that trace avatar feedback back to its generation request, jobs and
 * product version.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiConnectAvatarFeedbackWorkflowContext
{
    public string GenerationRequestId { get; set; } = default!;
    public string AiConnectJobId { get; set; } = default!;
    public string JobId { get; set; } = default!;
    public string ProductVersion { get; set; } = default!;
}
