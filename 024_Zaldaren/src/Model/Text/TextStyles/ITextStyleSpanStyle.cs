/*
 * Holds the character settings of a text style: font, colors, underline, shadow, elevation,
 * spacing, kerning and display case; all but the FontFamily string are nullable values.
 */
using Zaldaren.Enums;

namespace Zaldaren.Model.Text.TextStyles;

public interface ITextStyleSpanStyle
{
    string FontFamily { get; set; }
    float? FontSize { get; set; }
    bool? FontIsBold { get; set; }
    bool? FontIsItalic { get; set; }
    bool? FontIsUnderline { get; set; }
    bool? FontIsStrikeout { get; set; }
    TextUnderlineStyle? UnderlineStyle { get; set; }
    TextColor? ForegroundColor { get; set; }
    TextColor? BackgroundColor { get; set; }
    /// <summary>
    /// UnderlineColor has no setter, unlike the other colors, so it can only be read here.
    /// </summary>
    TextColor? UnderlineColor { get; }
    TextColor? LinkColor { get; set; }
    TextStyleShadowStyle? Shadow { get; set; }
    Elevation? Elevation { get; set; }
    float? Spacing { get; set; }
    bool? IgnoreKerningTable { get; set; }
    TextCase? DisplayCase { get; set; }
}
