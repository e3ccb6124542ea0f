/*
 * Records one step of a reproduction: its index, an operation id, the operation's result and an
 * editor snapshot. OperationId starts as an empty string rather than null.
 */
using MessagePack;

namespace ElbeLia.Agent;

[MessagePackObject(true)]
public sealed class AuthoringAgentReproStepRecord
{
    public int StepIndex { get; set; }

    public string OperationId { get; set; } = string.Empty;

    public AgentOperationResult? OperationResult { get; set; }

    public EditorSnapshotDto? SnapshotAfter { get; set; }
}
