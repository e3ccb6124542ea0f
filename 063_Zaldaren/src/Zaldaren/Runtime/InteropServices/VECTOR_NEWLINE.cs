using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// One run of vector text: its glyph count, position and size in pixels.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct VECTOR_NEWLINE
{
    public int charcount;
    public float xpos;
    public float ypos;
    public float width;
    public float height;

    public VECTOR_NEWLINE(int charcount, float xpos, float ypos, float width, float height)
    {
        this.charcount = charcount;
        this.xpos = xpos;
        this.ypos = ypos;
        this.width = width;
        this.height = height;
    }
}
