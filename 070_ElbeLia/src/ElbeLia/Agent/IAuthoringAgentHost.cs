using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Agent;

/// <summary>Authoring operations only (S2.2). Preview and publish ops are not on this interface.</summary>
public interface IAuthoringAgentHost
{
    /// <summary>
    /// Carries every operation id; the outcome, including recoverable failure, is reported in the
    /// result rather than by throwing.
    /// </summary>
    Task<AgentOperationResult> ExecuteOperationAsync(
        AgentOperationRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Shortcut for the snapshot operation that returns the typed response, including its failure
    /// fields.
    /// </summary>
    Task<SnapshotResponse> GetEditorSnapshotAsync(CancellationToken cancellationToken = default);
}
