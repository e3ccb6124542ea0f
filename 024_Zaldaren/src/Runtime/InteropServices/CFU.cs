namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The rich edit underline types (CHARFORMAT2's underline-type byte).
/// </summary>
public static class CFU
{
    public const byte UNDERLINE = 1;
    public const byte UNDERLINEDOUBLE = 3;
}
