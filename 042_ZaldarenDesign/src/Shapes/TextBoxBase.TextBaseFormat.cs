/*
 * Turns a text box's stored rich text or document state into display text and keeps its
 * per-language plain-text caches in step with edits. Edits enter through SetTextCore, which groups
 * undo, stores the value and, on the default state of a multi-state shape, pushes the edit to
 * linked state copies. OnTextChanged then clears cached plain text, re-detects right-to-left,
 * refits the box and marks it dirty. Display and plain-text lookups try the editing-context state
 * first, then fall back to the default state's text box or the placeholder default text. Explicit
 * ITextBaseFormat and ITextColorSchemeBaseFormat members give text readers and editors the shape's
 * fonts, colours, alignment and caps.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.Issues.Internal;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.RichText;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes
{
    public abstract partial class TextBoxBase : Shape, ITextBoxBase, ITextColorSchemeBaseFormat, Zaldaren.Model.Text.ITextBaseFormat
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TextBoxBase" /> is rtl.
        /// </summary>
        /// <value><c>true</c> if rtl; otherwise, <c>false</c>.</value>
        public bool RightToLeft
        {
            get { return rightToLeft; }
            set
            {
                // Returning on an unchanged value skips the state propagation and the change
                // callback. It also ends the round trip when a state copy's setter assigns the
                // same value back to this shape.
                if (rightToLeft == value) return;

                rightToLeft = value;

                if (HasStates || IsStateShape)
                {

                    // On a state slide the states come from the slide's ShapeStates; otherwise
                    // they are this shape's own States. Only each state's default shape that is a
                    // text box receives the value.
                    foreach (ITextBoxBase textbox in
                        from s in this.Slide as IShapeState == null ? this.States : (this.Slide as IShapeState).ShapeStates
                        where s.DefaultShape is ITextBoxBase
                        select s.DefaultShape as ITextBoxBase)
                    {
                        textbox.RightToLeft = value;
                    }
                }

                // Raised only after every state copy has been updated.
                OnRightToLeftChanged(EventArgs.Empty);

            }
        }

        /// <summary>
        /// Called when the <see cref="RightToLeft" /> value changes.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs" /> object containing the event data.</param>
        protected virtual void OnRightToLeftChanged(EventArgs e)
        {

        }

        /// <summary>
        /// Gets the document scale.
        /// </summary>
        /// <value>The document scale.</value>
        public float DocumentScaleFactor
        {
            get
            {
                try
                {
                    // The scale comes from the slide size when there is a slide, and from the
                    // project size otherwise.
                    return FontScaler.DocumentScale(this.Slide?.Size ?? this.Project.Size, this.Project.UseNewFontScaling);
                }
                catch (NullReferenceException nre)
                {
                    // These Data entries record which of slide, project and their values were
                    // null. The bare throw keeps the original stack trace.
                    nre.Data["Slide is null?"] = (this.Slide == null).ToString();
                    nre.Data["Project is null?"] = (this.Project == null).ToString();
                    nre.Data["Slide size or null"] = (this.Slide?.Size).ToString();
                    nre.Data["Use new font scaling or null"] = (this.Project?.UseNewFontScaling).ToString();
                    throw;
                }
            }
        }

        protected override string GetTextCore(string text, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            // The text passes through ScaleNonDefaultFonts first. FormatText then applies the
            // theme and the default paragraph style.
            return FormatText(ScaleNonDefaultFonts(text), drawingTheme);
        }

        /// <summary>
        /// Sets the text core.
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void SetTextCore(string value)
        {
            // Null becomes an empty string, so the format checks and comparisons below always get
            // a string.
            if (value == null) value = "";

            // Both format checks run on the incoming value before it is unscaled.
            var rtf = DocumentStateHelper.IsRtf(value);

            var isState = DocumentStateHelper.IsDocument(value);

            // The value as given is kept, so the no-op check below accepts a match on either the
            // given or the unscaled form.
            var newValue = value;

            value = UnscaleNonDefaultFonts(value);
            var oldValue = this.Text;
            // When the stored text already equals either form, returning here avoids an undo
            // entry, a change notification and propagation to state copies.
            if (oldValue == value || oldValue == newValue)
            {
                return;
            }

            // Only rich text or document-state values open an undo group, named for typing. Other
            // values, or a missing UndoManager, leave undoGroup null, and the using statement
            // accepts null.
            using (var undoGroup = (rtf || isState) ? UndoManager?.BeginUndoGrouping(Properties.Resources.TypingTransationName) : null)
            {
                undoGroup?.Add(this);

                // These are captured before base.SetTextCore replaces the text. The old plain text
                // shows which state copies still mirror the default state.
                var sourceStatePlaintext = StatePlainText;
                var sourceText = this.Text;

                base.SetTextCore(value);
                NotifyTextChanged();

                // The flag stops re-entry: assigning otherTextBox.Text below can reach this method
                // again. The finally block clears the flag even if propagation throws.
                if (!updatingStateText)
                {
                    updatingStateText = true;
                    try
                    {
                        if (IsStateShape)
                        {
                            if (this.Slide is IShapeState state)
                            {
                                // Only edits made on the default state are pushed to the other
                                // states.
                                if (state.IsDefault) // detecting change on default slide
                                {
                                    foreach (var overriddenState in state.ShapeStates.Where(s => s != state))
                                    {
                                        if (overriddenState.DefaultShape is ITextBoxBase otherTextBox)
                                        {
                                            if (otherTextBox == this) continue;

                                            // A copy whose plain text differs from the default's
                                            // old plain text was edited on its own, so it is left
                                            // untouched.
                                            if (otherTextBox.PlainText != sourceStatePlaintext) continue; // it's linked to something else

                                            // The copy is cleared so it inherits from the default
                                            // again in three cases: it is already empty, its
                                            // formatted text equals the old default text, or
                                            // formatting the new value gives the same result as
                                            // formatting its own text.
                                            if (otherTextBox.InternalText == string.Empty || otherTextBox.GetTextCore(otherTextBox.InternalText) == sourceText || otherTextBox.GetTextCore(value) == otherTextBox.GetTextCore(otherTextBox.InternalText))
                                            {
                                                // only override if its the same                                           
                                                otherTextBox.InternalText = string.Empty; // clear out text
                                                otherTextBox.ResetPlainText();
                                            }
                                            else
                                            {

                                                // update the state shapes using the document state to translate properly
                                                if (otherTextBox.PlainText != this.StatePlainText)
                                                {
                                                    // The copy keeps its own formatting but takes the
                                                    // default's new characters. Its text is loaded, all
                                                    // of it is selected, and the selection is replaced
                                                    // with the new plain text. The resulting state is
                                                    // stored back.
                                                    using (var textEditor = new TextEditor(this))
                                                    {
                                                        textEditor.LoadRtfOrState(otherTextBox.Text);
                                                        textEditor.Control.SelectAll();
                                                        textEditor.Control.Document.Selection.Text = this.StatePlainText;
                                                        otherTextBox.Text = textEditor.Control.Document.State;
                                                        otherTextBox.ResetPlainText();
                                                    }
                                                }

                                            }


                                        }

                                    }
                                }
                            }

                        }
                    }
                    finally
                    {
                        updatingStateText = false;
                    }
                }

                // Invalidation runs inside the undo group, after all state copies are updated.
                Invalidate();
            }

        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Cached plain text is dropped first, so the steps below and later readers derive it
            // from the new text.
            ResetPlainText();
            // Direction is recomputed from the content on every change. Through the setter it also
            // reaches the state copies.
            RightToLeft = CheckRightToLeft(this.Text);
            if (DrawAutofit == Autofit.Text)
            {
                // Resizing needs theme fonts from the shape or the project. With neither available
                // the resize is skipped.
                if (ThemeFonts != null || ProjectProvider.CurrentThemeFonts != null)
                {
                    ResizeToFitText();
                }
            }
            // The shape and its paragraphs are marked dirty before the base implementation runs.
            MakeDirty(true);
            MakeParagraphsDirty();
            base.OnTextChanged(e);
        }

        static bool CheckRightToLeft(string text)
        {
            return TextDocument.AnyRightToLeftText(text);
        }

        protected static string ScaleNonDefaultFonts(string text)
        {
            return text;
        }

        protected static string UnscaleNonDefaultFonts(string text)
        {
            return text;
        }

        /// <summary>
        /// Shapes the button clicked.
        /// </summary>
        /// <param name="e">The <see cref="ShapeButtonClickEventArgs" /> instance containing the event data.</param>
        public override void OnShapeButtonClicked(ShapeButtonClickEventArgs e)
        {
            // Only the autofit button is handled here; every other button goes to the base class.
            // A left click cycles the autofit mode and a right click opens the text box format
            // panel.
            if (e.Button == ShapeButton.Autofit)
            {
                switch (e.MouseButtons)
                {
                    case MouseButtons.Left:

                        using (UndoManager?.BeginUndoGrouping(Properties.Resources.FormatTextBoxTransactionName))
                        {
                            // From Text with wrapping the mode becomes NoAutofit, still wrapping.
                            // From Text without wrapping it stays Text and turns wrapping on. From
                            // NoAutofit it becomes Text with wrapping. Any other mode is left as
                            // it is.
                            switch (Autofit)
                            {
                                case Autofit.Text:
                                    if (WrapText)
                                    {
                                        Autofit = Autofit.NoAutofit;
                                        WrapText = true;
                                    }
                                    else if (!WrapText)
                                    {
                                        Autofit = Autofit.Text;
                                        WrapText = true;

                                        // A box wider than half the slide is narrowed to half the
                                        // slide width when its right edge, offset by the slide
                                        // location, passes the root slide width. For example, on
                                        // an 800-wide slide a 500-wide box that overflows becomes
                                        // 400 wide.
                                        if (Width > Slide.Size.Width / 2)
                                        {
                                            if (Slide.Location.X + Right > Slide.RootSlide.Size.Width)
                                            {
                                                Width = Slide.Size.Width / 2;
                                            }
                                        }


                                        // DrawAutofit, not Autofit, decides the resize, matching
                                        // the check in OnTextChanged.
                                        if (DrawAutofit == Autofit.Text)
                                        {
                                            ResizeToFitText();
                                        }
                                    }
                                    break;

                                case Autofit.NoAutofit:
                                    Autofit = Autofit.Text;
                                    WrapText = true;
                                    break;
                            }
                        }

                        break;
                    case MouseButtons.Right:

                        FormatShape.Show(ToolType.TextBox);

                        break;
                }

                return;
            }

            base.OnShapeButtonClicked(e);
        }

        public virtual string DefaultText
        {
            get
            {
                // A placeholder prompt is returned only for an inline-editable shape on a slide
                // with a defined placeholder type. Every other case returns an empty string.
                if (CanInlineEdit && Slide != null)
                {
                    if (PlaceholderType != PlaceholderType.Undefined)
                    {
                        return Slide.GetDefaultPlaceholderText(this.PlaceholderType);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }

            }
        }

        public string DisplayText
        {
            get
            {
                return GetDisplayText(this.DrawingTheme);
            }
        }

        #region Locale

        public string GetPlainInternalTextForLanguage(ILanguage language)
        {
            // Only null falls through; a cached empty string is returned as is.
            var localPlaintext = GetPlainTextForLanguage(language);
            if (localPlaintext != null) return localPlaintext;

            var xmlText = this.InternalTextForLanguage(language);
            // With no cached value, the plain text is derived from the language's internal text
            // after formatting. A language with no internal text gives an empty string.
            if (!string.IsNullOrEmpty(xmlText))
            {
                return TextEditor.GetPlainText(GetTextCore(xmlText));
            }
            return string.Empty;
        }

        #endregion

        #region Get display text

        public string GetDisplayTextForLanguage(ILanguage language)
        {
            return GetDisplayTextForLanguage(language, this.DrawingTheme);
        }

        public string GetDisplayText(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            return GetDisplayText(EditingContextState, drawingTheme, null);
        }

        public string GetDisplayTextForLanguage(ILanguage language, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            return GetDisplayText(EditingContextState, drawingTheme, language);
        }

        public virtual string GetDisplayText(IShapeStateInfo shapeState, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, ILanguage language = null)
        {
            // Single-language projects use GetText. Multi-language projects use the requested
            // language, or the display language when none is given.
            var text = !this.Project.IsMultiLanguageProject
                ? GetText(drawingTheme)
                : GetTextForLanguage(language ?? this.Project?.Languages?.DisplayLanguage, drawingTheme);

            // The text colour scheme is merged into the theme. The text is reformatted only when
            // the theme's scheme differs from TextColorScheme.
            var textDrawingTheme = drawingTheme.UpdateColorScheme(TextColorScheme);
            if (drawingTheme.ThemeColorScheme != TextColorScheme)
            {
                text = FormatText(text, textDrawingTheme);
            }

            // Empty text or empty plain text falls back to the formatted placeholder default, so
            // an empty box still shows its prompt. PlainText is read for the display language, not
            // for the language parameter.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(PlainText))
            {
                text = FormatText(DefaultText, textDrawingTheme);
            }

            return text;
        }

        public string GetRawPlainText()
        {
            // The plain text comes from the raw editing-context text. When that is empty it falls
            // back to the default text, and GetVariablesUsedInText scans the result.
            var rawPlainText = TextDocument.ExtractPlainText(EditingContextRawText);
            if (string.IsNullOrEmpty(rawPlainText))
            {
                rawPlainText = TextDocument.ExtractPlainText(DefaultText);
            }
            return rawPlainText;
        }

        #region Major font name

        protected string MajorFontName
        {
            get
            {
                // A placeholder's font is used only when the placeholder sets no explicit default
                // style and this shape has no style or the normal style.
                bool ShouldUsePlaceholderFontName(IPlaceholder ph) =>
                    ph.Defaults.ExplicitDefaults.DefaultTextStyle == null &&
                    (DefaultTextStyle == null || DefaultTextStyle.Equals(BaseSpanStyle.NormalStyleRef));

                // Without a slide of its own, the shape uses the project's current slide.
                var slide = this.Slide ?? ProjectProvider.CurrentSlideBase;

                if (slide != null &&
                    PlaceholderType == PlaceholderType.TitleOnly)
                {
                    // Title-only shapes take their font from the master slide's title-only
                    // placeholder, mapped through the shape's or the project's theme fonts.
                    var titlePh = slide.RootSlide.MasterSlide?.GetPlaceholder(PlaceholderType.TitleOnly);
                    if (titlePh != null && ShouldUsePlaceholderFontName(titlePh))

                        return (ThemeFonts ?? ProjectProvider.CurrentThemeFonts).MapPlaceholderToFontName(titlePh.DefaultFontName);
                }

                // Otherwise the theme's major font is used, from the shape's theme fonts or else
                // the project's.
                return ThemeFonts?.MajorFontName ?? ProjectProvider.CurrentThemeFonts.MajorFontName;
            }
        }


        string ITextBaseFormat.MinorFontName
        {
            // The protected MinorFontName is cleaned with PlaceholderDefaults.CleanFont and then
            // mapped to a font name through the theme fonts.
            get { return (this.ThemeFonts ?? ProjectProvider.CurrentThemeFonts).MapPlaceholderToFontName(PlaceholderDefaults.CleanFont(this.MinorFontName)); }
        }

        float ITextBaseFormat.DefaultFontSize
        {
            get { return GetDefaultFontSize(); }
        }

        Model.Text.TextColor ITextBaseFormat.DefaultForeColor
        {
            get { return this.DefaultForeColor; }
        }

        Color ITextColorSchemeBaseFormat.GetDefaultForeColor(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            var themeColor = this.DefaultForeColor;
            // A Default scheme in the drawing theme defers to the shape's TextColorScheme. An
            // explicit scheme in the theme takes precedence.
            var newThemeColorScheme = drawingTheme.ThemeColorScheme == Zaldaren.Enums.ThemeColorScheme.Default ? TextColorScheme : drawingTheme.ThemeColorScheme;
            return themeColor.ToColor(drawingTheme.ThemeColors, newThemeColorScheme);
        }

        Color ITextColorSchemeBaseFormat.GetDefaultLinkColor(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            var themeColor = this.DefaultLinkColor;
            // The scheme is chosen the same way as for the fore colour.
            var newThemeColorScheme = drawingTheme.ThemeColorScheme == Zaldaren.Enums.ThemeColorScheme.Default ? TextColorScheme : drawingTheme.ThemeColorScheme;
            return themeColor.ToColor(drawingTheme.ThemeColors, newThemeColorScheme);
        }

        Color ITextBaseFormat.DefaultLinkColor
        {
            // Unlike GetDefaultLinkColor, this uses the shape's own theme colours and text scheme,
            // with no drawing theme.
            get { return this.DefaultLinkColor.ToColor(this.ThemeColors, this.TextColorScheme); }
        }

        bool ITextBaseFormat.DefaultSmallCaps
        {
            get { return this.DefaultCapitalizationType == Zaldaren.Enums.CapitalizationType.SmallCaps; }
        }

        bool ITextBaseFormat.DefaultAllCaps
        {
            get { return this.DefaultCapitalizationType == Zaldaren.Enums.CapitalizationType.AllCaps; }
        }

        Zaldaren.Enums.TextAlign ITextBaseFormat.DefaultTextAlign
        {
            get
            {
                // Any alignment outside the four mapped values becomes Left.
                switch (this.DefaultHorizontalAlign)
                {
                    case HorizontalAlign.Right:
                        return Zaldaren.Enums.TextAlign.Right;
                    case HorizontalAlign.Left:
                        return Zaldaren.Enums.TextAlign.Left;
                    case HorizontalAlign.Center:
                        return Zaldaren.Enums.TextAlign.Center;
                    case HorizontalAlign.Justify:
                        return Zaldaren.Enums.TextAlign.Justify;
                    default:
                        return Zaldaren.Enums.TextAlign.Left;
                }
            }
        }

        string ITextBaseFormat.MajorFontName
        {
            // This follows the same clean-then-map path as MinorFontName.
            get { return (this.ThemeFonts ?? ProjectProvider.CurrentThemeFonts).MapPlaceholderToFontName(PlaceholderDefaults.CleanFont(this.MajorFontName)); }
        }

        public virtual ITextStyleRef DefaultTextStyle
        {
            get
            {
                // The appearance's style wins, then the placeholder's, then the base block style.
                return Appearance?.DefaultTextStyle
                    ?? Placeholder?.DefaultTextStyle
                    ?? BlockStyles.DefaultBase.TextStyle;
            }
            set
            {

            }
        }

        /// <summary>
        /// The factory is null when the shape does not use theme text styles; by default that means
        /// it has no placeholder. Otherwise it is created on first use and reused.
        /// </summary>
        public IThemeTextStyleFactory ThemeTextStyleFactory => !UseThemeTextStyleFactory
                                                                   ? null
                                                                   : themeTextStyleFactory ??= new ThemeTextStyleFactory(this);

        /// <summary>
        /// Null when there is no placeholder or the placeholder has no factory.
        /// </summary>
        public ITextStyle PlaceholderThemeTextStyle =>
            Placeholder?.ThemeTextStyleFactory?.GetThemeTextStyle(new TextStyleFactory(Slide));

        protected virtual bool UseThemeTextStyleFactory => Placeholder != null;

        string ITextBaseFormat.DefaultFontName
        {
            // The default font name is mapped to its placeholder form before being handed to text
            // readers.
            get { return MapFontNameToPlaceholder(DefaultFontName); }
        }

        #endregion

        bool ITextBaseFormat.DefaultTextShadow
        {
            get { return TextShadow; }
        }

        Color ITextBaseFormat.GetColor(Model.Text.TextColor textColor)
        {
            // The model colour is cast to ThemeColor and resolved against the shape's theme
            // colours and text colour scheme.
            return ((ThemeColor)textColor).ToColor(this.ThemeColors, this.TextColorScheme);
        }

        event EventHandler TextBaseFormatChanged;

        event EventHandler ITextBaseFormat.Changed
        {
            // The interface event is backed by the private TextBaseFormatChanged, which
            // NotifyTextBaseFormatChanged raises.
            add { this.TextBaseFormatChanged += value; }
            remove { this.TextBaseFormatChanged -= value; }
        }

        protected void NotifyTextBaseFormatChanged(EventArgs e)
        {
            TextBaseFormatChanged?.Invoke(this, e);
        }

        protected virtual void OnHideTextChanged(EventArgs e)
        {
        }



        #endregion

        protected string MinorFontName
        {
            get
            {
                if (PlaceholderType == PlaceholderType.Text || PlaceholderType == PlaceholderType.SubTitle)
                {
                    var slide = this.Slide ?? ProjectProvider.CurrentSlideBase;
                    var ph = slide?.RootSlide?.MasterSlide?.GetPlaceholder(PlaceholderType);
                    if (ph != null)
                    {
                        // Text and subtitle placeholders take their font from the master's
                        // placeholder of the same type, mapped with the shape's or the project's theme fonts.
                        return (this.ThemeFonts ?? ProjectProvider.CurrentThemeFonts).MapPlaceholderToFontName(ph.DefaultFontName);
                    }

                }


                // All other placeholder types, and text or subtitle shapes with no matching master
                // placeholder, use the theme's minor font.
                return this.ThemeFonts?.MinorFontName ?? ProjectProvider.CurrentThemeFonts.MinorFontName;
            }

        }

        /// <summary>
        /// Reads Appearance directly, so Appearance must not be null here.
        /// </summary>
        public virtual ThemeColorScheme TextColorScheme => Appearance.ColorScheme;

        /// <summary>
        /// Three schemes are applied in turn to the slide theme: the shape's, then the text scheme,
        /// then the appearance override last.
        /// </summary>
        public Zaldaren.Drawing.Theme.DrawingTheme CreateTextThemeDrawingEventArgs(Zaldaren.Drawing.Theme.DrawingTheme slideThemeDrawingEventArgs) =>
            slideThemeDrawingEventArgs
                    .UpdateColorScheme(this.ColorScheme)
                    .UpdateColorScheme(this.TextColorScheme)
                    .UpdateColorScheme(this.Appearance.ColorSchemeOverride);

        /// <summary>
        /// Gets the size of the slide at time that fonts where scale
        /// </summary>
        /// <value>The size of the default font relative.</value>
        SizeF DefaultFontRelativeSize
        {
            get
            {
                // While resizing, the slide size recorded for the resize is returned. Otherwise it
                // is the current slide size, so Slide must be set.
                if (resizing == false) return new SizeF(this.Slide.Size);
                return resizeSlideSize;
            }
        }

        /// <summary>
        /// format Text with clientspecific presentation defaults
        /// </summary>
        /// <param name="text">The text to have the layout applied</param>
        /// <param name="drawingTheme">
        /// Use in preview mode to override slide theme. Includes ColorScheme color overriding
        /// and Theme Fonts
        /// </param>
        /// <returns>the document state of the text that is passed in</returns>
        public string FormatText(string text, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            // The cache key is the text, the theme hash (0 for null) and the default style hash.
            // Only whitespace-only inputs are ever stored, so only those inputs can hit the cache.
            if (FormatTextCache.TryGetValue((text, drawingTheme?.GetHashCode() ?? 0, DefaultTextStyle?.GetHashCode() ?? 0), out var cachedFormattedText)) return cachedFormattedText;

            // check state
            if (DocumentStateHelper.IsDocument(text))
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    FormatTextCache[(text, drawingTheme?.GetHashCode() ?? 0, DefaultTextStyle?.GetHashCode() ?? 0)] = text;
                }

                return text;
            }

            drawingTheme ??= this.DrawingTheme;

            // With neither a given nor an own theme, the text is returned unformatted.
            if (drawingTheme == null) return text;

            // The reader formats against this shape's defaults under the chosen theme, at scale 1.
            // Its styles come from the theme's text styles and the placeholder theme factory.
            using (var textReader = new TextReader(new TextBaseFormat(this, drawingTheme, GetDefaultFontName(), false, 1f), textStyleFactory: null))
            {
                textReader.LoadRtfOrState(text,
                                          new TextStyleFactory(drawingTheme.TextStyles),
                                          ThemeTextStyleFactory);

                if (DefaultTextStyle != null)
                {
                    // Styles on the selected paragraph are reset before the default style is set,
                    // so that style governs the paragraph.
                    var tr = GetRangeToFormat(textReader);
                    var para = tr.Paragraph;
                    para.ResetStylesOnBlock();
                    para.Style = DefaultTextStyle;
                }

                var formattedText = textReader.Document.State;

                // Here the key uses the resolved theme's hash rather than the possibly null
                // argument's hash.
                if (string.IsNullOrWhiteSpace(text))
                {
                    FormatTextCache[(text, drawingTheme.GetHashCode(), DefaultTextStyle?.GetHashCode() ?? 0)] = formattedText;
                }

                return formattedText;
            }
        }


        public override void HardcodeThemeFonts(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            // The base class runs first, then the stored text is flattened so theme fonts become
            // fixed font values.
            base.HardcodeThemeFonts(drawingTheme);

            HardcodeDocumentState(drawingTheme, FlattenStateOptions.Fonts);

        }


        public override void ConvertRtfTextToDocumentState()
        {
            base.ConvertRtfTextToDocumentState();

            // Empty text is skipped. Only RTF is converted; text already in document state stays
            // as it is.
            if (string.IsNullOrEmpty(this.InternalText)) return;

            if (DocumentStateHelper.IsRtf(this.InternalText))
            {
                this.InternalText = Zaldaren.Text.RichText.RtfConverter.CommonRtfToDocumentState(this.InternalText);
            }
        }

        public override void HardcodeThemeColors(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {
            base.HardcodeThemeColors(drawingTheme);

            // This is the same flow as HardcodeThemeFonts, but it flattens colours instead.
            HardcodeDocumentState(drawingTheme, FlattenStateOptions.Colors);

        }

        void HardcodeDocumentState(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, FlattenStateOptions flattenStateOptions)
        {
            // Empty text needs no flattening.
            if (string.IsNullOrEmpty(this.InternalText)) return;

            // The editor is built with this shape's formatting, the legacy font name for the
            // theme, and scale 1. FlattenState then bakes the chosen properties into the stored
            // text using the theme's text styles.
            using (var textEditor = new TextEditor(new TextBaseFormat(this, drawingTheme, GetLegacyFontName(drawingTheme), false, 1f)))
            {
                textEditor.LoadRtfOrState(this.InternalText);
                this.InternalText = textEditor.Control.Document.FlattenState(flattenStateOptions, new TextStyleFactory(drawingTheme.TextStyles), true);
            }
        }

        public static string GetPlainText(string rtf)
        {
            return TextEditor.GetPlainText(rtf);
        }

        public static string ReplacePlainText(string originalRtf, string newPlainText)
        {
            // The editor is created with no shape format, so only the loaded text's own formatting
            // is kept.
            using (var textEditor = new TextEditor())
            {
                textEditor.LoadRtfOrState(originalRtf);
                // The new text replaces the whole selection, so it keeps the loaded formatting.
                textEditor.Control.SelectAll();
                textEditor.Control.Document.Selection.Text = newPlainText;
                return textEditor.Control.Document.State;
            }
        }

        public virtual string GetPlainTextCore(ILanguage language = null)
        {
            if (language == null)
            {
                // Without a language, plain text is derived from Text once and cached until
                // ResetPlainText clears it.
                return plaintext ??= GetPlainText(this.Text);
            }

            // A language already cached is answered directly.
            if (LocalizedPlainTextString.Contains(language))
            {
                return LocalizedPlainTextString[language];
            }

            var primaryLanguage = this.Project.Languages.PrimaryLanguage;
            if (plaintext == null)
            {
                // The primary plain text is filled first, because it is the fallback passed to Get
                // below.
                plaintext = GetPlainText(GetTextForLanguage(primaryLanguage, null));
            }

            if (!object.Equals(primaryLanguage, language))
            {
                // Only non-primary languages get their own entry. The primary language lives in
                // the plaintext field.
                LocalizedPlainTextString[language] = GetPlainText(GetTextForLanguage(language, null));
            }

            return LocalizedPlainTextString.Get(this.Project.Languages, language, plaintext);
        }

        LocalizedString LocalizedPlainTextString => localizedPlainTextString ??= new LocalizedString();

        string LocalizedPlainText
        {
            // The getter resolves through the project's languages, with plaintext as the fallback.
            // The setter passes plaintext by reference, so Set can update that field as well as
            // the per-language entries.
            get { return LocalizedPlainTextString[this.Project?.Languages, plaintext]; }
            set { LocalizedPlainTextString.Set(this.Project.Languages, value, ref plaintext); }
        }

        public string PlainText
        {
            get
            {
                // With no project or display language the plain text is empty.
                if (this.Project?.Languages?.DisplayLanguage == null) return string.Empty;

                // When the primary language is displayed, the text comes from the editing-context
                // state; otherwise the per-language lookup is used.
                if (object.Equals(this.Project?.Languages?.DisplayLanguage, (this.Project as IPlayerProject)?.PrimaryLanguage))
                {
                    return EditingContextPlainText;
                }

                return EditingContextPlainTextForLanguage(this.Project.Languages.DisplayLanguage);
            }
            set
            {
                // Writing only on a change avoids touching the caches for an equal value.
                if (PlainText != value)
                {
                    LocalizedPlainText = value;
                }
            }
        }

        public override string GetPlainTextForLanguage(ILanguage language)
        {
            return EditingContextPlainTextForLanguage(language);
        }

        bool ShouldSerializePlainText(ILanguage writerLanguage)
        {
            // A language is serialized only if it has its own cached entry. Without a language,
            // only a non-null primary plain text is written.
            if (writerLanguage != null)
            {
                return LocalizedPlainTextString.Contains(writerLanguage);
            }
            return plaintext != null;
        }

        string EditingContextPlainText
        {
            get
            {
                var statePlainText = EditingContextState.PlainText;
                // The state's own text is used when it is non-empty, or when the shape is not a
                // state shape, or when it is the default shape.
                if (!string.IsNullOrEmpty(statePlainText) || !IsStateShape || IsDefaultShape) return statePlainText;

                // A non-default state with empty text borrows from the state slide's text box.
                // That box's own plain text is used when it has no states; otherwise the default
                // state's shape is used.
                if (this.Slide is not IShapeState shapeState || shapeState.Shape is not ITextBoxBase textBox) return string.Empty;

                if (textBox.States.Count == 0) return textBox.GetPlainTextCore(null);

                textBox = (textBox.States.Default as IShapeStateInfo)?.ShapeOnState as ITextBoxBase;
                if (textBox == null) return string.Empty;

                return textBox.GetPlainTextCore(null);
            }
        }

        string EditingContextPlainTextForLanguage(ILanguage language)
        {
            // This is the per-language form of EditingContextPlainText, with the same fallbacks.
            var statePlainText = EditingContextState.GetPlainTextForLanguage(language);
            if (!string.IsNullOrEmpty(statePlainText) || !IsStateShape || IsDefaultShape) return statePlainText;

            var textBox = (this.Slide as IShapeState).Shape as ITextBoxBase;
            if (textBox == null) return string.Empty;

            if (textBox.States.Count == 0) return textBox.GetPlainTextCore(language);

            textBox = (textBox.States.Default as IShapeStateInfo)?.ShapeOnState as ITextBoxBase;
            if (textBox == null) return string.Empty;

            return textBox.GetPlainTextCore(language);
        }

        public override string InternalPlainText
        {
            get
            {
                // A cached value is returned first. An empty InternalText gives an empty string
                // without caching anything.
                if (LocalizedPlainText != null) return LocalizedPlainText;

                if (string.IsNullOrEmpty(InternalText)) return string.Empty;

                // Otherwise the plain text is derived from the formatted internal text and cached.
                LocalizedPlainText = TextEditor.GetPlainText(GetTextCore(InternalText));
                return LocalizedPlainText;
            }
        }

        protected override string StatePlainText
        {
            get
            {
                // Filled lazily from GetPlainTextCore on first read.
                if (LocalizedPlainText == null)
                {
                    LocalizedPlainText = GetPlainTextCore();
                }
                return LocalizedPlainText;
            }
            set { LocalizedPlainText = value; }
        }

        protected override string StatePlainTextForLanguage(ILanguage language)
        {
            return GetPlainTextCore(language);
        }

        public override void ResetText()
        {
            // The plain text is cleared after the base reset, so it cannot outlive the text it
            // came from.
            base.ResetText();
            ResetPlainText();
        }

        public void ResetPlainText()
        {
            var languages = this.Project?.Languages;
            if (languages != null)
            {
                // While the primary language is displayed every cached language is dropped;
                // otherwise only the display language's entry is dropped.
                if (languages.IsDisplayingPrimaryLanguage())
                {
                    localizedPlainTextString?.ClearAll();
                }
                else
                {
                    localizedPlainTextString?.Clear(languages.DisplayLanguage);
                }
            }

            // The primary plain text is always cleared, even when there is no project.
            plaintext = null;

            foreach (IShapeStateInfo state in States)
            {
                // Each other state's text box is reset as well. This shape is skipped to avoid
                // resetting itself twice.
                if (state.ShapeOnState is ITextBoxBase textBox && textBox != this)
                {
                    textBox.ResetPlainText();
                }
            }
        }

        /// <summary>
        /// The finder is created on first use and kept for later scans.
        /// </summary>
        TextBoxBaseIssueFinder IssueFinder => issueFinder ??= new TextBoxBaseIssueFinder(this);

        public override IEnumerable<IPotentialIssue> GetIssues(CancellationToken cancellationToken)
        {
            // Base issues come first, then the text box finder's. Cancellation is checked before
            // each yield, and only while the sequence is being enumerated.
            foreach (var issue in base.GetIssues(cancellationToken))
            {
                cancellationToken.ThrowIfCancellationRequested();
                yield return issue;
            }

            foreach (var issue in IssueFinder.GetIssues(cancellationToken))
            {
                cancellationToken.ThrowIfCancellationRequested();
                yield return issue;
            }
        }

        public override IList<VariableReferenceItem> GetVariablesUsed()
        {
            // The base variables are copied into a new list so the text variables can be appended.
            // Variables in text count only when the project supports variable text.
            var variables = new List<VariableReferenceItem>(base.GetVariablesUsed());
            if (this.Project.Supports(ProjectFeature.VariableText))
            {
                variables.AddRange(GetVariablesUsedInText());
            }
            return variables;
        }

        public IEnumerable<VariableReferenceItem> GetVariablesUsedInText()
        {
            // Once computed from the raw plain text, the result is reused while textVariablesCache
            // stays set.
            if (textVariablesCache != null) return textVariablesCache;

            textVariablesCache = GetVariablesUsedInText(GetRawPlainText());
            return textVariablesCache;
        }

    }

}
