using System;
using System.Threading;

namespace Zaldaren.Diagnostics;

/// <summary>
/// Marks the work of the telemetry export on its async flow, so that the export's own HTTP calls
/// can be told apart from the program's.
/// </summary>
internal static class TelemetryExportScope
{
    private static readonly AsyncLocal<bool> active = new();

    /// <summary>
    /// Whether the current flow is exporting telemetry.
    /// </summary>
    public static bool IsActive => active.Value;

    /// <summary>
    /// Sets the mark for the flow until the returned scope is disposed.
    /// </summary>
    public static IDisposable Begin(bool export)
    {
        var previous = active.Value;
        active.Value = export;
        return new Scope(previous);
    }

    private sealed class Scope(bool previous) : IDisposable
    {
        public void Dispose() => active.Value = previous;
    }
}
