/*
 * Wraps the host operation authoring.invokeCommand, with both entry points reducing name, argsJson
 * and deferModal to one payload. The tool-definition method first turns its parameters into a
 * JsonElement, dropping nulls. That lets it follow the same path as raw arguments.
 */
using System.Text.Json;
using ModelContextProtocol.Server;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ElbeLia.Agent.Mcp;

[McpServerToolType]
internal sealed class InvokeCommandMcpTool(IAuthoringAgentHost host) : AuthoringAgentMcpToolBase(host), IAuthoringAgentMcpTool
{
    [McpServerTool(Name = "storyline_invoke_command", ReadOnly = false, Destructive = true, OpenWorld = false)]
    [System.ComponentModel.Description("Staff-only command escape hatch. Invokes a registered Storyline UI command by exact registration name.")]
    public Task<string> ToolDefinitionAsync(
        [System.ComponentModel.Description("Exact command registration name, such as RibbonNormalView.")] string name,
        [System.ComponentModel.Description("Optional raw JSON array of primitive command arguments.")] string? argsJson = null,
        [System.ComponentModel.Description("When true, schedules command execution on the UI queue for modal commands.")] bool? deferModal = null,
        CancellationToken cancellationToken = default)
        => InvokeAsync(JsonSerializer.SerializeToElement(new { name, argsJson, deferModal }, JsonOptions), cancellationToken);

    public Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
        => ExecuteOperationJsonContentAsync(
            "authoring.invokeCommand",
            BuildInvokeCommandPayloadJson(arguments),
            cancellationToken);

    /// <summary>
    /// Always returns a JSON object, at least {}, unlike BuildPayload. For example,
    /// {"name":"RibbonNormalView","argsJson":"[1,\"a\"]","deferModal":true} becomes
    /// {"name":"RibbonNormalView","args":[1,"a"],"deferModal":true}.
    /// </summary>
    private static string? BuildInvokeCommandPayloadJson(JsonElement arguments)
    {
        var payload = new Dictionary<string, object?>();
        var name = GetString(arguments, "name");
        if (name is not null)
        {
            payload["name"] = name;
        }

        var argsJson = GetString(arguments, "argsJson");
        // The args string is parsed into real JSON, so malformed text throws JsonException and no
        // host call is made; blank text is skipped.
        if (!string.IsNullOrWhiteSpace(argsJson))
        {
            using var argsDocument = JsonDocument.Parse(argsJson);
            payload["args"] = argsDocument.RootElement.Clone();
        }

        JsonElement deferModalElement = default;
        // Only a JSON boolean counts; a string such as "true" is ignored rather than converted.
        var hasDeferModal = arguments.ValueKind == JsonValueKind.Object &&
            arguments.TryGetProperty("deferModal", out deferModalElement) &&
            deferModalElement.ValueKind is JsonValueKind.True or JsonValueKind.False;
        if (hasDeferModal)
        {
            payload["deferModal"] = deferModalElement.GetBoolean();
        }

        return JsonSerializer.Serialize(payload, JsonOptions);
    }
}
