using System;
using System.Drawing;

namespace Zaldaren.Drawing;

/// <summary>
/// A font whose size does not follow the screen's scaling: the Metro look gives its sizes in
/// pixels, and a pixel font keeps that size on every screen. It stands wherever a
/// <see cref="Font"/> is taken (it converts to one) and owns the font it made.
/// </summary>
public sealed class DeviceIndependentFont : IDisposable
{
    private readonly Font font;

    /// <summary>
    /// Creates the font. A family that is not installed is replaced by the fallback family when
    /// one is named, else by the system's default. With <paramref name="synthesizeBold"/> set the
    /// text is drawn bold from the regular face; <paramref name="TextAntiAliasing"/> asks for the
    /// text to be drawn anti-aliased.
    /// </summary>
    public DeviceIndependentFont(string familyName, float emSize, FontStyle style = FontStyle.Regular,
        GraphicsUnit unit = GraphicsUnit.Point, byte gdiCharSet = 1, string fallbackFamilyName = null,
        bool synthesizeBold = false, bool TextAntiAliasing = false)
    {
        string name = familyName;
        if (fallbackFamilyName != null && !IsInstalled(familyName))
            name = fallbackFamilyName;

        SynthesizeBold = synthesizeBold;
        this.TextAntiAliasing = TextAntiAliasing;
        font = new Font(name, emSize, synthesizeBold ? style | FontStyle.Bold : style, unit, gdiCharSet);
    }

    private DeviceIndependentFont(Font font)
    {
        this.font = font;
    }

    private static bool IsInstalled(string familyName)
    {
        foreach (FontFamily family in FontFamily.Families)
        {
            if (string.Equals(family.Name, familyName, StringComparison.OrdinalIgnoreCase))
                return true;
        }
        return false;
    }

    /// <summary>A font of the same family, size and unit as the given one, in another style.</summary>
    public static DeviceIndependentFont FromFont(Font prototype, FontStyle style)
    {
        return new DeviceIndependentFont(new Font(prototype, style));
    }

    /// <summary>Whether bold is drawn from the regular face.</summary>
    public bool SynthesizeBold { get; }

    /// <summary>Whether text in this font is to be drawn anti-aliased.</summary>
    public bool TextAntiAliasing { get; }

    /// <summary>The font this one stands for.</summary>
    public Font Font => font;

    public string Name => font.Name;

    public float Size => font.Size;

    public float SizeInPoints => font.SizeInPoints;

    public FontStyle Style => font.Style;

    public GraphicsUnit Unit => font.Unit;

    public int Height => font.Height;

    public FontFamily FontFamily => font.FontFamily;

    public static implicit operator Font(DeviceIndependentFont font) => font?.font;

    public void Dispose()
    {
        font.Dispose();
    }
}
