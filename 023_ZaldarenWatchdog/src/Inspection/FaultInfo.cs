namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Structured details of a fault, read from an ETW record of the same fault, which carries details
/// the exception record itself doesn't include — notably <see cref="FaultingAddress"/>.
/// </summary>
internal sealed record FaultInfo
{
    public uint ExceptionCode { get; init; }

    public string? ExceptionCodeName { get; init; }

    /// <summary>
    /// Null when the record carries no address.
    /// </summary>
    public ulong? FaultingAddress { get; init; }

    /// <summary>"read", "write" or "execute".</summary>
    public string? AccessType { get; init; }

    /// <summary>The OS thread whose context the fault record carries.</summary>
    public int FaultingOsThreadId { get; init; }

    public string? FaultingModule { get; init; }

    /// <summary>
    /// Offset from the faulting module's load base; for example, an address 0x12345 past that base
    /// gives 0x12345.
    /// </summary>
    public ulong FaultingRva { get; init; }
}
