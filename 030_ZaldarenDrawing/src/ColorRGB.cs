namespace Zaldaren.Drawing;

/// <summary>
/// The red, green and blue bytes of a colour, taken from a GDI+ or a WPF colour; the input of
/// <see cref="ColorConverter.RGB2HSL"/>.
/// </summary>
public readonly struct ColorRGB
{
    public ColorRGB(byte r, byte g, byte b)
    {
        R = r;
        G = g;
        B = b;
    }

    public ColorRGB(System.Drawing.Color color)
        : this(color.R, color.G, color.B)
    {
    }

    public byte R { get; }

    public byte G { get; }

    public byte B { get; }

    public static implicit operator ColorRGB(System.Drawing.Color color) => new(color);

    public static implicit operator ColorRGB(System.Windows.Media.Color color) => new(color.R, color.G, color.B);
}
