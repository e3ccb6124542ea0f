using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// One glyph of a vector text run: its advance, index, character code and y offset (pixels).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct VECTOR_GLYPH
{
    public float advance;
    public int index;
    public char code;
    public float yoffset;

    public VECTOR_GLYPH(float advance, int index, char code, float yoffset)
    {
        this.advance = advance;
        this.index = index;
        this.code = code;
        this.yoffset = yoffset;
    }
}
