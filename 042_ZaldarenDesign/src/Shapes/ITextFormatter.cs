/*
 * Contract for the object that holds and formats a shape's text: default font and paragraph
 * settings, alignment, direction, shadow, autofit, margins, layout bounds and theme colors.
 * Through its base interfaces it also takes part in undo history, serialization and font mapping.
 * Text is changed through SetEditText or PlainText, with NotifyEditing and NotifyEdited around
 * edits. Observers learn of changes through the appearance, location, editing-state, paint and
 * text events.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Translation;
using Zaldaren.Undo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Shapes;

public interface ITextFormatter : IHistoryData, ISerializable, ITextFontMapper
{
    ShapeLayer Layer { get; }

    float Rotation { get; set; }

    IShapeCollection Shapes { get; }
    bool IsEditing { get; set; }

    float GetDefaultFontSize();
    GdiFont DefaultFont { get; set; }
    float DefaultLineSpacing { get; set; }
    LineSpacingRule DefaultLineSpacingRule { get; set; }
    float DefaultFirstLineMargin { get; set; }
    float DefaultLeadingMargin { get; set; }
    float DefaultSpacingBefore { get; set; }
    float DefaultSpacingAfter { get; set; }
    CapitalizationType DefaultCapitalizationType { get; set; }
    ITextStyleRef DefaultTextStyle { get; set; }
    string DefaultFontName { get; set; }
    ThemeColor DefaultForeColor { get; set; }
    IThemeColors ThemeColors { get; }
    ThemeColorScheme ColorScheme { get; }
    ISlideBase Slide { get; }
    HorizontalAlign DefaultHorizontalAlign { get; set; }
    HorizontalAlign HorizontalAlign { get; set; }
    VerticalAlign DefaultVerticalAlign { get; set; }
    VerticalAlign VerticalAlign { get; set; }
    TextDirection TextDirection { get; set; }
    TextDirection DefaultTextDirection { get; set; }
    bool TextShadow { get; set; }
    bool DefaultTextShadow { get; set; }

    Autofit DrawAutofit { get; }

    Autofit Autofit { get; }

    string EditText { get; }

    /// <summary>
    /// Only text is required; the color, theme colors and scheme default to null, null and
    /// ThemeColorScheme.Default.
    /// </summary>
    void SetEditText(string text,
                     Color? defaultForeColor = null,
                     IThemeColors? themeColors = null,
                     ThemeColorScheme colorScheme = ThemeColorScheme.Default);

    string PlainText { get; set; }

    void NotifyEdited();

    void NotifyEditing();

    RectangleF Location { get; set; }

    Rectangle LayoutBounds { get; set; }

    Rectangle MinimumLayoutBounds { get; }

    bool HideText { get; set; }

    bool WrapText { get; set; }

    bool ScrollOnOverflow { get; }

    bool CanFormatText { get; }

    IUndoManager UndoManager { get; }

    /// <summary>
    /// Owner can be null and is typed as the thread-safe list from Zaldaren.Collections.Generic,
    /// not as a shape.
    /// </summary>
    Zaldaren.Collections.Generic.IThreadSafeList? Owner { get; set; }

    IAppearance Appearance { get; }

    Size MinimumSize { get; }

    /// <summary>
    /// GetMargins works from supplied bounds, while GetTextMargins takes no arguments.
    /// </summary>
    IMargins GetMargins(RectangleF bounds);

    IMargins GetTextMargins();

    float DocumentScaleFactor { get; }

    IShape Parent { get; }

    bool SpellCheck { get; }

    void Select(ulong reason);
    void MakeDirty(bool visualChange);

    event AppearanceChangeEventHandler AppearanceChanging;

    event AppearanceChangeEventHandler AppearanceChanged;

    event EventHandler LocationChanged;
    event EventHandler EditingContextStateChanging;

    event EventHandler Painted;


    void SetPlaceholder(IPlaceholder placeHolder);

    void ApplyDefaultsToPlaceholder(ITextControl control);

    ITextRange GetRangeToFormat(ITextReader textControl);

    event EventHandler TextChanged;

    /// <summary>
    /// Per-language form of the ScrollOnOverflow property.
    /// </summary>
    bool ScrollOnOverflowForLanguage(ILanguage language);
}
