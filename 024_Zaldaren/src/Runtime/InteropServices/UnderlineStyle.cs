namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The underline types of a rich edit character format (the low nibble of bUnderlineType; the
/// high nibble holds the <see cref="UnderlineColor"/>).
/// </summary>
public enum UnderlineStyle : byte
{
    None = 0,
    Single = 1,
    CFU_UNDERLINE = Single,
    DOUBLE = 3,
    Wave = 8,
    CFU_UNDERLINETHICK = 9,
    Mask = 0x0F,
}
