/*
 * Gives MCP tools two routes to the authoring host: a typed payload serialized to JSON first, or a
 * raw JSON string passed through as is. Both routes wrap the operation id and payload in an
 * AgentOperationRequest. The Content variants then serialize the host's AgentOperationResult back
 * into the JSON string that tools return. Static helpers read optional fields from loosely typed
 * tool arguments. The second base class serves tools that need no host.
 */
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ElbeLia.Agent.Mcp;

internal abstract class AuthoringAgentMcpToolBase(IAuthoringAgentHost host)
{
    /// <summary>
    /// Every tool here uses these options for both payloads and results, and null properties are
    /// left out, so new { gallery = "transition", itemId = (string?)null } serializes as
    /// {"gallery":"transition"}.
    /// </summary>
    internal static readonly JsonSerializerOptions JsonOptions = new()
    {
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
    };

    /// <summary>Invokes an operation using a typed payload.</summary>
    protected Task<AgentOperationResult> ExecuteOperationAsync(
        string operationId,
        object? payload,
        CancellationToken cancellationToken)
        => ExecuteOperationJsonAsync(
            operationId,
            payload is null ? null : JsonSerializer.Serialize(payload, JsonOptions),
            cancellationToken);

    /// <summary>
    /// Passes payloadJson on unchanged. The typed overload above maps a null payload to null here
    /// rather than to the JSON text null.
    /// </summary>
    protected Task<AgentOperationResult> ExecuteOperationJsonAsync(
        string operationId,
        string? payloadJson,
        CancellationToken cancellationToken)
        => host.ExecuteOperationAsync(
            new AgentOperationRequest { OperationId = operationId, PayloadJson = payloadJson },
            cancellationToken);

    protected Task<SnapshotResponse> GetEditorSnapshotFromHostAsync(CancellationToken cancellationToken)
        => host.GetEditorSnapshotAsync(cancellationToken);

    protected async Task<string> ExecuteOperationContentAsync(
        string operationId,
        object? payload,
        CancellationToken cancellationToken)
    {
        var result = await ExecuteOperationAsync(operationId, payload, cancellationToken).ConfigureAwait(false);
        return JsonSerializer.Serialize(result, JsonOptions);
    }

    protected async Task<string> ExecuteOperationJsonContentAsync(
        string operationId,
        string? payloadJson,
        CancellationToken cancellationToken)
    {
        var result = await ExecuteOperationJsonAsync(operationId, payloadJson, cancellationToken).ConfigureAwait(false);
        return JsonSerializer.Serialize(result, JsonOptions);
    }

    /// <summary>
    /// Copies only the listed names that are present and not JSON null, cloning each value. For
    /// {"gallery":"transition","itemId":null} with names gallery, itemId and optionId it returns
    /// {"gallery":"transition"}. It returns null when nothing is found or arguments is not an
    /// object.
    /// </summary>
    internal static string? BuildPayload(JsonElement arguments, params string[] names)
    {
        var payload = new Dictionary<string, object?>();
        foreach (var name in names)
        {
            if (arguments.ValueKind == JsonValueKind.Object &&
                arguments.TryGetProperty(name, out var value) &&
                value.ValueKind != JsonValueKind.Null)
            {
                payload[name] = value.Clone();
            }
        }

        return payload.Count == 0
            ? null
            : JsonSerializer.Serialize(payload, JsonOptions);
    }

    /// <summary>
    /// Absent, null and non-object arguments all give null. A present value that is not a JSON
    /// string makes GetString throw InvalidOperationException.
    /// </summary>
    internal static string? GetString(JsonElement arguments, string name)
    {
        if (arguments.ValueKind != JsonValueKind.Object ||
            !arguments.TryGetProperty(name, out var value) ||
            value.ValueKind == JsonValueKind.Null)
        {
            return null;
        }

        return value.GetString();
    }

    /// <summary>
    /// Builds the failure result locally, without calling the host, in the same serialized shape
    /// that host results take.
    /// </summary>
    internal static string UnknownAction(string failureCode)
        => JsonSerializer.Serialize(new AgentOperationResult
        {
            Succeeded = false,
            FailureCode = failureCode
        }, JsonOptions);
}

/// <summary>
/// Base for tools that answer from local data and take no host; InvokeAsync is the only member they
/// must supply.
/// </summary>
internal abstract class AuthoringAgentStaticMcpToolBase : IAuthoringAgentMcpTool
{
    public abstract Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken);
}
