/*
 * Mutable text-run style whose nullable fields mean "not specified", compared and hashed by value
 * so that equal styles match and can serve as dictionary or set keys.
 */
using System;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;

public sealed class SpanStyle
{
    public string FontFamily;
    public FontThemeType FontThemeType = FontThemeType.None;
    public float? FontSize;
    public bool? FontIsBold;
    public bool? FontIsItalic;
    public bool? FontIsUnderline;
    public bool? FontIsStrikeout;

    public SpanStyleListType ListType;

    /// <summary>
    /// Reference equality returns early; any other object must be a SpanStyle to reach the
    /// field-by-field comparison.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        return obj is SpanStyle other && Equals(other);
    }

    public bool Equals(SpanStyle other)
    {
        if (other is null)
        {
            return false;
        }

        // The string uses ordinal == and each nullable field equals null only when the other is
        // also null, so a bold flag of false differs from an unset one.
        return
            FontFamily == other.FontFamily &&
            FontThemeType == other.FontThemeType &&
            FontSize == other.FontSize &&
            FontIsBold == other.FontIsBold &&
            FontIsItalic == other.FontIsItalic &&
            FontIsUnderline == other.FontIsUnderline &&
            FontIsStrikeout == other.FontIsStrikeout &&
            ListType == other.ListType;
    }

    /// <summary>
    /// Fields are combined by multiplying by 397 and XORing inside unchecked, so overflow wraps
    /// instead of throwing; an unset field adds 0, as false does. The hash depends on every mutable
    /// field, so a style must not be changed while it is a key.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = FontFamily?.GetHashCode(StringComparison.Ordinal) ?? 0;
            hashCode = (hashCode * 397) ^ (int)FontThemeType;
            hashCode = (hashCode * 397) ^ (FontSize.HasValue
                ? FontSize.GetValueOrDefault().GetHashCode()
                : 0);
            hashCode = (hashCode * 397) ^ (FontIsBold.HasValue
                ? FontIsBold.GetValueOrDefault().GetHashCode()
                : 0);
            hashCode = (hashCode * 397) ^ (FontIsItalic.HasValue
                ? FontIsItalic.GetValueOrDefault().GetHashCode()
                : 0);
            hashCode = (hashCode * 397) ^ (FontIsUnderline.HasValue
                ? FontIsUnderline.GetValueOrDefault().GetHashCode()
                : 0);
            hashCode = (hashCode * 397) ^ (FontIsStrikeout.HasValue
                ? FontIsStrikeout.GetValueOrDefault().GetHashCode()
                : 0);
            hashCode = (hashCode * 397) ^ (int)ListType;

            return hashCode;
        }
    }
}
