/*
 * Returns the host's editor snapshot serialized with the shared options; it takes no arguments and
 * starts no operation.
 */
using System.Text.Json;
using ModelContextProtocol.Server;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Agent.Mcp;

[McpServerToolType]
internal sealed class GetEditorSnapshotMcpTool(IAuthoringAgentHost host) : AuthoringAgentMcpToolBase(host), IAuthoringAgentMcpTool
{
    [McpServerTool(Name = "storyline_get_editor_snapshot", ReadOnly = true, Destructive = false, OpenWorld = false)]
    [System.ComponentModel.Description("Observes Storyline without waiting for commands to settle: runtime identity, project readiness and open status, blocking dialogs, view, selection, timeline and stage. Does not imply an operation has completed.")]
    public Task<string> ToolDefinitionAsync(CancellationToken cancellationToken = default)
        => InvokeAsync(default, cancellationToken);

    /// <summary>
    /// The arguments are never read, which is why the tool-definition method can pass default.
    /// </summary>
    public async Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
    {
        var snapshot = await GetEditorSnapshotFromHostAsync(cancellationToken).ConfigureAwait(false);
        // Null snapshot fields are left out of the JSON by JsonOptions.
        return JsonSerializer.Serialize(snapshot, JsonOptions);
    }
}
