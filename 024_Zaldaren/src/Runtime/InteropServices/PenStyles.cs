namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// The style bits of a GDI pen: line style, end caps, joins and geometric or cosmetic pen.
    /// </summary>
    public enum PenStyles : uint
    {
        PS_SOLID = 0x00000000,
        PS_ENDCAP_SQUARE = 0x00000100,
        PS_ENDCAP_FLAT = 0x00000200,
        PS_JOIN_BEVEL = 0x00001000,
        PS_JOIN_MITER = 0x00002000,
        PS_GEOMETRIC = 0x00010000
    }
}
