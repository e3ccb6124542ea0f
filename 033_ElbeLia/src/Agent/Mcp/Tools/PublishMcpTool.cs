/*
 * Exposes the publish wizard as one MCP tool. ToolDefinitionAsync serialises its two parameters to
 * JSON and calls InvokeAsync, which maps the action to a host operation name and forwards it
 * through the base class. Only selectTarget sends a payload; every other action sends null.
 */
using System.ComponentModel;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ModelContextProtocol.Server;

namespace ElbeLia.Agent.Mcp.Tools
{
    [McpServerToolType]
    internal sealed class PublishMcpTool : AuthoringAgentMcpToolBase, IAuthoringAgentMcpTool
    {
        public PublishMcpTool(IAuthoringAgentHost host)
            : base(host)
        {
        }

        public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
        {
            var action = GetString(arguments, "action");
            switch (action)
            {
                case "open":
                    return ExecuteOperationJsonContentAsync("publish.wizard.open", null, cancellationToken);
                case "dismissSuccess":
                    return ExecuteOperationJsonContentAsync("publish.wizard.dismissSuccess", null, cancellationToken);
                // openWeb goes to its own host operation, publish.web, rather than
                // publish.wizard.open. What it does beyond that is decided by the host.
                case "openWeb":
                    return ExecuteOperationJsonContentAsync("publish.web", null, cancellationToken);
                case "snapshot":
                    return ExecuteOperationJsonContentAsync("publish.wizard.snapshot", null, cancellationToken);
                case "selectTarget":
                    // The payload is built from invariantTargetName alone, for example Web.
                    return ExecuteOperationJsonContentAsync("publish.wizard.selectTarget", BuildPayload(arguments, "invariantTargetName"), cancellationToken);
                case "publish":
                    return ExecuteOperationJsonContentAsync("publish.wizard.publish", null, cancellationToken);
                case "cancel":
                    return ExecuteOperationJsonContentAsync("publish.wizard.cancel", null, cancellationToken);
                default:
                    // Unknown actions fall to this branch and return an error result without
                    // calling the host. A null action also lands here. The text carries the
                    // action, as in unknown_publish_action:deploy.
                    return Task.FromResult(UnknownAction("unknown_publish_action:" + action));
            }
        }

        [McpServerTool(Name = "storyline_publish", ReadOnly = false, Destructive = false, OpenWorld = false)]
        [Description("Staff-only publish dialog and wizard actions. Actions: open, snapshot, selectTarget, publish, dismissSuccess, cancel. openWeb is a legacy alias for open; neither selects a target.")]
        public Task<string> ToolDefinitionAsync(
            [Description("Publish action: open, snapshot, selectTarget, publish, dismissSuccess, cancel (legacy alias: openWeb).")] string action,
            [Description("Invariant publish target name, such as Web. Required for action selectTarget.")] string invariantTargetName = null,
            CancellationToken cancellationToken = default)
        {
            // The anonymous object always carries both parameters. InvokeAsync ignores the target
            // name for every action except selectTarget.
            return InvokeAsync(JsonSerializer.SerializeToElement(new
            {
                action,
                invariantTargetName
            }, JsonOptions), cancellationToken);
        }
    }
}
