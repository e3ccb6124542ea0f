using System.Drawing;

namespace Zaldaren.Drawing;

public static class ColorExtensions
{
    /// <summary>
    /// The colour as one RGB integer, red in the high byte: 0xRRGGBB (alpha dropped).
    /// </summary>
    public static int ToRgb(this Color color)
    {
        return (color.R << 16) | (color.G << 8) | color.B;
    }
}
