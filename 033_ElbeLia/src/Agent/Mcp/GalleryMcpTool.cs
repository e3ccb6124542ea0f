/*
 * Maps the gallery actions snapshot and select to host operation ids and sends gallery, itemId and
 * optionId as the payload. The two entry points repeat the same action switch, so a new action has
 * to be added to both.
 */
using System.Text.Json;
using ModelContextProtocol.Server;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.Agent.Mcp;

[McpServerToolType]
internal sealed class GalleryMcpTool(IAuthoringAgentHost host) : AuthoringAgentMcpToolBase(host), IAuthoringAgentMcpTool
{
    [McpServerTool(Name = "storyline_gallery", ReadOnly = false, Destructive = false, OpenWorld = false)]
    [System.ComponentModel.Description("Staff-only gallery adapter. Actions: snapshot or select. Currently supports gallery=transition.")]
    public async Task<string> ToolDefinitionAsync(
        [System.ComponentModel.Description("Gallery action: snapshot or select.")] string action,
        [System.ComponentModel.Description("Gallery id. Currently supports transition.")] string gallery,
        [System.ComponentModel.Description("Stable item id for action select, such as Split, Fade, or None for transition gallery.")] string? itemId = null,
        [System.ComponentModel.Description("Optional stable option id for action select, such as VerticalOut for Split transition.")] string? optionId = null,
        CancellationToken cancellationToken = default)
    {
        // Example: action select, gallery transition and itemId Split give
        // authoring.gallery.select with {"gallery":"transition","itemId":"Split"}; a null optionId
        // is dropped by JsonOptions.
        var operationId = action switch
        {
            "snapshot" => "authoring.gallery.snapshot",
            "select" => "authoring.gallery.select",
            _ => null
        };

        // Unrecognised actions stop here, so the host never sees them.
        if (operationId is null)
        {
            return UnknownAction("unknown_gallery_action:" + action);
        }

        var result = await ExecuteOperationAsync(
            operationId,
            new { gallery, itemId, optionId },
            cancellationToken).ConfigureAwait(false);
        return JsonSerializer.Serialize(result, JsonOptions);
    }

    public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
    {
        var action = GetString(arguments, "action");
        var operationId = action switch
        {
            "snapshot" => "authoring.gallery.snapshot",
            "select" => "authoring.gallery.select",
            _ => null
        };

        if (operationId is null)
        {
            return Task.FromResult(UnknownAction("unknown_gallery_action:" + action));
        }

        // Unlike the typed path, this payload is built from the raw arguments and is null when
        // none of the three fields is present.
        return ExecuteOperationJsonContentAsync(
            operationId,
            BuildPayload(arguments, "gallery", "itemId", "optionId"),
            cancellationToken);
    }
}
