/*
 * Exposes the trigger panel as one MCP tool with snapshot, select and delete actions.
 * ToolDefinitionAsync serialises its parameters and calls InvokeAsync. InvokeAsync maps the action
 * to a triggers host operation and forwards only the named fields through the base class.
 */
using System;
using System.ComponentModel;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ModelContextProtocol.Server;

namespace ElbeLia.Agent.Mcp.Tools
{
    [McpServerToolType]
    internal sealed class TriggersMcpTool : AuthoringAgentMcpToolBase, IAuthoringAgentMcpTool
    {
        public TriggersMcpTool(IAuthoringAgentHost host)
            : base(host)
        {
        }

        public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
        {
            var action = GetString(arguments, "action");
            switch (action)
            {
                case "snapshot":
                    // snapshot is the only action with three inputs: owner scope, shape Guid and
                    // trigger Guid are all passed on. How they combine is resolved by the host.
                    return ExecuteOperationJsonContentAsync("triggers.snapshot", BuildPayload(arguments, "owner", "shapeGuid", "triggerGuid"), cancellationToken);
                case "select":
                    return ExecuteOperationJsonContentAsync("triggers.select", BuildPayload(arguments, "triggerGuid"), cancellationToken);
                case "delete":
                    // delete uses the same single-field payload as select, so the Guid that
                    // selects a trigger is the same one used to delete it.
                    return ExecuteOperationJsonContentAsync("triggers.delete", BuildPayload(arguments, "triggerGuid"), cancellationToken);
                default:
                    // An unknown action returns unknown_triggers_action: followed by the action,
                    // with no host call. A null action gives unknown_triggers_action: with nothing
                    // after it.
                    return Task.FromResult(UnknownAction("unknown_triggers_action:" + action));
            }
        }

        [McpServerTool(Name = "storyline_triggers", ReadOnly = false, Destructive = true, OpenWorld = false)]
        [Description("Staff-only trigger panel actions. Actions: snapshot, select, delete.")]
        public Task<string> ToolDefinitionAsync(
            [Description("Trigger action: snapshot, select, or delete.")] string action,
            [Description("Owner scope for action snapshot: auto, slide, or selectedShape.")] string owner = null,
            [Description("Optional shape Guid for action snapshot.")] string shapeGuid = null,
            [Description("Trigger Guid for select/delete, or optional owner resolution for snapshot.")] string triggerGuid = null,
            CancellationToken cancellationToken = default)
        {
            return InvokeAsync(JsonSerializer.SerializeToElement(new
            {
                action,
                owner,
                shapeGuid,
                triggerGuid
            }, JsonOptions), cancellationToken);
        }
    }
}
