using System.Threading.Tasks;

namespace ElbeLia.Agent
{
    /// <summary>
    /// Application-level session contract for the authoring agent.
    /// </summary>
    public interface IAuthoringAgentSession
    {
        /// <summary>
        /// Runs one editing operation per request and returns its result.
        /// </summary>
        Task<AgentOperationResult> ExecuteOperationAsync(AgentOperationRequest request);
        /// <summary>
        /// Takes no arguments and returns the current editor state as a snapshot.
        /// </summary>
        Task<SnapshotResponse> GetEditorSnapshotAsync();
    }
}
