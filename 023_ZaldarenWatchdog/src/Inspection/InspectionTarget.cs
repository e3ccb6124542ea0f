namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// What the watchdog points an inspection at: either a live operating-system process to attach to — non-intrusively — or a minidump
/// file that was already written.
/// </summary>
internal sealed record InspectionTarget
{
    /// <summary>
    /// Private, so only Live and Dump create targets, and exactly one of the id and the path is
    /// set.
    /// </summary>
    private InspectionTarget(int? processId, string? dumpPath)
    {
        ProcessId = processId;
        DumpPath = dumpPath;
    }

    /// <summary>The watched process's id, when the target is a live process; otherwise null.</summary>
    public int? ProcessId { get; }

    /// <summary>The path of an already-written minidump, when the target is a dump file; otherwise null.</summary>
    public string? DumpPath { get; }

    /// <summary>True when the target is a live process.</summary>
    public bool IsLive => ProcessId is not null && DumpPath is null;

    /// <summary>Targets a live process by its operating-system id. The process is read without pausing or writing to it.</summary>
    public static InspectionTarget Live(int processId) => new(processId, null);

    /// <summary>Targets a minidump file that has already been written.</summary>
    public static InspectionTarget Dump(string dumpPath) => new(null, dumpPath);

    /// <summary>
    /// Shows the pid or the words "dump file"; the dump path never appears in this text.
    /// </summary>
    public override string ToString() => IsLive ? $"pid {ProcessId}" : "dump file";
}
