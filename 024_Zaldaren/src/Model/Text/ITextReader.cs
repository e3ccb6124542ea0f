/*
 * Defines autofit policies and the read-and-layout contract of a text body: loading RTF or state,
 * selection, wrapping, scrolling, layout bounds, alignment, font metrics and font fallback.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Translation;

namespace Zaldaren.Model.Text;

/// <summary>
/// The first eight members get values 0 to 7 and the rest are aliases, so Grow equals ResizeShape
/// (2); since Enum.ToString may give any name sharing a value, compare values rather than names.
/// </summary>
public enum TextAutofit
{
    None,
    ShrinkText,
    ResizeShape,
    FitHeight,
    Client,
    ShrinkTextAndParagraphMetrics,
    // Leaves the text and the shape as they are.
    NoChange,
    // Widens the shape to fit the text.
    ResizeWidth,

    // Other names the callers give the policies.
    ShrinkTextOnOverflow = ShrinkText,
    ShrinkOnOverflow = ShrinkText,
    Shrink = ShrinkText,
    Size = ShrinkText,
    ShrinkTextToFit = ShrinkTextAndParagraphMetrics,
    ResizeShapeToFitText = ResizeShape,
    ShapeToFit = ResizeShape,
    Both = ResizeShape,
    Resize = ResizeShape,
    Grow = ResizeShape,
    Break = ResizeShape,
    ResizeShapeWidthToFitText = ResizeWidth,
    ShapeToFitWidth = ResizeWidth,
    Height = FitHeight,
    Lock = NoChange,
    Unbounded = Client
}

public interface ITextReader : IDisposable
{
    ITextDocument Document { get; }
    string Rtf { get; set; }
    TextAutofit Autofit { get; set; }
    bool Wrap { get; set; }
    bool ScrollOnOverflow { get; set; }
    bool HasScrollBars { get; }
    Rectangle LayoutBounds { get; set; }
    Rectangle MinimumLayoutBounds { get; set; }
    /// <summary>
    /// Occupied is a RectangleF, while LayoutBounds and MinimumLayoutBounds are integer Rectangles.
    /// </summary>
    RectangleF Occupied { get; }

    int LineCount { get; }

    VerticalAlign VerticalAlignment { get; set; }

    /// <summary>
    /// stateOrRtf may be null and holds either RTF or a saved state string; both style factories
    /// default to null.
    /// </summary>
    void LoadRtfOrState(string? stateOrRtf, ITextStyleFactory? textStyleFactory = null,
        IThemeTextStyleFactory themeTextStyleFactory = null);

    void SelectAll();
    void Select(int selectionStart, int selectionLength);
    TextDirection TextDirection { get; set; }
    void ExpandWidthToFitHeight(int height, int maxWidth);
    FontMetrics GetFontMetrics(string fontFamily, FontStyle fontStyle, double fontSize);

    void UpdateLayout();

    float LayoutScale { get; }

    /// <summary>
    /// Takes a document state string and returns a string; analytics is optional and may be null.
    /// </summary>
    string ProcessFontFallback(string documentState, FontFallbackAnalytics? analytics = null);
}
