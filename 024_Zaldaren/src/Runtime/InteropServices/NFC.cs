namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Flags of PARAFORMAT2.wNumberingStyle.
/// </summary>
public static class NFC
{
    /// <summary>PFNS_NEWNUMBER: start the list at wNumberingStart instead of continuing one.</summary>
    public const int NEW_NUMBERS = 0x8000;
}
