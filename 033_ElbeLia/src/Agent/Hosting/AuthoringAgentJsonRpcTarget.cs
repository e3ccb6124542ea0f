/*
 * Presents the host as the session contract served over JSON-RPC, forwarding each operation
 * request and each editor-snapshot request to it unchanged with CancellationToken.None, because
 * the session methods take no token.
 */
using System.Threading;
using System.Threading.Tasks;
namespace ElbeLia.Agent.Hosting;

/// <summary>
/// Adapts <see cref="IAuthoringAgentHost"/> to the JSON-RPC session contract.
/// </summary>
internal sealed class AuthoringAgentJsonRpcTarget : IAuthoringAgentSession
{
    readonly IAuthoringAgentHost host;

    public AuthoringAgentJsonRpcTarget(IAuthoringAgentHost host)
    {
        this.host = host;
    }

    public Task<AgentOperationResult> ExecuteOperationAsync(AgentOperationRequest request)
    {
        return host.ExecuteOperationAsync(request, CancellationToken.None);
    }

    public Task<SnapshotResponse?> GetEditorSnapshotAsync()
    {
        return host.GetEditorSnapshotAsync(CancellationToken.None);
    }
}
