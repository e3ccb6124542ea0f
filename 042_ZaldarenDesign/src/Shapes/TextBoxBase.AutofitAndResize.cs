/*
 * Resolves the effective autofit of a text box and resizes the box to fit its text. Autofit is
 * taken from the shape's own stored value, then from the default context shape, the placeholder,
 * and the new or legacy default, in that order. Setting Autofit and resizing the shape both call
 * ResizeToFitText when the drawn autofit is ResizeShapeToFitText; that method skips repeated work
 * through _cacheResizeToFitText and blocks re-entry through ResizingTextToFit. In multi-language
 * projects, ResizeToFitTextForAllLanguages lays out every non-primary language, takes the largest
 * bounds, and grows the box until no language shows scrollbars. The file also copies editor
 * formatting into placeholder defaults and builds text analytics.
 */
using System.Linq;
using static Zaldaren.ThreeSixty.Model.HumanReadableStringExtensions;
using System;
using System.Drawing;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// TextBoxBase class.
/// Implements the <see cref="Zaldaren.Design.IShape" />
/// </summary>
/// <seealso cref="Zaldaren.Design.IShape" />
public abstract partial class TextBoxBase : Shape, ITextBoxBase
{













  









    /// <summary>
    /// Autofit used for drawing: Autofit, unless it compares equal to Default through
    /// EqualIfDefault, in which case InheritedAutofit is used.
    /// </summary>
    public virtual Enums.Autofit DrawAutofit => Autofit.EqualIfDefault(Enums.Autofit.Default) ? InheritedAutofit : Autofit;








    public Enums.Autofit DrawAutofitForLanguage(Translation.ILanguage language)
    {
        // A null language counts as the display language. In a multi-language project, any
        // language other than the primary one is drawn with Normal, so autofit only affects the
        // primary text; single-language projects always use DrawAutofit.
        if (Project.IsMultiLanguageProject && !Project.Languages.PrimaryLanguage.Equals(language ?? Project.Languages.DisplayLanguage)) {
            return Enums.Autofit.Normal;
        }
        return DrawAutofit;
    }

    /// <summary>
    /// Reset the autofit value, if explicitly set.
    /// </summary>
    public void ResetAutofit()
    {
        // Writes the backing field directly, bypassing the setter, so no undo group, refit or
        // dirty marking happens, and the value falls back to inheritance.
        autofit = Enums.Autofit.Default;
    }

    /// <summary>
    /// Resolution order is: the default context shape's Autofit (when it is another shape), then
    /// the placeholder's, then DefaultAutofit or LegacyDefaultAutofit, chosen by
    /// UseNewAutofitDefaults.
    /// </summary>
    private Enums.Autofit InheritedAutofit
    {
        get
        {
            // inheritedAutoFitCheck blocks recursion: if reading the context shape's Autofit leads
            // back into this getter, the nested call skips the context-shape step and falls
            // through to placeholder and defaults.
            if (!inheritedAutoFitCheck)
            {
                inheritedAutoFitCheck = true;

                try
                {
                    var ss = this.DefaultContextShape<ITextBoxBase>();

                    if ((ss != null) && (ss != this))
                    {
                        return ss.Autofit;
                    }

                }
                finally
                {
                    // Cleared in finally so that both the early return and an exception leave the
                    // guard unset for the next read.
                    inheritedAutoFitCheck = false;
                }
            }

            var ph = Placeholder;

            if (ph != null)
            {
                return ph.Autofit;
            }

            if (UseNewAutofitDefaults)
            {
                return DefaultAutofit;
            } 
            else
            {
                return LegacyDefaultAutofit;
            }
        }
    }

