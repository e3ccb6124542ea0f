namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// PARAFORMAT2.wEffects bits (the PFE_ values).
/// </summary>
public enum ParaFormatEffect : short
{
    RightToLeft = 0x0001,
}
