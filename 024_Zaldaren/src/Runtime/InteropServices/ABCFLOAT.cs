/*
 * Holds a glyph's three float widths, in field order A, B, C.
 */
namespace Zaldaren.Runtime.InteropServices;

public struct ABCFLOAT
{
    public float A;
    public float B;
    public float C;
}