    /// <summary>
    /// Gets or sets the autofit.
    /// </summary>
    /// <value>The autofit.</value>
    public virtual Enums.Autofit Autofit
    {
        get
        {
            // A stored value other than Default wins; Default means follow InheritedAutofit.
            if (!autofit.EqualIfDefault(Enums.Autofit.Default))
            {
                return autofit;
            }
            else
            {
                return InheritedAutofit;
            }
        }
        set
        {
            // Compares against the resolved value, so assigning the value already in effect (even
            // if only inherited) creates no undo entry and marks nothing dirty.
            if (Autofit == value)
            {
                return;
            }

            // Groups the change to this shape, and any forwarded change to the context shape, into
            // one undo step. With no UndoManager, the block still runs without grouping.
            using (var undo = UndoManager?.BeginUndoGrouping(Properties.Resources.FormatTextBoxTransactionName))
            {
                undo?.Add(this);

                var ss = this.EditingContextShape<ITextBoxBase>();

                if (ss == this)
                {
                    // Stores Default when the value matches what would be inherited, so the shape
                    // keeps following its source. Example: inherited Normal, value Normal gives
                    // stored Default; value ResizeShapeToFitText is stored as is.
                    autofit = value == InheritedAutofit ? Enums.Autofit.Default : value;
                }
                else
                {
                    // When another shape is the editing context, this shape's own value is cleared
                    // and the new value is set on that shape instead.
                    autofit = Enums.Autofit.Default;
                    ss.Autofit = value;
                }

                // although we have changed autofit, the drawAutofit might not have changed
                if (DrawAutofit == Enums.Autofit.ResizeShapeToFitText)
                {
                    ResizeToFitText();
                }
            }
            MakeDirty(true);
            MakeParagraphsDirty();
        }
    }

    /// <summary>
    /// After a new placeholder is assigned, explicit autofit and wrap are cleared so both are read
    /// through the new placeholder.
    /// </summary>
    public override void SetPlaceholder(IPlaceholder placeHolder)
    {
        base.SetPlaceholder(placeHolder);

        ResetAutofit();

        ResetWrapText();
    }

