using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Agent.Mcp;

/// <summary>
/// A tool that the agent server publishes: its definition is read from the one method that carries
/// McpServerTool (<see cref="McpToolDefinitionFactory"/>), and a call runs with the call's JSON
/// arguments, answering the result's JSON text.
/// </summary>
internal interface IAuthoringAgentMcpTool
{
    Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken);
}
