/*
 * Carries text-box formatting from one shape to another and keeps a text box's layout in step with
 * its settings. SetPainterState copies another text box's layout fields and reads the font and
 * paragraph format of its first suitable character. It then applies that format to the given rtf
 * through CopyDifferingFontProperties and CopyDifferingParaProperties, which both decide each
 * property with ShouldCopySourceProperty against the slide's text style. WrapText and
 * ScrollOnOverflow keep a three-state value where Indeterminate falls back to the default context
 * shape, then the placeholder, then a built-in default. Their setters forward to the editing
 * context shape when that is not this box. Move handlers and bounds queries call ResizeToFitText
 * when shrink-on-overflow autofit is drawn and the size or default font has changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.TextStyles;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Properties;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Xml;

namespace Zaldaren.Design.Shapes;

public abstract partial class TextBoxBase : Shape, ITextBoxBase
{
    /// <summary>
    /// Does nothing unless includeText is set and shape is a text box. The layout values are
    /// written straight into the backing fields, so no setter logic, history entry or dirty marking
    /// runs for them.
    /// </summary>
    public virtual void SetPainterState(IShape shape, string rtf, bool includeText)
    {
        if (includeText == false)
        {
            return;
        }

        if (shape is not ITextBoxBase textBox)
        {
            return;
        }

        textshadow = textBox.TextBoxBasePrivateData.TextShadow;
        wrapText = textBox.TextBoxBasePrivateData.WrapText;
        verticalAlign = textBox.TextBoxBasePrivateData.VerticalAlign;
        horizontalAlign = textBox.TextBoxBasePrivateData.HorizontalAlign;
        autofit = textBox.TextBoxBasePrivateData.Autofit;
        _textMarginLeft = textBox.TextBoxBasePrivateData.TextMarginLeft;
        _textMarginTop = textBox.TextBoxBasePrivateData.TextMarginTop;
        _textMarginRight = textBox.TextBoxBasePrivateData.TextMarginRight;
        _textMarginBottom = textBox.TextBoxBasePrivateData.TextMarginBottom;
        textDirection = textBox.TextBoxBasePrivateData.TextDirection;
        // The source box's text is loaded into a temporary editor only to read its formatting. The
        // using declaration disposes that editor when the method returns.
        using var textEditor = new TextEditor(textBox as ITextBaseFormat);
        textEditor.LoadRtfOrState(textBox.EditText);
        // With empty source text nothing past the layout fields is copied: the rtf is not applied
        // and the appearance keeps its defaults.
        if (textEditor.Control.Document.GetTextLength() > 0)
        {
            //find first character that is not a <space>
            textEditor.Control.Select(0, 1);
            // font and paraProps start from the first character, so they hold a value even when
            // every character is blank. paraProps is not updated in the loop, so paragraph
            // properties always come from position 0.
            var font = textEditor.Control.Document.Selection.Font;
            var paraProps = textEditor.Control.Document.Selection.Paragraph;
            GdiFont? gdiFont = null;
            // Each pass disposes the GdiFont built on the previous pass before moving to the next
            // position. Blank characters are skipped, and the scan stops at the first non-blank
            // character whose charset is not 2. Example: for " Ab" with A in a font of another
            // charset, position 0 is skipped and the loop breaks at position 1, leaving font and
            // gdiFont for A.
            for (var selStart = 0; selStart < textEditor.Control.Document.GetTextLength(); selStart++)
            {
                gdiFont?.Dispose();
                gdiFont = null;
                textEditor.Control.Select(selStart, 1);
                if (string.IsNullOrEmpty(textEditor.Control.Document.Selection.Text.Trim()))
                {
                    continue;
                }

                font = textEditor.Control.Document.Selection.Font;
                gdiFont = font.GetGdiFont();
                //only keep scanning while the font is a symbol font.
                if (gdiFont.CharSet != 2)
                {
                    break;
                }
            }

            // The rtf is loaded into an editor bound to this shape, starting from the current
            // LayoutBounds. ContentsResized writes each new content rectangle back to LayoutBounds
            // while the text loads.
            if (string.IsNullOrEmpty(rtf) == false)
            {
                using (var editor = new TextEditor(this))
                {
                    editor.Control.LayoutBounds = LayoutBounds;
                    editor.Control.ContentsResized += (_, e) => LayoutBounds = e.NewRectangle;
                    editor.LoadRtfOrState(rtf);
                    editor.Control.SelectAll();
                    // The paragraph style of the source's first character is looked up among this
                    // slide's text styles. When the new text's style key differs, the style is
                    // replaced, or cleared when no style was found.
                    // ResetBlockAndSpansMatchingSelection runs only for a found style, before the
                    // differing properties are copied over it.
                    var desiredTextStyle = Slide.TextStyles.GetTextStyle(paraProps.Style);
                    var newParaProps = editor.Control.Document.Selection.Paragraph;
                    var newFont = editor.Control.Document.Selection.Font;
                    if (newParaProps.Style?.UniqueKey != desiredTextStyle?.UniqueKey)
                    {
                        newParaProps.Style = desiredTextStyle == null
                            ? null
                            : new TextStyleRef(desiredTextStyle.UniqueKey);
                        if (desiredTextStyle != null)
                        {
                            newParaProps.ResetBlockAndSpansMatchingSelection();
                        }
                    }

                    // Passing true for a symbol font leaves the font name of the new text
                    // untouched.
                    CopyDifferingFontProperties(newFont, font, gdiFont is { SymbolFont: true },
                        desiredTextStyle);
                    CopyDifferingParaProperties(newParaProps, paraProps, desiredTextStyle);

                    // State shapes receive the result through InternalText; other shapes go
                    // through the Text setter.
                    if (IsStateShape)
                    {
                        InternalText = editor.Control.Document.State;
                    }
                    else
                    {
                        Text = editor.Control.Document.State;
                    }
                }
            }
            //Use the appearance of the original shape if its not a symbol font.
            var app = Appearance;
            if (gdiFont != null)
            {
                if (!gdiFont.SymbolFont)
                {
                    app.DefaultFontName = gdiFont.Name;
                }

                app.SetDefaultFontSize(gdiFont.SizeInPoints);
                app.DefaultFontStyle = gdiFont.Style;
                app.DefaultForeColor = (ThemeColor)(font.ForeColor ?? (TextColor)app.DefaultForeColor);
                app.DefaultCapitalizationType = font.GetCapitalizationType();
            }

            gdiFont?.Dispose();
        }
    }

    /// <summary>
    /// Each property is passed to ShouldCopySourceProperty with its block-style counterpart. List
    /// properties and RightToLeft pass null, so they are copied whenever source and destination
    /// differ. Margins are cast to int? before boxing because the comparison uses object.Equals,
    /// which returns false for values of different runtime types.
    /// </summary>
    private static void CopyDifferingParaProperties(ITextPara destination, ITextPara source,
        ITextStyle? textStyle)
    {
        var blockStyle = textStyle?.BlockStyle;

        if (ShouldCopySourceProperty(destination.Alignment, source.Alignment,
                blockStyle?.Justification))
        {
            destination.Alignment = source.Alignment;
        }

        if (ShouldCopySourceProperty(destination.FirstLineIndent, source.FirstLineIndent,
                (int?)blockStyle?.FirstLineMargin))
        {
            destination.FirstLineIndent = source.FirstLineIndent;
        }

        if (ShouldCopySourceProperty(destination.IndentLevel, source.IndentLevel,
                blockStyle?.IndentLevel))
        {
            destination.IndentLevel = source.IndentLevel;
        }

        if (ShouldCopySourceProperty(destination.LeftIndent, source.LeftIndent,
                (int?)blockStyle?.LeadingMargin))
        {
            destination.LeftIndent = source.LeftIndent;
        }

        if (ShouldCopySourceProperty(destination.LineSpacing, source.LineSpacing,
                blockStyle?.LineSpacing))
        {
            destination.LineSpacing = source.LineSpacing;
        }

        if (ShouldCopySourceProperty(destination.LineSpacingRule, source.LineSpacingRule,
                blockStyle?.LineSpacingRule))
        {
            destination.LineSpacingRule = source.LineSpacingRule;
        }

        if (ShouldCopySourceProperty(destination.ListAlignment, source.ListAlignment, null))
        {
            destination.ListAlignment = source.ListAlignment;
        }

        if (ShouldCopySourceProperty(destination.ListStart, source.ListStart, null))
        {
            destination.ListStart = source.ListStart;
        }

        if (ShouldCopySourceProperty(destination.ListTab, source.ListTab, null))
        {
            destination.ListTab = source.ListTab;
        }

        if (ShouldCopySourceProperty(destination.ListType, source.ListType, null))
        {
            destination.ListType = source.ListType;
        }

        if (ShouldCopySourceProperty(destination.ListTypeFormat, source.ListTypeFormat, null))
        {
            destination.ListTypeFormat = source.ListTypeFormat;
        }

        if (ShouldCopySourceProperty(destination.ListColor, source.ListColor, null))
        {
            destination.ListColor = source.ListColor;
        }

        if (ShouldCopySourceProperty(destination.ListSizePercent, source.ListSizePercent, null))
        {
            destination.ListSizePercent = source.ListSizePercent;
        }

        if (ShouldCopySourceProperty(destination.RightIndent, source.RightIndent,
                (int?)blockStyle?.TrailingMargin))
        {
            destination.RightIndent = source.RightIndent;
        }

        if (ShouldCopySourceProperty(destination.RightToLeft, source.RightToLeft, null))
        {
            destination.RightToLeft = source.RightToLeft;
        }

        if (ShouldCopySourceProperty(destination.SpaceAfter, source.SpaceAfter,
                blockStyle?.SpacingAfter))
        {
            destination.SpaceAfter = source.SpaceAfter;
        }

        if (ShouldCopySourceProperty(destination.SpaceBefore, source.SpaceBefore,
                blockStyle?.SpacingBefore))
        {
            destination.SpaceBefore = source.SpaceBefore;
        }
    }

    /// <summary>
    /// When textStyle is null, spanStyle is null and lifted comparisons such as
    /// spanStyle?.DisplayCase == TextCase.Upper evaluate to false, not null. AllCaps, Shadow,
    /// Subscript and Superscript are therefore always compared against a boxed bool rather than
    /// against the destination.
    /// </summary>
    private static void CopyDifferingFontProperties(ITextFont destination, ITextFont source,
        bool symbolFont, ITextStyle? textStyle)
    {
        var spanStyle = textStyle?.BlockStyle.BaseSpanStyle;

        if (ShouldCopySourceProperty(destination.AllCaps, source.AllCaps,
                spanStyle?.DisplayCase == TextCase.Upper))
        {
            destination.AllCaps = source.AllCaps;
        }

        if (ShouldCopySourceProperty(destination.BackColor, source.BackColor,
                spanStyle?.BackgroundColor))
        {
            destination.BackColor = source.BackColor;
        }

        if (ShouldCopySourceProperty(destination.Bold, source.Bold, spanStyle?.FontIsBold))
        {
            destination.Bold = source.Bold;
        }

        if (ShouldCopySourceProperty(destination.ForeColor, source.ForeColor,
                spanStyle?.ForegroundColor))
        {
            destination.ForeColor = source.ForeColor;
        }

        if (ShouldCopySourceProperty(destination.Italic, source.Italic, spanStyle?.FontIsItalic))
        {
            destination.Italic = source.Italic;
        }

        if (ShouldCopySourceProperty(destination.Kerning, source.Kerning, null))
        {
            destination.Kerning = source.Kerning;
        }

        if (ShouldCopySourceProperty(destination.LanguageId, source.LanguageId, null))
        {
            destination.LanguageId = source.LanguageId;
        }

        // For a symbol font the name is never copied, whatever the style says.
        if (!symbolFont && ShouldCopySourceProperty(destination.Name, source.Name,
                spanStyle?.FontFamily))
        {
            destination.Name = source.Name;
        }

        if (ShouldCopySourceProperty(destination.Shadow, source.Shadow,
                spanStyle?.Shadow == TextStyleShadowStyle.Default))
        {
            destination.Shadow = source.Shadow;
        }

        if (ShouldCopySourceProperty(destination.Size, source.Size, spanStyle?.FontSize))
        {
            destination.Size = source.Size;
        }

        if (ShouldCopySourceProperty(destination.SmallCaps, source.SmallCaps, null))
        {
            destination.SmallCaps = source.SmallCaps;
        }

        if (ShouldCopySourceProperty(destination.Spacing, source.Spacing, spanStyle?.Spacing))
        {
            destination.Spacing = source.Spacing;
        }

        if (ShouldCopySourceProperty(destination.StrikeThrough, source.StrikeThrough,
                spanStyle?.FontIsStrikeout))
        {
            destination.StrikeThrough = source.StrikeThrough;
        }

        if (ShouldCopySourceProperty(destination.Subscript, source.Subscript,
                spanStyle?.Elevation == Elevation.Subscript))
        {
            destination.Subscript = source.Subscript;
        }

        if (ShouldCopySourceProperty(destination.Superscript, source.Superscript,
                spanStyle?.Elevation == Elevation.Superscript))
        {
            destination.Superscript = source.Superscript;
        }

        if (ShouldCopySourceProperty(destination.Underline, source.Underline,
                spanStyle?.FontIsUnderline))
        {
            destination.Underline = source.Underline;
        }

        if (ShouldCopySourceProperty(destination.UnderlineStyle, source.UnderlineStyle,
                spanStyle?.UnderlineStyle))
        {
            destination.UnderlineStyle = source.UnderlineStyle;
        }
    }

    /// <summary>
    /// When the style defines a value, the source is copied only if it differs from that style
    /// value; otherwise it is copied when it differs from the destination. Example: style size 24,
    /// source 24, destination 18 returns false, so the destination keeps 18. Two nulls count as
    /// equal, so nothing is copied.
    /// </summary>
    private static bool ShouldCopySourceProperty(object? destinationProperty,
        object? sourceProperty, object? styleProperty)
    {
        if (styleProperty != null)
        {
            return !Equals(sourceProperty, styleProperty);
        }

        return !Equals(destinationProperty, sourceProperty);
    }

    #region "TextShape Interface"

    /// <summary>
    /// Indeterminate makes WrapText fall back to InheritedWrapText. No history entry or dirty
    /// marking is made here.
    /// </summary>
    public void ResetWrapText() => wrapText = BoolState.Indeterminate;

    /// <summary>
    /// The check flag guards against re-entry. If asking the default context shape for WrapText
    /// leads back here, the nested call sees the flag set and skips straight to the placeholder or
    /// DefaultWrapText instead of recursing. The finally block clears the flag even on an
    /// exception. When the default context shape is missing or is this box, the placeholder is
    /// used, then DefaultWrapText.
    /// </summary>
    private bool InheritedWrapText
    {
        get
        {
            if (!inheritedWrapTextCheck)
            {
                inheritedWrapTextCheck = true;
                try
                {
                    if (this.DefaultContextShape<ITextBoxBase>() is { } defaultBox &&
                        !ReferenceEquals(defaultBox, this))
                    {
                        return defaultBox.WrapText;
                    }
                }
                finally
                {
                    inheritedWrapTextCheck = false;
                }
            }

            return Placeholder?.WrapText ?? DefaultWrapText;
        }
    }

    public bool WrapText
    {
        // An explicit value is read through GetWrapTextCore, which subclasses may override;
        // Indeterminate defers to the inherited value.
        get => wrapText != BoolState.Indeterminate ? GetWrapTextCore() : InheritedWrapText;
        set
        {
            // The comparison is with the effective value, so setting a box to the value it already
            // inherits adds no history entry and changes nothing.
            if (WrapText == value)
            {
                return;
            }

            AddHistory(Properties.Resources.FormatTextBoxTransactionName);

            // When this box is the editing context shape, a value equal to the inherited one is
            // stored as Indeterminate so the box keeps following its inheritance. Otherwise this
            // box's own value is cleared and the value is passed to the editing box, whose setter
            // runs in full.
            var editingBox = this.EditingContextShape<ITextBoxBase>();
            if (ReferenceEquals(editingBox, this))
            {
                wrapText = value == InheritedWrapText
                    ? BoolState.Indeterminate
                    : value.ToBoolState();
            }
            else
            {
                wrapText = BoolState.Indeterminate;
                editingBox.WrapText = value;
            }

            // Turning wrap on marks the size as user defined; turning it off leaves that flag
            // unchanged.
            if (value)
            {
                UserDefinedSize = true;
            }

            if (DrawAutofit == Autofit.ShrinkTextOnOverflow)
            {
                ResizeToFitText();
            }

            MakeDirty(true);
        }
    }

    /// <summary>
    /// In a single-language project, or for the primary language, the stored setting applies; a
    /// null language stands for the display language. Every other language always wraps.
    /// </summary>
    public bool WrapTextForLanguage(ILanguage? language)
    {
        if (!Project.IsMultiLanguageProject ||
            Project.Languages.PrimaryLanguage.Equals(language ??
                                                     Project.Languages.DisplayLanguage))
        {
            return WrapText;
        }

        return true;
    }

    protected virtual bool GetWrapTextCore() => wrapText == BoolState.True;

    public virtual bool DefaultWrapText => false;

    #endregion

    /// <summary>
    /// Uses the same re-entry guard as InheritedWrapText, but the last fallback is true rather than
    /// a virtual default.
    /// </summary>
    private bool InheritedScrollOnOverflow
    {
        get
        {
            if (!inheritedScrollOnOverflowCheck)
            {
                inheritedScrollOnOverflowCheck = true;
                try
                {
                    if (this.DefaultContextShape<ITextBoxBase>() is { } defaultBox &&
                        !ReferenceEquals(defaultBox, this))
                    {
                        return defaultBox.ScrollOnOverflow;
                    }
                }
                finally
                {
                    inheritedScrollOnOverflowCheck = false;
                }
            }

            return Placeholder?.ScrollOnOverflow ?? true;
        }
    }

    /// <summary>
    /// The checks run in order and the first match wins: the packaging feature forces true, old
    /// autofit defaults force false, a non-primary display language forces true, and any autofit
    /// other than NoAutofit forces false. Only after these does the stored three-state value apply.
    /// Example: with scrollOnOverflow True, Autofit ShrinkTextOnOverflow, new defaults on, a
    /// single-language project and no packaging feature, the getter returns false.
    /// </summary>
    public virtual bool ScrollOnOverflow
    {
        get
        {
            if (FeatureExtensions.IsAvailable(Features.ContentLibraryPackaging))
            {
                return true;
            }

            if (UseNewAutofitDefaults == false)
            {
                return false;
            }

            if (Project.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage())
            {
                return true;
            }

            if (Autofit != Autofit.NoAutofit)
            {
                return false;
            }

            if (scrollOnOverflow == BoolState.Indeterminate)
            {
                return InheritedScrollOnOverflow;
            }

            return scrollOnOverflow == BoolState.True;
        }
        set
        {
            //The "Use New Autofit Defaults" setting forces the shape's
            //behavior when reading when value hasn't been modified, but
            //we still need to write the value into scrollOnOverflow when set
            //so that once the forcing setting is toggled off, the shape is
            //already configured with the forced value.
            var continueIfUsingNewAutofitDefaults = UseNewAutofitDefaults == false;

            // Because the early return is skipped under old defaults, every set then adds a
            // history entry and marks the box dirty, even for an unchanged value.
            if (ScrollOnOverflow == value && !continueIfUsingNewAutofitDefaults)
            {
                return;
            }

            AddHistory(Properties.Resources.FormatTextBoxTransactionName);

            var editingBox = this.EditingContextShape<ITextBoxBase>();
            if (ReferenceEquals(editingBox, this))
            {
                // A value matching the inherited one is stored as Indeterminate, and a non-editing
                // box forwards the value, just as in WrapText.
                scrollOnOverflow = value == InheritedScrollOnOverflow
                    ? BoolState.Indeterminate
                    : value.ToBoolState();
            }
            else
            {
                scrollOnOverflow = BoolState.Indeterminate;
                editingBox.ScrollOnOverflow = value;
            }

            // Unlike WrapText, this also marks the paragraphs dirty, and no refit to the text is
            // run.
            MakeDirty(true);
            MakeParagraphsDirty();
        }
    }

    /// <summary>
    /// Follows the same language rule as WrapTextForLanguage: any non-primary language always
    /// scrolls.
    /// </summary>
    public bool ScrollOnOverflowForLanguage(ILanguage? language)
    {
        if (!Project.IsMultiLanguageProject ||
            Project.Languages.PrimaryLanguage.Equals(language ??
                                                     Project.Languages.DisplayLanguage))
        {
            return ScrollOnOverflow;
        }

        return true;
    }

    /// <summary>
    /// Values go through the public setters, so the WrapText setter's history, editing-box
    /// forwarding and refit run here. The source's effective WrapText is copied, so a value it only
    /// inherits may be stored as Indeterminate on this box when it matches this box's own
    /// inheritance.
    /// </summary>
    public override void CopyFrom(IShape source)
    {
        base.CopyFrom(source);

        if (!(source is ITextBoxBase src))
        {
            return;
        }

        TextBounds = src.TextBounds;

        TextShadow = src.TextShadow;
        WrapText = src.WrapText;
        TextDirection = src.TextDirection;
        PlainText = src.PlainText;
    }

    public override void Paste(ShapePasteEventArgs e)
    {
        base.Paste(e);

        // The factor is this project's document scale divided by the source slide's scale, and an
        // empty source slide size counts as scale 1. Example: a project scale of 2 and a source
        // scale of 4 give 0.5, so each cloned style is scaled by 0.5.
        var sourceScaleFactor = FontScaler.DocumentScale(FontScaler.FontRelativeSize,
            Project.UseNewFontScaling) /
                                (e.SlideSize.IsEmpty ? 1 : FontScaler.DocumentScale(e.SlideSize, e.UseNewFontScaling));

        // At a factor of exactly 1 the input sequence is returned as is. Otherwise clones are
        // scaled rather than the styles that were passed in.
        IEnumerable<ITextStyle> UnScaleTextStyles(IEnumerable<ITextStyle> textStyles)
        {
            if (sourceScaleFactor == 1)
            {
                return textStyles;
            }

            var result = new List<ITextStyle>();
            foreach (var textStyle in textStyles)
            {
                var unscaledStyle = (ITextStyle)((ICloneable)textStyle).Clone();
                unscaledStyle.Scale(sourceScaleFactor);
                result.Add(unscaledStyle);
            }

            return result;
        }

        // Styles the slide lacks are added before the formatting check, so they arrive even for a
        // text-only paste. The addition forms one undo group that records the slide's style
        // collection before changing it.
        var missingTextStyles = TextStylesHelper.GetMissingTextStyles(e.TextStyles,
                Slide.TextStyles)
            .ToList();

        if (missingTextStyles.Count > 0)
        {
            using (var group = UndoManager.BeginUndoGrouping(
                Properties.Resources.AddTextStyleCommandTransactionName))
            {
                group.Add(Slide.TextStyles);

                Slide.TextStyles.AddRange(missingTextStyles);
            }
        }

        // Only a paste that keeps text and formatting goes on to rewrite fonts and apply the style
        // delta.
        if (e.PasteFormatting != Zaldaren.Model.PasteFormatting.TextAndFormatting)
        {
            return;
        }

        var unScaledTextStyles = UnScaleTextStyles(e.TextStyles);

        using var textEditor = new TextEditor(this);
        // Faces written as "+major" and "+minor" in the pasted state are replaced by the source's
        // major and minor font names when these differ from this box's names. This happens before
        // the state is loaded into the editor.
        if (e.TextBaseFormat != null &&
            (e.TextBaseFormat.MajorFontName != MajorFontName))
        {
            InternalText =
                DocumentStateHelper.ReplaceFontFace(InternalText, "+major",
                    e.TextBaseFormat.MajorFontName, true);
        }

        if (e.TextBaseFormat != null &&
            (e.TextBaseFormat.MinorFontName != MinorFontName))
        {
            InternalText =
                DocumentStateHelper.ReplaceFontFace(InternalText, "+minor",
                    e.TextBaseFormat.MinorFontName, true);
        }

        // The rewritten state is loaded, the unscaled styles are applied as a delta together with
        // the source format and the scale factor, and the resulting state replaces InternalText.
        textEditor.LoadRtfOrState(InternalText);
        InternalText = textEditor.Control.Document
            .ApplyStyleDelta(unScaledTextStyles, e.TextBaseFormat,
                this, sourceScaleFactor);
    }

    protected override void OnRotatedChanged()
    {
        base.OnRotatedChanged();
        MakeDirty(true);
    }

    protected internal override RectangleF GetBoundsCore(BoundsArgs? e)
    {
        // Every bounds query first checks the default font, so the bounds returned already reflect
        // any refit it triggers.
        ResizeIfDefaultFontChanged();
        return base.GetBoundsCore(e);
    }

    /// <summary>
    /// We be iterative since resizing will change the default font size because we only call this method when the bounds are asked for.
    /// </summary>
    private void ResizeIfDefaultFontChanged()
    {
        // The method runs only on the main thread, for a shape on a slide with a project, under
        // drawn shrink-on-overflow autofit, while the project file exists and is not saving, and
        // when theme fonts are available.
        if (Slide == null || ThreadHelper.IsMainThread == false || Project == null)
        {
            return;
        }

        if (DrawAutofit != Autofit.ShrinkTextOnOverflow)
        {
            return;
        }

        if (Project.ProjectFile == null || Project.ProjectFile.Saving ||
            resizingBounds)
        {
            return;
        }

        if ((ThemeFonts?.MajorFontName == null) &&
            (ProjectProvider.CurrentThemeFonts == null))
        {
            return;
        }

        var defaultFontName = DefaultFontName;
        // The first call records the current default name and size as a baseline without resizing.
        // A recorded size of zero counts as not yet recorded.
        if (string.IsNullOrEmpty(lastResizedDefaultFontName))
        {
            lastResizedDefaultFontName = defaultFontName;
        }

        if (Math.Abs(lastResizedDefaultFontSize) < float.Epsilon)
        {
            lastResizedDefaultFontSize = GetDefaultFontSize();
        }

        // Later calls refit only when the name or size differs from the baseline. Example: with a
        // baseline of 18 and a current default of 24, the box refits and the baseline becomes 24.
        if (lastResizedDefaultFontName == defaultFontName &&
            Math.Abs(lastResizedDefaultFontSize - GetDefaultFontSize()) < float.Epsilon)
        {
            return;
        }

        // resizingBounds stops a nested call made during the refit from starting another one, and
        // finally clears it even on an exception.
        resizingBounds = true;
        try
        {
            // Boxes that cannot be edited inline and DucknessMachine placeholders skip the refit,
            // but their baseline still updates, so they are not checked again until the font
            // changes once more.
            if (CanInlineEdit && PlaceholderType != PlaceholderType.DucknessMachine)
            {
                ResizeToFitText();
            }

            lastResizedDefaultFontName = defaultFontName;
            lastResizedDefaultFontSize = GetDefaultFontSize();
        }
        finally
        {
            resizingBounds = false;
        }
    }

    public override void OnMoved(MoveReason moveReason)
    {
        base.OnMoved(moveReason);
        var location = Location;
        // The old location is read from the layer after base.OnMoved has run.
        var oldLocation = Layer.OldLocation;

        // When layout is not suspended, the layer derives autofit and wrap from the location
        // change, and both are applied through their setters, which record history.
        if (!IsLayoutSuspended && Layer is TextBoxBaseLayer tbLayer && CanInlineEdit)
        {
            var (autofit, wrap) =
                tbLayer.GetAutofitChangeFromLocationChange(oldLocation, location);
            Autofit = autofit;
            WrapText = wrap;
        }

        // A refit needs a total change in width plus height of more than 0.5. Example: width +0.3
        // and height -0.3 sum to 0.6, so it refits; +0.2 and +0.2 give 0.4, so it returns.
        if (Math.Abs(oldLocation.Width - location.Width) +
            Math.Abs(oldLocation.Height - location.Height) <= 0.5)
        {
            return;
        }

        if (DrawAutofit == Autofit.ShrinkTextOnOverflow)
        {
            ResizeToFitText();
        }
    }

    public override void MovedBy(IShape focusedShape)
    {
        base.MovedBy(focusedShape);
        var location = Location;
        // Uses the same 0.5 size threshold as OnMoved, but without deriving autofit or wrap from
        // the layer.
        if (Math.Abs(Layer.OldLocation.Width - location.Width) +
            Math.Abs(Layer.OldLocation.Height - location.Height) <= 0.5)
        {
            return;
        }

        if (DrawAutofit == Autofit.ShrinkTextOnOverflow)
        {
            ResizeToFitText();
        }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        // Paragraphs are marked dirty before base.OnSizeChanged runs, and IssueData is then
        // flagged as user changed.
        MakeParagraphsDirty();
        base.OnSizeChanged(e);

        IssueData.UserChanged = true;
    }

    protected override void OnPlaceholderTypeChanged(EventArgs e)
    {
        base.OnPlaceholderTypeChanged(e);
        // Becoming any placeholder turns wrapping on through the setter, which also marks the size
        // user defined. Returning to NotAPlaceholder leaves wrap as it is.
        if (PlaceholderType != PlaceholderType.NotAPlaceholder)
        {
            WrapText = true;
        }
    }

    public virtual bool DrawText => true;

    public bool HideText
    {
        get => hideText;
        set
        {
            // An unchanged value returns without raising the change event.
            if (hideText == value)
            {
                return;
            }

            hideText = value;
            // Thumbnail updates are suspended while the editing state's text box is updated, and
            // the finally block resumes them. That box's HideText runs its own setter.
            // OnHideTextChanged is raised only after updates resume.
            SuspendThumbnailUpdate();
            try
            {
                //Also change text visiblity on current editing state shape
                if (EditingContextState != this &&
                    EditingContextState.ShapeOnState is ITextBoxBase tb)
                {
                    tb.HideText = value;
                }
            }
            finally
            {
                ResumeThumbnailUpdate();
            }

            OnHideTextChanged(EventArgs.Empty);
        }
    }
}
