/*
 * Exposes command search as an MCP tool with no action switch. Every call, whether typed or raw
 * JSON, forwards query and limit to the host's authoring.searchCommands operation.
 */
using System.ComponentModel;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ModelContextProtocol.Server;

namespace ElbeLia.Agent.Mcp.Tools
{
    [McpServerToolType]
    internal sealed class SearchCommandsMcpTool : AuthoringAgentMcpToolBase, IAuthoringAgentMcpTool
    {
        public SearchCommandsMcpTool(IAuthoringAgentHost host)
            : base(host)
        {
        }

        public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
        {
            // Matching, the default count and any cap on limit are applied by the host, not here.
            return ExecuteOperationJsonContentAsync("authoring.searchCommands", BuildPayload(arguments, "query", "limit"), cancellationToken);
        }

        /// <summary>
        /// ReadOnly and Idempotent are hints to MCP clients. Of the tools in this group, only this
        /// one sets them that way.
        /// </summary>
        [McpServerTool(Name = "storyline_search_commands", ReadOnly = true, Destructive = false, Idempotent = true, OpenWorld = false)]
        [Description("Searches registered Storyline UI commands by registration name, label, or tooltip.")]
        public Task<string> ToolDefinitionAsync(
            [Description("Optional substring to search for. Omit to list commands up to the limit.")] string query = null,
            [Description("Maximum number of matches to return. Defaults to 50 and is capped by the host.")] int? limit = null,
            CancellationToken cancellationToken = default)
        {
            // Omitted arguments stay null. Nothing is defaulted or clamped before the host
            // receives them.
            return InvokeAsync(JsonSerializer.SerializeToElement(new
            {
                query,
                limit
            }, JsonOptions), cancellationToken);
        }
    }
}
