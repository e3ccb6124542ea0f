/*
 * Declares the settable default text and paragraph settings a placeholder carries: text style,
 * font name and style, capitalization, color, alignment, direction, shadow, zoom, line spacing and
 * its rule, margins and paragraph spacing.
 */
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;

namespace Zaldaren.Design.Shapes;

public interface IPlaceholderProperties
{
    ITextStyleRef DefaultTextStyle { get; set; }
    string DefaultFontName { get; set; }
    FontStyle DefaultFontStyle { get; set; }
    CapitalizationType DefaultCapitalizationType { get; set; }
    ThemeColor DefaultForeColor { get; set; }
    VerticalAlign DefaultVerticalAlign { get; set; }
    HorizontalAlign DefaultHorizontalAlign { get; set; }
    TextDirection DefaultTextDirection { get; set; }
    bool DefaultTextShadow { get; set; }
    bool DefaultZoom { get; set; }
    float DefaultLineSpacing { get; set; }
    LineSpacingRule DefaultLineSpacingRule { get; set; }
    float DefaultFirstLineMargin { get; set; }
    float DefaultLeadingMargin { get; set; }
    float DefaultSpacingBefore { get; set; }
    float DefaultSpacingAfter { get; set; }

    /// <summary>
    /// Font size has no property; it is read through GetDefaultFontSize and written through
    /// SetDefaultFontSize.
    /// </summary>
    float GetDefaultFontSize();
    void SetDefaultFontSize(float scaledFontSize);
}
