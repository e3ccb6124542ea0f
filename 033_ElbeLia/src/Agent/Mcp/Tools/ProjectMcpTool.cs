/*
 * Exposes project lifecycle actions and answers to project dialogs as one MCP tool, with the
 * action argument choosing the host operation. Typed calls enter through ToolDefinitionAsync,
 * which packs its parameters into a JSON element and passes it to InvokeAsync. InvokeAsync reads
 * the action, builds a payload from only the fields named for that operation and forwards both
 * through the base class. An unrecognised action returns an error result and never reaches the
 * host.
 */
using System.ComponentModel;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ModelContextProtocol.Server;

namespace ElbeLia.Agent.Mcp.Tools
{
    [McpServerToolType]
    internal sealed class ProjectMcpTool : AuthoringAgentMcpToolBase, IAuthoringAgentMcpTool
    {
        public ProjectMcpTool(IAuthoringAgentHost host)
            : base(host)
        {
        }

        public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
        {
            // save and new send a null payload. open builds its payload from path alone, and each
            // answer action builds its payload from the one field it uses.
            var action = GetString(arguments, "action");
            switch (action)
            {
                case "open":
                    return ExecuteOperationJsonContentAsync("project.open", BuildPayload(arguments, "path"), cancellationToken);
                case "save":
                    return ExecuteOperationJsonContentAsync("project.save", null, cancellationToken);
                case "new":
                    return ExecuteOperationJsonContentAsync("project.new", null, cancellationToken);
                case "answerUnsavedChanges":
                    return ExecuteOperationJsonContentAsync("authoring.answerUnsavedChangesPrompt", BuildPayload(arguments, "choice"), cancellationToken);
                case "answerMissingFonts":
                    return ExecuteOperationJsonContentAsync("authoring.answerMissingFontsDialog", BuildPayload(arguments, "choice"), cancellationToken);
                case "answerMessageBox":
                    return ExecuteOperationJsonContentAsync("authoring.answerMetroMessageBox", BuildPayload(arguments, "dialogResult"), cancellationToken);
                default:
                    // This returns an already-completed task. For action close the text is
                    // unknown_project_action:close. A null action also lands here, which gives
                    // just unknown_project_action:.
                    return Task.FromResult(UnknownAction("unknown_project_action:" + action));
            }
        }

        [McpServerTool(Name = "storyline_project", ReadOnly = false, Destructive = true, OpenWorld = false)]
        [Description("Staff-only project lifecycle and project-dialog actions. Actions: open, save, new, answerUnsavedChanges, answerMessageBox, answerMissingFonts.")]
        public Task<string> ToolDefinitionAsync(
            [Description("Project action: open, save, new, answerUnsavedChanges, answerMessageBox, or answerMissingFonts.")] string action,
            [Description("Path to a .story file. Required for action open.")] string path = null,
            [Description("Choice for answerUnsavedChanges: dontSave, save, or cancel. For answerMissingFonts, explicitly pass continue.")] string choice = "dontSave",
            [Description("DialogResult name for action answerMessageBox, such as OK, Cancel, Yes, or No.")] string dialogResult = null,
            CancellationToken cancellationToken = default)
        {
            // choice defaults to dontSave, so answerUnsavedChanges called without a choice sends
            // dontSave. answerMissingFonts would send that same dontSave unless continue is passed
            // explicitly.
            return InvokeAsync(JsonSerializer.SerializeToElement(new
            {
                action,
                path,
                choice,
                dialogResult
            }, JsonOptions), cancellationToken);
        }
    }
}
