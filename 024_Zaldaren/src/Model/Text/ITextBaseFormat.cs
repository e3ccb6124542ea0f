/*
 * Supplies the fallback formatting of a text body (font names and size, colors, caps, alignment,
 * shadow, line spacing and paragraph margins), the factory for theme styles, and a Changed event
 * for listeners.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Model.Text;

public interface ITextBaseFormat
{
    string DefaultFontName { get; }

    ITextStyleRef DefaultTextStyle { get; }
    IThemeTextStyleFactory ThemeTextStyleFactory { get; }

    string MajorFontName { get; }

    string MinorFontName { get; }
    float DefaultFontSize { get; }

    TextColor DefaultForeColor { get; }

    Color DefaultLinkColor { get; }

    FontStyle DefaultFontStyle { get; }

    bool DefaultSmallCaps { get; }

    bool DefaultAllCaps { get; }

    TextAlign DefaultTextAlign { get; }

    bool DefaultTextShadow { get; }

    float DefaultLineSpacing { get; }

    LineSpacingRule DefaultLineSpacingRule { get; }

    /// <summary>
    /// Turns a TextColor, the type DefaultForeColor uses, into a System.Drawing Color;
    /// DefaultLinkColor is already a Color and needs no such call.
    /// </summary>
    Color GetColor(TextColor textColor);

    float DefaultFirstLineMargin { get; }

    float DefaultLeadingMargin { get; }

    float DefaultSpacingBefore { get; }

    float DefaultSpacingAfter { get; }

    event EventHandler Changed;
}
