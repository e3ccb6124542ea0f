/*
 * Drives the trigger wizard through one MCP tool. The action picks a triggers.wizard host
 * operation, and InvokeAsync forwards only the fields that operation uses. The actions map to
 * wizard steps: opening for a new or existing trigger, snapshot, update, then commit or cancel.
 * This class checks no order between them, and any sequencing is left to the host.
 * ToolDefinitionAsync is the typed entry point and funnels into the same dispatch.
 */
using System;
using System.ComponentModel;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ModelContextProtocol.Server;

namespace ElbeLia.Agent.Mcp.Tools
{
    internal sealed class TriggerWizardMcpTool : AuthoringAgentMcpToolBase, IAuthoringAgentMcpTool
    {
        public TriggerWizardMcpTool(IAuthoringAgentHost host)
            : base(host)
        {
        }

        public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
        {
            var action = GetString(arguments, "action");
            switch (action)
            {
                case "openCreate":
                    return ExecuteOperationJsonContentAsync("triggers.wizard.openCreate", null, cancellationToken);
                case "openEdit":
                    // openEdit builds its payload from triggerGuid alone. openCreate sends no
                    // payload, so a Guid given with it is dropped.
                    return ExecuteOperationJsonContentAsync("triggers.wizard.openEdit", BuildPayload(arguments, "triggerGuid"), cancellationToken);
                case "snapshot":
                    return ExecuteOperationJsonContentAsync("triggers.wizard.snapshot", null, cancellationToken);
                case "update":
                    // update is the only action whose payload names several fields, seven in all.
                    // data and conditions arrive as JSON elements and are not inspected in this
                    // class.
                    return ExecuteOperationJsonContentAsync("triggers.wizard.update", BuildPayload(arguments, "actionName", "eventName", "triggerName", "enabled", "data", "replaceConditions", "conditions"), cancellationToken);
                case "commit":
                    // commit and cancel send null payloads, as do openCreate and snapshot.
                    return ExecuteOperationJsonContentAsync("triggers.wizard.commit", null, cancellationToken);
                case "cancel":
                    return ExecuteOperationJsonContentAsync("triggers.wizard.cancel", null, cancellationToken);
                default:
                    return Task.FromResult(UnknownAction("unknown_trigger_wizard_action:" + action));
            }
        }

        [McpServerTool(Name = "storyline_trigger_wizard", ReadOnly = false, Destructive = false, OpenWorld = false)]
        [Description("Staff-only Trigger Wizard workflow tool. Actions: openCreate, openEdit, snapshot, update, commit, cancel.")]
        public Task<string> ToolDefinitionAsync(
            [Description("Trigger Wizard action: openCreate, openEdit, snapshot, update, commit, or cancel.")] string action,
            [Description("Trigger Guid for action openEdit.")] string triggerGuid = null,
            [Description("Optional trigger action enum name for action update.")] string actionName = null,
            [Description("Optional trigger event id for action update.")] string eventName = null,
            [Description("Optional trigger name for action update.")] string triggerName = null,
            [Description("Optional enabled state for action update.")] bool? enabled = null,
            [Description("Optional object of common trigger data fields for action update.")] JsonElement? data = null,
            [Description("When true, clears existing conditions before adding conditions for action update.")] bool? replaceConditions = null,
            [Description("Optional array of condition objects for action update.")] JsonElement? conditions = null,
            CancellationToken cancellationToken = default)
        {
            // Nullable parameters keep absent values as null. For example, enabled = null stays
            // distinct from false, and an unset replaceConditions is not turned into false here.
            return InvokeAsync(JsonSerializer.SerializeToElement(new
            {
                action,
                triggerGuid,
                actionName,
                eventName,
                triggerName,
                enabled,
                data,
                replaceConditions,
                conditions
            }, JsonOptions), cancellationToken);
        }
    }
}
