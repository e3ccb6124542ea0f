namespace Zaldaren.Watchdog;

/// <summary>
/// Summarizes the outcome of a watchdog crash-dump upload attempt.
/// </summary>
internal sealed record CrashDumpUploadResult(
    string Outcome,
    string? DumpId = null,
    int? HttpStatus = null,
    long ByteCount = 0,
    long CompressedBytes = 0,
    long DurationMs = 0,
    string? RequestId = null);
