using System;
using System.Drawing;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Drawing.Text;

/// <summary>
/// A font as GDI creates it: family, size in points, style and character set, with the quality,
/// mapping mode and precision GDI is asked for. Two fonts are equal when family, size and style
/// match. The handle it hands out belongs to it.
/// </summary>
public partial class GdiFont : IDisposable
{
    private readonly Font font;
    private IntPtr handle;
    private readonly int weight;

    public GdiFont(string familyName, float emSize, FontStyle style = FontStyle.Regular, int gdiCharSet = 1,
        FontQuality quality = FontQuality.Default, MapMode mapMode = MapMode.Text, FontPrecision precision = FontPrecision.Default, int weight = 0)
    {
        font = new Font(familyName, emSize, style, GraphicsUnit.Point, (byte)gdiCharSet);
        this.weight = weight;
        Quality = quality;
        MapMode = mapMode;
        Precision = precision;
    }

    /// <summary>
    /// The same font in another style.
    /// </summary>
    public GdiFont(GdiFont other, FontStyle style)
        : this(other.Name, other.SizeInPoints, style, other.GdiCharSet, other.Quality, other.MapMode, other.Precision)
    {
    }

    public string Name => font.Name;

    /// <summary>
    /// The face name with the weight and slant it is asked in, e.g. "Arial Bold Italic".
    /// </summary>
    public string FullName => Name + (Bold ? " Bold" : string.Empty) + (Italic ? " Italic" : string.Empty);

    public FontFamily FontFamily => font.FontFamily;

    public float Size => font.Size;

    public float SizeInPoints => font.SizeInPoints;

    public GraphicsUnit Unit => font.Unit;

    public FontStyle Style => font.Style;

    public bool Bold => font.Bold;

    public bool Italic => font.Italic;

    public byte GdiCharSet => font.GdiCharSet;

    public byte CharSet => font.GdiCharSet;

    /// <summary>
    /// The GDI weight (LOGFONT.lfWeight): the one asked for, else 700 for bold and 400 for regular.
    /// </summary>
    public int Weight => weight != 0 ? weight : Bold ? (int)FontWeight.Bold : (int)FontWeight.Normal;

    public FontQuality Quality { get; }

    public MapMode MapMode { get; }

    public FontPrecision Precision { get; }

    /// <summary>
    /// The font's own HFONT, made on first use and kept until the font is disposed.
    /// </summary>
    public IntPtr Handle => handle != IntPtr.Zero ? handle : handle = CreateFont();

    /// <summary>
    /// A new HFONT for this font; the caller owns it.
    /// </summary>
    public IntPtr CreateFont() => font.ToHfont();

    public static GdiFont FromFont(Font font) =>
        new GdiFont(font.Name, font.SizeInPoints, font.Style, font.GdiCharSet);

    public Font ToFont() => (Font)font.Clone();

    /// <summary>
    /// The font as a GDI LOGFONT: its height in screen pixels (negative, so it is the character
    /// height), weight, style, character set, precision, quality and face name.
    /// </summary>
    public LOGFONT ToLogFont()
    {
        using var graphics = Graphics.FromHwnd(IntPtr.Zero);
        return new LOGFONT
        {
            lfHeight = -(int)Math.Round(SizeInPoints * graphics.DpiY / 72f),
            lfWeight = Weight,
            lfItalic = (byte)(Italic ? 1 : 0),
            lfUnderline = (byte)(font.Underline ? 1 : 0),
            lfStrikeOut = (byte)(font.Strikeout ? 1 : 0),
            lfCharSet = GdiCharSet,
            lfOutPrecision = (byte)Precision,
            lfQuality = (byte)Quality,
            lfFaceName = Name
        };
    }

    public bool Equals(GdiFont other) =>
        other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase) && SizeInPoints == other.SizeInPoints && Style == other.Style;

    public override bool Equals(object obj) => Equals(obj as GdiFont);

    public override int GetHashCode() => (StringComparer.OrdinalIgnoreCase.GetHashCode(Name) * 397 ^ SizeInPoints.GetHashCode()) * 397 ^ (int)Style;

    public override string ToString() => $"{Name}, {SizeInPoints}pt, {Style}";

    public void Dispose()
    {
        handle = IntPtr.Zero;
        font.Dispose();
    }
}
