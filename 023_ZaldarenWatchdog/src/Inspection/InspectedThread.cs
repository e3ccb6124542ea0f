using System.Collections.Immutable;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// One thread of the inspected process, reduced to the fields the crash bundle reports.
/// </summary>
internal sealed record InspectedThread
{
    /// <summary>
    /// Zero is what a provider that never sets an id leaves here; nothing in this record rejects
    /// it.
    /// </summary>
    public int OsThreadId { get; init; }

    public int ManagedThreadId { get; init; }

    /// <summary>
    /// Set explicitly so a provider that never classifies its threads reports them as Unknown,
    /// whatever the enum's default value names.
    /// </summary>
    public WatchdogThreadKind Kind { get; init; } = WatchdogThreadKind.Unknown;

    public bool IsBackground { get; init; }

    /// <summary>The number of monitor locks this thread owns, when the provider reports it.</summary>
    public int? LockCount { get; init; }

    /// <summary>The type name of the exception the thread was last throwing, when there was one.</summary>
    public string? CurrentException { get; init; }

    /// <summary>The thread's stack, top frame first.</summary>
    public IReadOnlyList<InspectedFrame> Frames { get; init; } = [];

    /// <summary>
    /// The frames that identify this thread's work, for deduplication. A provider that knows the thread's <em>user</em> stack
    /// separately from its kernel transitions or an await chain puts the user stack here; otherwise this is the whole stack. Runtime
    /// support frames are excluded from signatures.
    /// </summary>
    public required IReadOnlyList<InspectedFrame> SignatureFrames { get; init; }

    /// <summary>True when the thread has at least one non-runtime frame, so it is worth reading.</summary>
    public bool HasUsableStack => Frames.Any(frame => frame.Kind is not StackFrameKind.Runtime);
}
