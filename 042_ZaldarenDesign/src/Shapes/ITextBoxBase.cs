using Zaldaren.Drawing.Imaging;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText;
using Zaldaren.Design.Toolbox.Tools;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Text;
using System;
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// The main text box contract: layout, autofit, margins, localized text per language, and export to
/// the player.
/// </summary>
public interface ITextBoxBase : IShape, ITranslationItemsProvider
{
    /// <summary>
    /// Suspends the box's dirty marking for a batch of changes, with its layout (suspendLayout)
    /// and its undo registration (suspendUndo) too; disposing the result resumes them.
    /// </summary>
    IDisposable BeginUpdating(bool suspendLayout, bool suspendUndo);

    /// <summary>
    /// Autofit is the setting; DrawAutofit is what is used for drawing, and the two can differ.
    /// </summary>
    Autofit Autofit { get; set; }

    bool CanFormatText { get; }

    /// <summary>
    /// The default horizontal Align to use when new text is added to the textbox.
    /// </summary>
    HorizontalAlign DefaultHorizontalAlign { get; set; }

    /// <summary>
    /// The default vertical align to use when new text is added to the textbox.
    /// </summary>
    VerticalAlign DefaultVerticalAlign { get; set; }

    /// <summary>
    /// The default text direction to use when new text is added to the textbox.
    /// </summary>
    TextDirection DefaultTextDirection { get; set; }

    /// <summary>
    /// The text that is used when the box has none of its own.
    /// </summary>
    string DefaultText { get; }

    /// <summary>
    /// The default wrap mode to use when new text is added to the textbox.
    /// </summary>
    bool DefaultWrapText { get; }

    /// <summary>
    /// If set to true the textbox will be deleted if the text box is empty after the user
    /// has finished editing the text.
    /// </summary>
    bool DeleteIfEmpty { get; }

    /// <summary>
    /// DisplayText and PlainText are separate; display text is also available per theme, state or
    /// language.
    /// </summary>
    string DisplayText { get; }
    string GetPlainInternalTextForLanguage(ILanguage language);
    string GetDisplayTextForLanguage(ILanguage language);
    string GetLocalizedTextForLanguage(ILanguage language);
    /// <summary>
    /// sourceChecksum is stored along with the localized text.
    /// </summary>
    void SetLocalizedTextForLanguage(ILanguage language, string text, string sourceChecksum = null);

    /// <summary>
    /// True when the shape, not the text itself, is making the text smaller.
    /// </summary>
    bool TextIsShrunkByShape { get; }

    float DocumentScaleFactor { get; }

    Autofit DrawAutofit { get; }
    ITextStyleRef DefaultTextStyle { get; }
    /// <summary>
    /// HideText is a setting and DrawText is read-only, so the two can disagree.
    /// </summary>
    bool DrawText { get; }
    TextTabSection EnabledTextFormatSections { get; }

    /// <summary>
    /// True when the text uses variables; GetVariablesUsedInText lists them.
    /// </summary>
    bool HasVariableText { get; }
    bool HideText { get; set; }
    HorizontalAlign HorizontalAlign { get; set; }
    RectangleF InternalTextBounds { get; }
    /// <summary>
    /// Layout bounds are whole numbers, unlike the float TextBounds.
    /// </summary>
    Rectangle LayoutBounds { get; set; }
    IMargins Margins { get; set; }
    /// <summary>
    /// Paragraphs for the default language; use GetParagraphsForLanguage for any other language.
    /// </summary>
    IParagraphs Paragraphs { get; }
    string PlainText { get; set; }
    bool RightToLeft { get; set; }
    bool ScrollOnOverflow { get; set; }

    /// <summary>
    /// The text bounds is the area the user sees.
    /// </summary>
    /// <example>
    /// Text is rendered to the graphics context based on the layout bounds. This transformed to the Text bounds.
    /// </example>
    RectangleF TextBounds { get; set; }

    /// <summary>
    /// The stored values behind the public properties, without any worked-out defaults.
    /// </summary>
    ITextBoxBasePrivateData TextBoxBasePrivateData { get; }
    ThemeColorScheme TextColorScheme { get; }
    TextDirection TextDirection { get; set; }
    int TextMarginBottom { get; set; }
    int TextMarginLeft { get; set; }
    int TextMarginRight { get; set; }
    int TextMarginTop { get; set; }
    bool TextShadow { get; set; }
    IThemeTextStyleFactory ThemeTextStyleFactory { get; }
    VerticalAlign VerticalAlign { get; set; }
    bool WrapText { get; set; }

