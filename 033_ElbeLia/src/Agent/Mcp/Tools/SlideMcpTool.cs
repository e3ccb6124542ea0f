/*
 * Exposes slide selection and view switching as one MCP tool. ToolDefinitionAsync packs action and
 * slideId into JSON and calls InvokeAsync. InvokeAsync picks the host operation from the action
 * string and forwards it through the base class. An unrecognised action returns an error result
 * without touching the host.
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
    internal sealed class SlideMcpTool : AuthoringAgentMcpToolBase, IAuthoringAgentMcpTool
    {
        public SlideMcpTool(IAuthoringAgentHost host)
            : base(host)
        {
        }

        public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
        {
            var action = GetString(arguments, "action");
            switch (action)
            {
                case "select":
                    // select is the only action with a payload, which carries the slide Guid taken
                    // from an editor snapshot. The Guid's format is not checked here.
                    return ExecuteOperationJsonContentAsync("authoring.selectSlide", BuildPayload(arguments, "slideId"), cancellationToken);
                case "enterEditingView":
                    // enterEditingView and selectNotesTab send a null payload, so a slideId passed
                    // with them is ignored.
                    return ExecuteOperationJsonContentAsync("authoring.enterSlideEditingView", null, cancellationToken);
                case "selectNotesTab":
                    return ExecuteOperationJsonContentAsync("authoring.selectNotesTab", null, cancellationToken);
                default:
                    // An action such as delete yields unknown_slide_action:delete.
                    return Task.FromResult(UnknownAction("unknown_slide_action:" + action));
            }
        }

        [McpServerTool(Name = "storyline_slide", ReadOnly = false, Destructive = false, OpenWorld = false)]
        [Description("Staff-only slide navigation and view actions. Actions: select, enterEditingView, selectNotesTab.")]
        public Task<string> ToolDefinitionAsync(
            [Description("Slide action: select, enterEditingView, or selectNotesTab.")] string action,
            [Description("Slide Guid from the editor snapshot. Required for action select.")] string slideId = null,
            CancellationToken cancellationToken = default)
        {
            return InvokeAsync(JsonSerializer.SerializeToElement(new
            {
                action,
                slideId
            }, JsonOptions), cancellationToken);
        }
    }
}
