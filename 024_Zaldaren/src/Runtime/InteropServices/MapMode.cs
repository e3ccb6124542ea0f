namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The GDI mapping modes the code names (SetMapMode); in MM_TEXT one logical unit is one pixel.
/// </summary>
public enum MapMode
{
    MM_TEXT = 1,
    Text = MM_TEXT,
    Pixels = MM_TEXT,
}