    /// <summary>
    /// Tells whether the autofit can be upgraded; MakeUpgradable sets this up.
    /// </summary>
    bool IsAutofitUpgradable { get; }

    IParagraphs GetParagraphsForLanguage(ILanguage language);

    void MakeUpgradable();

    string GetRawPlainText();
    /// <summary>
    /// Builds the paragraph list again from the text.
    /// </summary>
    void BuildParagraphs();

    /// <summary>
    /// Turns float bounds into whole-number layout bounds.
    /// </summary>
    Rectangle CalcLayoutBounds(RectangleF bounds);

    /// <summary>
    /// Clear this after text or size changes, or ResizeToFitText may use stale results.
    /// </summary>
    void ClearResizeToFitTextCache();

    /// <summary>
    /// Builds the text theme from the slide theme that is passed in.
    /// </summary>
    DrawingTheme CreateTextThemeDrawingEventArgs(DrawingTheme slideThemeDrawingEventArgs);

    /// <summary>
    /// Marked obsolete; ExportTextStream is named as the way to go instead.
    /// </summary>
    [Obsolete("This method will be removed in the future. Please use ExportTextStream.")]
    void ExportAccessibleText(IPlayerService service, string displaytext, bwTextData textData, string linkId,
                              RectangleF? boundsOverride = null, Point? offset = null);

    /// <summary>
    /// userData and context are untyped and optional.
    /// </summary>
    void ExportMetafile(bwSlideBase slide, IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text,
                        string linkId, ITextHyperlink link, bwStageObject stageObj, PaintState paintState, object userData = null,
                        object context = null);

    bwTextData ExportVariableText(bwSlideBase slide, IPlayerService service, string displaytext, bwStageObject stageObj, bwObjectData objectdata,
                                  string linkId, object context);

    string FormatText(string text, DrawingTheme drawingTheme);
    string GetDefaultFontName();
    string GetDisplayText(DrawingTheme drawingTheme);
    string GetDisplayTextForLanguage(ILanguage language, DrawingTheme drawingTheme);
    string GetDisplayText(IShapeStateInfo shapeState, DrawingTheme drawingTheme, ILanguage language = null);
    /// <summary>
    /// The second overload also takes a base format and layout bounds.
    /// </summary>
    IVarTextData GetTextForPublish(IPlayerService service, string displaytext, string linkId, int width, float scaleFactor);

    IVarTextData GetTextForPublish(IPlayerService service, string displaytext, string linkId, int width, float scaleFactor,
                                   ITextBaseFormat textBaseFormat, Rectangle layoutBounds);

    /// <summary>
    /// A font name for the given drawing theme.
    /// </summary>
    string GetLegacyFontName(DrawingTheme drawingTheme);
    IMargins GetMargins(RectangleF bounds);
    string GetPlainTextCore(ILanguage language = null);
    /// <summary>
    /// textShape and text are passed by reference, so the caller's values are replaced.
    /// </summary>
    void GetTextFromAdornment(ITextBoxBase tshape, IShape normalShape, ref ITextBoxBase textShape, ref string text, ILanguage language);
    IMargins GetTextMargins();
    /// <summary>
    /// These two map font names to and from placeholders; includeThemeFontSuffix is false by
    /// default.
    /// </summary>
    string MapFontNameToPlaceholder(string fontName);
    string MapPlaceholderToFontName(string fontName, bool includeThemeFontSuffix = false);

    void ResetAutofit();
    void ResetPlainText();
    void ResetWrapText();
    void ResizeToFitText();
    /// <summary>
    /// wrap chooses whether the text wraps while it is being fitted.
    /// </summary>
    void ResizeToFitText(bool wrap);
    void SetPainterState(IShape shape, string rtf, bool includeText);
    /// <summary>
    /// Whether a device font is used can depend on the plain text.
    /// </summary>
    bool UseDeviceFont(string plainText);

    IEnumerable<VariableReferenceItem> GetVariablesUsedInText();

    string GetPlainTextForLanguage(ILanguage language);
    bool ScrollOnOverflowForLanguage(ILanguage language);
    bool WrapTextForLanguage(ILanguage language);
    Autofit DrawAutofitForLanguage(ILanguage language);
    /// <summary>
    /// Resizes the text to fit for every language, using the given autofit.
    /// </summary>
    void ResizeToFitTextForAllLanguages(TextAutofit autofit);
}
