namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Human-readable names for the exception codes that show up in renderer crash investigations.
/// Unknown codes simply don't resolve.
/// </summary>
internal static class FaultCodeNames
{
    /// <summary>
    /// Keys are uint, so codes with the top bit set fit as written; a signed HRESULT must be
    /// converted to uint before lookup.
    /// </summary>
    private static readonly Dictionary<uint, string> Names = new()
    {
        [0x80000003] = "STATUS_BREAKPOINT",
        [0xC0000005] = "STATUS_ACCESS_VIOLATION",
        [0xC000001D] = "STATUS_ILLEGAL_INSTRUCTION",
        [0xC0000025] = "STATUS_NONCONTINUABLE_EXCEPTION",
        [0xC000008C] = "STATUS_ARRAY_BOUNDS_EXCEEDED",
        [0xC0000094] = "STATUS_INTEGER_DIVIDE_BY_ZERO",
        [0xC00000FD] = "STATUS_STACK_OVERFLOW",
        [0xC0000374] = "STATUS_HEAP_CORRUPTION",
        [0xC0000409] = "STATUS_STACK_BUFFER_OVERRUN",
        [0xC0000602] = "STATUS_FAIL_FAST_EXCEPTION",
        [0x80131506] = "COR_E_EXECUTIONENGINE",
        [0x80131623] = "COR_E_FAILFAST",
        [0xE0434352] = "CLR_UNHANDLED_EXCEPTION",
    };

    /// <summary>
    /// Null means the code isn't listed here, not that it is invalid.
    /// </summary>
    public static string? TryGetName(uint code) => Names.TryGetValue(code, out var name) ? name : null;
}
