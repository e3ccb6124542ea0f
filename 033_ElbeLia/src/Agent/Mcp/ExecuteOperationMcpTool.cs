/*
 * Exposes the host's generic operation call as an MCP tool: both entry points forward an operation
 * id and an optional raw JSON payload string unchanged and return the serialized result.
 */
using System.Text.Json;
using ModelContextProtocol.Server;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Agent.Mcp;

[McpServerToolType]
internal sealed class ExecuteOperationMcpTool(IAuthoringAgentHost host)
    : AuthoringAgentMcpToolBase(host), IAuthoringAgentMcpTool
{
    [McpServerTool(Name = "storyline_execute_operation", ReadOnly = false, Destructive = true, OpenWorld = false)]
    [System.ComponentModel.Description("Generic Storyline automation executor. Executes an authoring agent operation id with optional JSON payload.")]
    public Task<string> ToolDefinitionAsync(
        [System.ComponentModel.Description("The authoring operation id, such as authoring.noop, project.open, or authoring.insertDrawingShape.")] string operationId,
        [System.ComponentModel.Description("Optional raw JSON payload for the operation. Omit or pass null when the operation has no payload.")] string? payloadJson = null,
        CancellationToken cancellationToken = default)
        => ExecuteOperationJsonContentAsync(operationId, payloadJson, cancellationToken);

    /// <summary>
    /// The payload stays a string here, so a caller must send payloadJson as JSON text, not as a
    /// nested object. A missing operationId is passed on as null.
    /// </summary>
    public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
    {
        var operationId = GetString(arguments, "operationId");
        var payloadJson = GetString(arguments, "payloadJson");
        return ExecuteOperationJsonContentAsync(operationId!, payloadJson, cancellationToken);
    }
}
