using System;
using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// A font record key; two keys are equal when face (ignoring case), character set, size and
/// style are.
/// </summary>
[Serializable]
public sealed class FontRecordKey : IFontRecordKey, IEquatable<FontRecordKey>
{
    public FontRecordKey(string fontName, uint charSet, float fontSizePixels, FontStyle fontStyle)
    {
        FontName = fontName;
        CharSet = charSet;
        FontSizePixels = fontSizePixels;
        FontStyle = fontStyle;
    }

    public string FontName { get; }

    public uint CharSet { get; }

    public float FontSizePixels { get; }

    public FontStyle FontStyle { get; }

    public bool Equals(FontRecordKey other) =>
        other != null && string.Equals(FontName, other.FontName, StringComparison.OrdinalIgnoreCase) && CharSet == other.CharSet &&
        FontSizePixels.Equals(other.FontSizePixels) && FontStyle == other.FontStyle;

    public override bool Equals(object obj) => Equals(obj as FontRecordKey);

    public override int GetHashCode() =>
        ((StringComparer.OrdinalIgnoreCase.GetHashCode(FontName ?? string.Empty) * 397 ^ (int)CharSet) * 397 ^ FontSizePixels.GetHashCode()) * 397 ^ (int)FontStyle;
}
