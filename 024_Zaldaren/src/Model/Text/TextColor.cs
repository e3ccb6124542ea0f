using System;
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Model.Text;

/// <summary>
/// A text colour: either a custom colour (ThemeColorType.CustomColor with its Color) or a theme
/// colour slot with a graduation, which the colour factory of the document resolves. The default
/// value has ThemeColorType.None and means no colour.
/// </summary>
[Serializable]
public readonly struct TextColor : IEquatable<TextColor>
{
    public TextColor(Color color)
    {
        Color = color;
        ThemeColorType = ThemeColorType.CustomColor;
        ThemeColorGraduation = 0;
    }

    public TextColor(ThemeColorType themeColorType, byte themeColorGraduation = 0)
    {
        Color = Color.Empty;
        ThemeColorType = themeColorType;
        ThemeColorGraduation = themeColorGraduation;
    }

    /// <summary>
    /// Reads the colour that CreateXElement wrote: its theme slot, graduation and, for a custom
    /// colour, its ARGB value.
    /// </summary>
    public TextColor(XElement element, IXContext context)
    {
        ThemeColorType = Enum.TryParse((string)element?.Attribute("type"), out ThemeColorType type) ? type : ThemeColorType.None;
        ThemeColorGraduation = (byte?)(int?)element?.Attribute("grad") ?? 0;
        var argb = (string)element?.Attribute("argb");
        Color = string.IsNullOrEmpty(argb) ? Color.Empty : Color.FromArgb(int.Parse(argb, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The custom colour; Color.Empty for a theme colour.
    /// </summary>
    public Color Color { get; }

    public ThemeColorType ThemeColorType { get; }

    public byte ThemeColorGraduation { get; }

    /// <summary>
    /// True when no colour is held: neither a theme slot nor a set custom colour.
    /// </summary>
    public bool IsEmpty => (ThemeColorType == ThemeColorType.None || ThemeColorType == ThemeColorType.CustomColor) && Color.IsEmpty;

    public static implicit operator TextColor(Color color) => new TextColor(color);

    /// <summary>The colour as an element: its theme slot, graduation and custom colour.</summary>
    public XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = new XElement(name,
            new XAttribute("type", ThemeColorType),
            new XAttribute("grad", ThemeColorGraduation));
        if (!Color.IsEmpty)
        {
            element.Add(new XAttribute("argb", Color.ToArgb().ToString("X8", CultureInfo.InvariantCulture)));
        }

        return element;
    }

    public static bool operator ==(TextColor left, TextColor right) => left.Equals(right);

    public static bool operator !=(TextColor left, TextColor right) => !left.Equals(right);

    public bool Equals(TextColor other) =>
        ThemeColorType == other.ThemeColorType && ThemeColorGraduation == other.ThemeColorGraduation && Color.ToArgb() == other.Color.ToArgb() && Color.IsEmpty == other.Color.IsEmpty;

    public override bool Equals(object obj) => obj is TextColor other && Equals(other);

    public override int GetHashCode() => ((int)ThemeColorType * 397 ^ ThemeColorGraduation) * 397 ^ Color.ToArgb();

    public override string ToString() =>
        ThemeColorType == ThemeColorType.CustomColor ? Color.ToString() : $"{ThemeColorType},{ThemeColorGraduation}";
}
