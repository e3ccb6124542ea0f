namespace Zaldaren.Watchdog.Inspection;

/// <summary>A loaded module within the inspected process.</summary>
internal sealed record InspectedModule(
    string Name,
    ulong BaseAddress,
    long Size,
    string? Version = null,
    string? PdbSignature = null);
