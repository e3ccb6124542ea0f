using System;
using System.Collections.Generic;
using System.Threading;
namespace ElbeLia.AI.Chat;

/// <summary>
/// Records the tool call that paused the turn to await a client tool result, so execution can
/// resume from that position once the client returns. Keyed by the deferred tool-request id in
/// <see cref="IDeferredToolCallRegistry"/> rather than by agency, so it works across agent handoffs.
/// </summary>
internal sealed record DeferredToolCall(string UserMessage, string ToolName, string ToolArgumentsJson, ChatActivity InitialActivity);

/// <summary>
/// Registry of calls awaiting client tool results, keyed by deferred tool-request id.
/// </summary>
internal sealed class DeferredToolCallRegistry : IDeferredToolCallRegistry
{
    /// <summary>
    /// Ignoring case means a returned id still matches if the client changes the case of the GUID
    /// text.
    /// </summary>
    private readonly Dictionary<string, DeferredToolCall> callsById = new(StringComparer.OrdinalIgnoreCase);
    private readonly Lock gate = new();

    /// <inheritdoc cref="IDeferredToolCallRegistry.Register(DeferredToolCall)"/>
    public string Register(DeferredToolCall call)
    {
        ArgumentNullException.ThrowIfNull(call);
        // The registry creates the id itself, so callers cannot collide with an existing entry;
        // format "D" gives the hyphenated 36-character form.
        var id = Guid.NewGuid().ToString("D");
        lock (gate)
        {
            callsById[id] = call;
        }
        return id;
    }

    /// <inheritdoc cref="IDeferredToolCallRegistry.TryGet(String, out DeferredToolCall?)"/>
    public bool TryGet(string? id, out DeferredToolCall? call)
    {
        call = null;
        // Null or blank ids are turned away before locking, which also keeps a null key away from
        // the dictionary.
        if (string.IsNullOrWhiteSpace(id))
        {
            return false;
        }

        lock (gate)
        {
            return callsById.TryGetValue(id, out call);
        }
    }

    /// <summary>
    /// Clear all entries. Called when story context changes (e.g. start a new chat in a different story).
    /// </summary>
    public void Clear()
    {
        lock (gate)
        {
            callsById.Clear();
        }
    }
}