    /// <summary>
    /// Applies the defaults to placeholder.
    /// </summary>
    /// <param name="control">The control.</param>
    public void ApplyDefaultsToPlaceholder(Model.Text.ITextControl control)
    {
        // Only placeholder shapes take defaults from the editor; for any other shape this method
        // changes nothing.
        if (!(this is IPlaceholder)) return;

        // Any exception ends the copy silently: properties already assigned keep their new values
        // and later ones are left unchanged.
        try
        {
            // A style keyed "P" is not copied. A null style gives a null key, which differs from
            // "P", so DefaultTextStyle then becomes null.
            if (control.Document.Selection.Paragraph.Style?.UniqueKey != "P")
            {
                DefaultTextStyle = control.Document.Selection.Paragraph.Style;
            }

            DefaultFont = control.Document.Selection.Font.GetGdiFont();

            // Theme font names are stored as a theme token rather than a literal name, see
            // GetPlaceholderFont.
            var newname = GetPlaceholderFont(control.Document.Selection.Font.Name);
            DefaultFontName = newname;
            Appearance.DefaultFontName = newname;
            Appearance.DefaultFontStyle = control.Document.Selection.Font.GetStyle();

            var fc = control.Document.Selection.Font.ForeColor;
            // A null fore color leaves the default and appearance colors unchanged.
            if (fc != null)
            {
                DefaultForeColor = fc.Value;
                Appearance.ForeColor = fc.Value;
                Appearance.DefaultForeColor = fc.Value;
            }

            var newCapitalizationType = control.Document.Selection.Font.GetCapitalizationType();
            // NotSet keeps the existing default capitalization.
            if (newCapitalizationType != CapitalizationType.NotSet)
            {
                DefaultCapitalizationType = newCapitalizationType;
            }

            var align = control.Document.Selection.Paragraph.Alignment;
            if (align != null)
            {
                // Right, Center and Justify map directly; every other alignment becomes Left.
                DefaultHorizontalAlign = align switch {
                    TextAlign.Right => HorizontalAlign.Right,
                    TextAlign.Center => HorizontalAlign.Center,
                    TextAlign.Justify => HorizontalAlign.Justify,
                    _ => HorizontalAlign.Left,
                };
            }
            // Vertical alignment and text direction come from the control itself and are always
            // copied, unlike the nullable selection values.
            DefaultVerticalAlign = control.VerticalAlignment;
            DefaultTextDirection = control.TextDirection;

            // A paragraph property that is unset keeps its current default, and the copy goes on
            // with the remaining properties.
            DefaultLineSpacingRule = control.Document.Selection.Paragraph.LineSpacingRule ?? DefaultLineSpacingRule;
            DefaultLineSpacing = control.Document.Selection.Paragraph.LineSpacing ?? DefaultLineSpacing;
            DefaultFirstLineMargin = control.Document.Selection.Paragraph.FirstLineIndent ?? DefaultFirstLineMargin;
            DefaultLeadingMargin = control.Document.Selection.Paragraph.LeftIndent ?? DefaultLeadingMargin;
            DefaultSpacingBefore = control.Document.Selection.Paragraph.SpaceBefore ?? DefaultSpacingBefore;
            DefaultSpacingAfter = control.Document.Selection.Paragraph.SpaceAfter ?? DefaultSpacingAfter;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Gets the range to format.
    /// </summary>
    /// <param name="textReader">The control.</param>
    /// <returns>ITextRange.</returns>
    public Model.Text.ITextRange GetRangeToFormat(Model.Text.ITextReader textReader)
    {
        // Placeholders format their whole text, from 0 to the document length; other shapes format
        // only the current selection.
        if (this is IPlaceholder p)
        {
            return textReader.Document.GetRange(0, textReader.Document.GetTextLength());
        }

        return textReader.Document.Selection;
    }

    /// <summary>
    /// Gets the placeholder font.
    /// </summary>
    /// <param name="fontName">Name of the font.</param>
    /// <returns>System.String.</returns>
    private string GetPlaceholderFont(string fontName)
    {
        // Title placeholders are matched only against the major theme font and all other types
        // only against the minor one. A title set in the minor font keeps its literal name.
        if (PlaceholderType == Enums.PlaceholderType.Title)
        {
            if (fontName == PlaceholderDefaults.CleanFont(ProjectProvider.CurrentThemeFonts.MajorFontName))
            {
                return "+major";
            }
        }
        else if (fontName == PlaceholderDefaults.CleanFont(ProjectProvider.CurrentThemeFonts.MinorFontName))
        {
            return "+minor";
        }

        return fontName;
    }

    public override void Resize(Size oldSize, Size newSize)
    {
        // resizing and resizeSlideSize are set before the base resize and cleared in finally, so
        // they stay set during the whole call, including the refit.
        resizing = true;
        resizeSlideSize = newSize;

        try
        {
            base.Resize(oldSize, newSize);

            // Shapes with states stop after the base resize: no margin scaling and no refit.
            if (HasStates)
            {
                return;
            }

            if (Slide.ResizeCalculator.Mode == ResizeMode.Scale)
            {
                using var _ = UndoManager?.DisableUndoRegistration();

                // Each margin is scaled by its own axis ratio. Example: 800x600 to 1600x900 gives
                // ratios 2 and 1.5. Undo registration is off, so the margin changes are not
                // recorded as separate undo steps.
                ScaleTextMargins((float)newSize.Width / (float)oldSize.Width, (float)newSize.Height / (float)oldSize.Height);
            }

            // The fit runs after the margins are scaled, so it uses the new margins.
            if (DrawAutofit == Enums.Autofit.ResizeShapeToFitText)
            {
                ResizeToFitText();
            }
        }
        finally
        {
            resizing = false;
        }
    }

    protected virtual void ScaleTextMargins(float ratioX, float ratioY)
    {
        // The cast truncates: a margin of 7 with ratio 1.5 gives 10.5, stored as 10. Repeated
        // resizes can therefore drift.
        TextMarginLeft = (int)((float)TextMarginLeft * ratioX);
        TextMarginTop = (int)((float)TextMarginTop * ratioY);
        TextMarginRight = (int)((float)TextMarginRight * ratioX);
        TextMarginBottom = (int)((float)TextMarginBottom * ratioY);
    }

    public void ClearResizeToFitTextCache()
    {
        // Clearing the cache makes the next ResizeToFitText redo the layout even when none of its
        // inputs changed.
        _cacheResizeToFitText = CacheResizeToFitText.Empty;
    }

    /// <summary>
    /// Resizes the to fit text.
    /// </summary>
    public void ResizeToFitText(bool wrap)
    {
        // Without wrap this is a plain fit. With wrap, UserDefinedSize is forced true for the fit
        // and restored in finally, even if the fit throws.
        if (!wrap)
        {
            ResizeToFitText();
            return;
        }

        bool saveUser = UserDefinedSize;

        UserDefinedSize = true;

        try
        {
            ResizeToFitText();
        }
        finally
        {
            UserDefinedSize = saveUser;
        }
    }

    /// <summary>
    /// Resizes the to fit text.
    /// </summary>
    public virtual void ResizeToFitText()
    {
        // Re-entrant calls made while a fit is running return at once.
        if (ResizingTextToFit) return;
        ResizingTextToFit = true;

        try
        {
            var rect = Rectangle.Round(Location);
            rect = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(rect);

            var layoutTextDirection = TextDirection;
            var marginRect1 = GetMargins(rect); // for cache check in case text changes
            var marginRect2 = GetTextMargins(); // for cache check in case text changes

            // The cache and the layout both use the primary-language text. Non-placeholders first
            // have variable content resolved against the slide found from the image context, or
            // else the shape's own slide.
            var editText = GetDisplayTextForLanguage(Project.Languages.PrimaryLanguage);

            if (this is not IPlaceholder)
            {
                editText = VariableContentTranslation.ToDisplay(editText, ShapeLayer.GetSlideFromImageContext(Slide?.Shapes.StageContext) ?? Slide);
            }

            bool wordwrap = WrapText;

            // When the location, both margin sets, text, wrap, direction and rendering engine all
            // match the last fit, nothing is recalculated.
            if (_cacheResizeToFitText.Equals(rect, marginRect1, marginRect2, editText, wordwrap, layoutTextDirection, Zaldaren.Text.Forms.Instances.TextRenderingEngine.EngineType))
            {
                return;
            }

            // ShrinkTextOnOverflow does not change LayoutBounds here, but the cache is still
            // updated below.
            if (DrawAutofit != Enums.Autofit.ShrinkTextOnOverflow)
            {
                using var z = new TextEditor(this);

                var c = z.Control;
                // Normal maps to None, ResizeShapeToFitText maps to Both, and any other value maps
                // to None.
                c.Autofit = DrawAutofit switch {
                    Enums.Autofit.Normal => Model.Text.TextAutofit.None,
                    Enums.Autofit.ResizeShapeToFitText => Model.Text.TextAutofit.Both,
                    Enums.Autofit.ShrinkTextOnOverflow => Model.Text.TextAutofit.Size,
                    _ => Model.Text.TextAutofit.None,
                };

                c.MinimumLayoutBounds = MinimumLayoutBounds;
                c.LayoutBounds = LayoutBounds;

                // The text is loaded before scale, direction, alignment and wrap are set, and
                // UpdateLayout runs last, so the bounds copied back reflect all of them.
                z.LoadRtfOrState(editText, new TextStyles.Model.TextStyleFactory(Slide));

                c.Document.Scale = Zaldaren.Windows.Forms.Spelling.FontScaler.DocumentScale(DefaultFontRelativeSize, Project.UseNewFontScaling);

                c.TextDirection = TextDirection;
                c.VerticalAlignment = VerticalAlign;
                c.Wrap = WrapText;

                c.UpdateLayout();

                LayoutBounds = c.LayoutBounds;
            }

            // The location is read again after LayoutBounds changed, so the cache holds the fitted
            // rectangle and an immediate second call matches and returns early.
            rect = Rectangle.Round(Location);
            _cacheResizeToFitText = new(rect, marginRect1, marginRect2, editText, wordwrap, layoutTextDirection);

        }
        finally
        {
            ResizingTextToFit = false;
        }
    }

    /// <summary>
    /// Size lays the text out with ShrinkOnOverflow; Height and Both lay it out with Both. Wrapping
    /// is off only for Height. Size stores the shrunk text as the language's localized text and
    /// returns layoutBounds unchanged. Height widens the box to fit the height, and the default
    /// case returns the grown bounds.
    /// </summary>
    private Rectangle CalculateLayoutBoundsForLanguage(
        Translation.ILanguage language,
        ISlideBase slide,
        TextStyles.Model.TextStyleFactory textStyleFactory,
        Model.Text.TextAutofit textAutofit,
        Rectangle layoutBounds,
        Rectangle minimumLayoutBounds,
        Enums.TextDirection layoutTextDirection)
    {
        using TextReader ctrl = new(this, textStyleFactory: null);
        ctrl.Autofit = textAutofit == Model.Text.TextAutofit.Size ? Model.Text.TextAutofit.ShrinkOnOverflow : Model.Text.TextAutofit.Both;
        ctrl.MinimumLayoutBounds = minimumLayoutBounds;
        ctrl.LayoutBounds = layoutBounds;
        ctrl.TextDirection = layoutTextDirection;
        ctrl.VerticalAlignment = Enums.VerticalAlign.Top;
        ctrl.Wrap = textAutofit != Model.Text.TextAutofit.Height;
        ctrl.Document.Scale = DocumentScaleFactor;
        ctrl.LayoutBounds = layoutBounds;

        string strValue = GetDisplayTextForLanguage(language);
        ctrl.LoadRtfOrState(strValue, textStyleFactory, null);

        switch (textAutofit)
        {
            case Model.Text.TextAutofit.Size:
                // Flattening to text layout, then reloading, turns the styles into direct
                // formatting before the shrink layout runs.
                strValue = ctrl.Document.FlattenState(Model.Text.FlattenStateOptions.TextLayout, textStyleFactory);
                ctrl.LoadRtfOrState(strValue, textStyleFactory, null);
                ctrl.UpdateLayout();

                // Applying the layout scale to the document makes ScaledState hold the shrunk font
                // sizes, which are saved as this language's text.
                ctrl.Document.Scale = ctrl.LayoutScale;
                var state = ctrl.Document.ScaledState;
                SetLocalizedTextForLanguage(language, state);

                break;
            case Model.Text.TextAutofit.Height:
                ctrl.UpdateLayout();
                // A layout at the current document scale runs first; the scale is then reset to 1
                // and the text laid out again before widening.
                ctrl.Document.Scale = 1;
                ctrl.UpdateLayout();

                // The target height is the larger of the given height and the laid-out height; the
                // slide width is passed as the width limit.
                ctrl.ExpandWidthToFitHeight(Math.Max(layoutBounds.Height, ctrl.LayoutBounds.Height), slide.Size.Width);
                layoutBounds = ctrl.LayoutBounds;
                break;
            default:
                ctrl.Document.Scale = 1;
                ctrl.UpdateLayout();
                layoutBounds = ctrl.LayoutBounds;
                break;
        }

        return layoutBounds;
    }

    /// <summary>
    /// For each language, tries up to 20 times to remove scrollbars. Each attempt loads a fresh
    /// reader after the shape's LayoutBounds have changed, and growth carries over from one
    /// language to the next.
    /// </summary>
    private void ExpandLayoutBoundsToClearScrollbars()
    {
        foreach (var language in Project.Languages)
        {
            for (int i = 0; i < 20; i++)
            {
                using TextReader ctrl = new(this, textStyleFactory: null);
                LoadTextReaderForLanguage(ctrl, language);
                if (!ctrl.HasScrollBars)
                {
                    break;
                }
                else
                {
                    var layoutBounds = ctrl.LayoutBounds;
                    float h1, h2;

                    // For landscape and 270-degree text the vertical extent is the width, so the
                    // width grows instead of the height.
                    var isLandscape = TextDirection.IsOneOf(Enums.TextDirection.RotateLandscape, Enums.TextDirection.RotateAllText270);

                    h1 = isLandscape ? layoutBounds.Width : layoutBounds.Height;
                    h2 = ctrl.Occupied.Height - h1;
                    // Grows by the overflow, rounded up, and by at least 1. Example: height 100,
                    // occupied 112.3 gives 12.3, rounded up to 13, new height 113. If nothing
                    // overflows, the box grows by 1.
                    var w1 = h2 > 0 ? (int)Math.Ceiling(h2) : 1;

                    if (isLandscape)
                    {
                        layoutBounds.Width += w1;
                    }
                    else
                    {
                        layoutBounds.Height += w1;
                    }

                    LayoutBounds = layoutBounds;
                }
            }
        }
    }

    /// <summary>
    /// Returns null when no slide can be found; otherwise returns a primary-language summary with
    /// counts included.
    /// </summary>
    private (int paragraphs, int lines, int words, Enums.TextAlign? align, float? minFontSize, float? maxFontSize, string[] fonts)? GetTextAnalytics()
    {
        var layoutBounds = LayoutBounds;
        var minimumLayoutBounds = MinimumLayoutBounds;
        var layoutTextDirection = TextDirection;

        var slide = ShapeLayer.GetSlideFromImageContext(Slide?.Shapes.StageContext) ?? Slide;
        if (slide == null) return default;

        var textStyleFactory = new TextStyles.Model.TextStyleFactory(slide);
        return GetTextSummaryForLanguage(Project.Languages.PrimaryLanguage, textStyleFactory, layoutBounds, minimumLayoutBounds, layoutTextDirection, true);
    }

    /// <summary>
    /// The text is flattened to text properties and reloaded, so each span style carries its
    /// resolved font size and family.
    /// </summary>
    private (int paragraphs, int lines, int words, Enums.TextAlign? align, float? minFontSize, float? maxFontSize, string[] fonts)
        GetTextSummaryForLanguage(
        Translation.ILanguage language,
        TextStyles.Model.TextStyleFactory textStyleFactory,
        Rectangle layoutBounds,
        Rectangle minimumLayoutBounds,
        Enums.TextDirection layoutTextDirection,
        bool forAnalytics = false)
    {
        using TextReader ctrl = new(this, textStyleFactory: null);
        ctrl.Autofit = Model.Text.TextAutofit.Both;
        ctrl.MinimumLayoutBounds = minimumLayoutBounds;
        ctrl.LayoutBounds = layoutBounds;
        ctrl.TextDirection = layoutTextDirection;
        ctrl.VerticalAlignment = Enums.VerticalAlign.Top;
        ctrl.Wrap = WrapText;
        ctrl.Document.Scale = Zaldaren.Windows.Forms.Spelling.FontScaler.DocumentScale(DefaultFontRelativeSize, Project.UseNewFontScaling);
        ctrl.LayoutBounds = layoutBounds;

        string strValue = GetDisplayTextForLanguage(language);
        ctrl.LoadRtfOrState(strValue, textStyleFactory, null);

        strValue = ctrl.Document.FlattenState(Model.Text.FlattenStateOptions.TextProperties, textStyleFactory);
        ctrl.LoadRtfOrState(strValue, textStyleFactory, null);
        ctrl.UpdateLayout();

        int paragraphCount = 0;
        int lineCount = 0;
        int wordCount = 0;
        float? minFontSize = default;
        float? maxFontSize = default;
        Enums.TextAlign? align = default;
        List<string> fonts = new();

        if (ctrl.Document is Text.IContentHost ch)
        {
            // align is set only when every block shares Right, Left or Center; mixed or justified
            // text leaves it null. With no blocks, All is true for the first test, so Right is
            // returned.
            if (ch.Content.Blocks.All(block => block.Style.Justification == Enums.TextAlign.Right)) {
                align = Enums.TextAlign.Right;
            } else if (ch.Content.Blocks.All(block => block.Style.Justification == Enums.TextAlign.Left)) {
                align = Enums.TextAlign.Left;
            } else if (ch.Content.Blocks.All(block => block.Style.Justification == Enums.TextAlign.Center)) {
                align = Enums.TextAlign.Center;
            }

            // Without forAnalytics, the counts stay zero, the font sizes stay null and the font
            // list stays empty.
            if (forAnalytics)
            {
                lineCount = ctrl.LineCount;
                paragraphCount = ch.Content.Blocks.Count();
                // Counts runs of non-whitespace, so "Hi  there\n" is 2 words.
                wordCount = Regex.Count(ch.Content.Text, @"\S+");

                foreach (var span in ch.Content.Blocks.SelectMany(block => block.Spans.Select(span => span.Style)))
                {
                    if (span.FontSize != null)
                    {
                        // Divides by the document scale to get unscaled sizes: 24 at scale 2
                        // reports 12.
                        var size = span.FontSize.Value / ctrl.Document.Scale;
                        minFontSize = minFontSize.HasValue ? Math.Min(minFontSize.Value, size) : size;
                        maxFontSize = maxFontSize.HasValue ? Math.Max(maxFontSize.Value, size) : size;
                    }

                    // Blank families are skipped; the rest are kept once each, in first-seen
                    // order.
                    if (!string.IsNullOrWhiteSpace(span.FontFamily) && !fonts.Contains(span.FontFamily))
                    {
                        fonts.Add(span.FontFamily);
                    }
                }
            }
        }

        return (
            paragraphs: paragraphCount,
            lines: lineCount,
            words: wordCount,
            align,
            minFontSize,
            maxFontSize,
            fonts: fonts.ToArray()
        );
    }

    /// <summary>
    /// Text metrics are added only when a summary exists, and min/max sizes only when some span has
    /// a size. A null alignment is written as an empty string. Margins, wrap, vertical alignment,
    /// resolved Autofit and direction are always added.
    /// </summary>
    public override IDictionary<string, object> CreateAnalyticsProperties()
    {
        var d = base.CreateAnalyticsProperties();

        var textAnalytics = GetTextAnalytics();
        if (textAnalytics != null)
        {
            d["shape_text_paragraph_count"] = textAnalytics.Value.paragraphs;
            d["shape_text_line_count"] = textAnalytics.Value.lines;
            d["shape_text_word_count"] = textAnalytics.Value.words;
            d["shape_text_justification"] = textAnalytics.Value.align?.ToHumanReadableString() ?? string.Empty;
            d["shape_text_fonts"] = string.Join(",", textAnalytics.Value.fonts);
            if (textAnalytics.Value.minFontSize != null)
            {
                d["shape_text_min_font_size"] = textAnalytics.Value.minFontSize.Value;
            }
            if (textAnalytics.Value.maxFontSize != null)
            {
                d["shape_text_max_font_size"] = textAnalytics.Value.maxFontSize.Value;
            }
        }

        d["shape_text_margin_left"] = TextMarginLeft;
        d["shape_text_margin_top"] = TextMarginTop;
        d["shape_text_margin_right"] = TextMarginRight;
        d["shape_text_margin_bottom"] = TextMarginBottom;

        d["shape_text_word_wrap"] = WrapText;
        d["shape_text_alignment"] = VerticalAlign.ToHumanReadableString();
        d["shape_text_autofit"] = Autofit.ToHumanReadableString();

        d["shape_text_direction"] = TextDirection.ToHumanReadableString();

        return d;
    }

    IDisposable ITextBoxBase.BeginUpdating(bool suspendLayout, bool suspendUndo)
    {
        // The returned disposable undoes the steps in reverse order: undo registration resumes,
        // then layout resumes, then the updating scope ends.
        var updating = BeginUpdating();
        if (suspendLayout)
        {
            SuspendLayout();
        }

        var undo = suspendUndo ? UndoManager?.DisableUndoRegistration() : null;
        return System.Reactive.Disposables.Disposable.Create(() =>
        {
            undo?.Dispose();
            if (suspendLayout)
            {
                ResumeLayout();
            }

            updating.Dispose();
        });
    }

    /// <summary>
    /// Lays out each non-primary language, then widens and heightens the bounds to the largest
    /// result. Example: primary 200x100 and another language 240x90 give 240x100. In Size mode the
    /// per-language call only saves shrunk text, so the bounds stay unchanged.
    /// </summary>
    public void ResizeToFitTextForAllLanguages(Model.Text.TextAutofit textAutofit)
    {
        var layoutBounds = LayoutBounds;
        var minimumLayoutBounds = MinimumLayoutBounds;
        var layoutTextDirection = TextDirection;

        var slide = ShapeLayer.GetSlideFromImageContext(Slide?.Shapes.StageContext) ?? Slide;
        if (slide == null) return;

        using (BeginUpdating(true, true))
        {
            // Size mode resets plain text and always uses centered alignment; other modes take
            // alignment from the primary text, and Center when it is mixed.
            if (textAutofit == Model.Text.TextAutofit.Size)
            {
                ResetPlainText();
            }

            var textStyleFactory = new TextStyles.Model.TextStyleFactory(slide);

            // calculate layout for other languages

            var otherLanguages = Project.Languages.Where(lang => !Equals(lang, Project.Languages.PrimaryLanguage));
            var Layouts = new List<Rectangle>();

            Enums.TextAlign align;
            if (textAutofit == Model.Text.TextAutofit.Size)
            {
                align = Enums.TextAlign.Center;
            }
            else
            {
                var summary = GetTextSummaryForLanguage(
                    Project.Languages.PrimaryLanguage,
                    textStyleFactory,
                    layoutBounds,
                    minimumLayoutBounds,
                    layoutTextDirection);

                align = summary.align ?? Enums.TextAlign.Center;
            }

            foreach (var language in otherLanguages)
            {
                var bounds = CalculateLayoutBoundsForLanguage(
                    language,
                    slide,
                    textStyleFactory,
                    textAutofit,
                    layoutBounds,
                    minimumLayoutBounds,
                    layoutTextDirection
                );
                Layouts.Add(bounds);
            }

            foreach (var l in Layouts)
            {
                layoutBounds.Width = Math.Max(layoutBounds.Width, l.Width);
                layoutBounds.Height = Math.Max(layoutBounds.Height, l.Height);
            }

            // Wrapping is turned on in every mode, and it stays on after the call.
            WrapText = true;

            if (textAutofit != Model.Text.TextAutofit.Size)
            {
                bool saveUser = UserDefinedSize;
                bool saveLocation = UserDefinedLocation;

                var prev = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(Location);

                // Autofit becomes Normal before the bounds are set, so the merged size is applied
                // as a fixed size.
                Autofit = Enums.Autofit.Normal;

                LayoutBounds = layoutBounds;

                if (textAutofit == Model.Text.TextAutofit.Both)
                {
                    ExpandLayoutBoundsToClearScrollbars();
                }

                // Height mode anchors horizontally by alignment: Right keeps the right edge, and
                // Center moves the box by half the width change. Example: left 100, width 200 to
                // 260 gives left 70. Left alignment keeps the left edge.
                if (textAutofit == Model.Text.TextAutofit.Height)
                {
                    if (align == Enums.TextAlign.Right)
                    {
                        Right = prev.Right;
                    }
                    else if (align == Enums.TextAlign.Center)
                    {
                        // preserve left and right
                        Left = (float)prev.Left + (prev.Width - layoutBounds.Width) / 2.0F;
                    }
                }

                // Bottom alignment keeps the bottom edge; Middle moves the top by half the height
                // change. Top alignment keeps the top edge.
                if (VerticalAlign is Enums.VerticalAlign.Bottom or Enums.VerticalAlign.BottomCentered)
                {
                    Bottom = prev.Bottom;
                }
                else if (VerticalAlign is Enums.VerticalAlign.Middle or Enums.VerticalAlign.MiddleCentered)
                {
                    // preserve top and bottom
                    Top += (prev.Height - Height) / 2.0F;
                }

                // The user-defined size and location flags are restored to the values they had
                // before the bounds and position changed.
                UserDefinedSize = saveUser;
                UserDefinedLocation = saveLocation;
            }
        }
    }

    /// <summary>
    /// Sets the painter state.
    /// </summary>
    /// <param name="pstate">The pstate.</param>
    public override void SetPainterState(PainterState pstate)
    {
        // The text is read before the base call, and that earlier text is what the shape-specific
        // overload receives.
        var text = EditText;

        base.SetPainterState(pstate);

        SetPainterState(pstate.Shape, text, pstate.IncludeText);
    }

    /// <summary>
    /// These members expose raw backing fields, so a reader sees the stored Default rather than the
    /// resolved autofit or wrap.
    /// </summary>
    ITextBoxBasePrivateData ITextBoxBase.TextBoxBasePrivateData => this;
    Enums.BoolState ITextBoxBasePrivateData.TextShadow => textshadow;
    Enums.BoolState ITextBoxBasePrivateData.WrapText => wrapText;
    Enums.VerticalAlign ITextBoxBasePrivateData.VerticalAlign => verticalAlign;
    Enums.HorizontalAlign ITextBoxBasePrivateData.HorizontalAlign => horizontalAlign;
    Enums.Autofit ITextBoxBasePrivateData.Autofit => autofit;
    Enums.TextDirection ITextBoxBasePrivateData.TextDirection => textDirection;
    int ITextBoxBasePrivateData.TextMarginLeft => _textMarginLeft;
    int ITextBoxBasePrivateData.TextMarginTop => _textMarginTop;
    int ITextBoxBasePrivateData.TextMarginRight => _textMarginRight;
    int ITextBoxBasePrivateData.TextMarginBottom => _textMarginBottom;
}
