/*
 * Partial text-box shape logic covering paste, autofit resizing, display text, theme font and
 * color lookup, and writing theme values into the stored text. Paste first adds any text styles
 * the slide lacks under one undo step, then, only when formatting is kept, rewrites theme font
 * references and applies the source styles scaled to this document. Bounds queries, moves and the
 * autofit button can all lead to ResizeToFitText, with a reentry flag guarding the font-change
 * check. FormatText, GetDisplayText and HardcodeDocumentState all run text through a short-lived
 * TextEditor built over a TextBaseFormat for this shape, and FormatText keeps a cache keyed by
 * text, theme hash and default style hash.
 */
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextStyles;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Toolbox;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Text.RichText;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace Zaldaren.Design.DataModel.Shapes
{
    /// <summary>
    /// Represents a TextBox Shape
    /// </summary>
    public abstract partial class TextBoxBase<TModel> : Shape<TModel>,
        ITextBoxBase,
        ITextFormatter,
        ITextFontMapper,
        IImportComplete,
        IFocus,
        ITextColorSchemeBaseFormat,
        IFindReplaceTextProvider,
        ITextBoxBasePrivateData where TModel : TextBoxBaseShapeModel, new()
    {
        #region Methods

        public override void Paste(ShapePasteEventArgs e)
        {
            base.Paste(e);

            // Ratio of the reference font scale to the source slide's scale; an empty source slide
            // size uses 1 as divisor. For example, a reference scale of 1 against a source scale
            // of 2 gives 0.5, so pasted styles are scaled by 0.5.
            float sourceScaleFactor =
                FontScaler.DocumentScale(FontScaler.FontRelativeSize, Project.UseNewFontScaling) /
                (e.SlideSize.IsEmpty ? 1 : FontScaler.DocumentScale((SizeF)e.SlideSize, Project.UseNewFontScaling));

            // Returns the input unchanged when the factor is exactly 1; otherwise scales clones,
            // so the styles held by the paste arguments are not altered.
            IEnumerable<ITextStyle> UnScaleTextStyles(IEnumerable<ITextStyle> textStyles)
            {
                if (sourceScaleFactor == 1f)
                    return textStyles;

                var scaledUnscaledTextStyles = new List<ITextStyle>();

                foreach (var textStyle in textStyles)
                {
                    var clone = (ITextStyle)textStyle.Clone();
                    clone.Scale(sourceScaleFactor);
                    scaledUnscaledTextStyles.Add(clone);
                }

                return scaledUnscaledTextStyles;
            }


            // Missing styles are added before the PasteFormatting check, so the slide gains them
            // whichever formatting mode the paste uses.
            var missingTextStyles = e.TextStyles.OfType<ITextStyle>()
                .GetMissingTextStyles(Slide.TextStyles).ToList();

            if (missingTextStyles.Any())
            {
                using (var transaction =
                    UndoManager.BeginUndoGrouping(Properties.Resources.AddTextStyleCommandTransactionName))
                {
                    // The collection is registered with the transaction before AddRange changes
                    // it, so the whole addition is one undoable step.
                    transaction.Add(Slide.TextStyles);
                    Slide.TextStyles.AddRange(missingTextStyles);
                }
            }

            // Any mode other than Maintain stops here and keeps the text as pasted.
            if (e.PasteFormatting != PasteFormatting.Maintain)
                return;

            var textStyles = UnScaleTextStyles(e.TextStyles);

            using (TextEditor textEditor = new TextEditor(this))
            {
                // The "+major" and "+minor" references are replaced with the source's own font
                // names when these differ from this shape's, so kept formatting shows the source
                // fonts rather than this theme's. If TextBaseFormat is null no replacement is
                // made.
                if (e.TextBaseFormat != null && e.TextBaseFormat.MajorFontName != MajorFontName)
                    Model.Text = (ShapeTextModel)DocumentStateHelper.ReplaceFontFace(Model.Text, "+major",
                        e.TextBaseFormat.MajorFontName, true);

                if (e.TextBaseFormat != null && e.TextBaseFormat.MinorFontName != MinorFontName)
                    Model.Text = (ShapeTextModel)DocumentStateHelper.ReplaceFontFace(Model.Text, "+minor",
                        e.TextBaseFormat.MinorFontName, true);


                // The text, with any font references already replaced, is loaded, then the
                // unscaled source styles, source base format and factor are applied as a delta,
                // and the result becomes the stored text.
                textEditor.LoadRtfOrState(Model.Text);
                Model.Text = (ShapeTextModel)textEditor.Control.Document.ApplyStyleDelta(
                    textStyles,
                    e.TextBaseFormat,
                    this, sourceScaleFactor);
            }
        }

        protected override void OnRotatedChanged()
        {
            base.OnRotatedChanged();
            // A rotation change marks the shape dirty so it is redrawn.
            MakeDirty();
        }

        protected internal override RectangleF GetBoundsCore(BoundsArgs e)
        {
            // Every bounds query first checks whether the default font changed since the last
            // autofit resize.
            ResizeIfDefaultFontChanged();
            return base.GetBoundsCore(e);
        }

        /// <summary>
        /// Refits the text box when its default font name or size differs from the values stored at
        /// the last resize. It does nothing off the main thread, without a slide, project or
        /// project file, while saving, during a nested call, or unless the effective autofit is
        /// TextResize.
        /// </summary>
        void ResizeIfDefaultFontChanged()
        {


            if (Slide == null || !CommonUtils.IsMainThread ||
                Project == null ||
                DrawAutofit != Autofit.TextResize)
                return;

            if (Project.ProjectFile == null ||
                Project.ProjectFile.Saving ||
                resizingbounds)
                return;

            var fontName = DefaultFontName;

            // Blank stored values are seeded with the current ones, so the first check compares
            // equal and returns without resizing.
            if (string.IsNullOrEmpty(Model.TextResize.LastResizedDefaultFontName))
                Model.TextResize.LastResizedDefaultFontName = fontName;

            if (FloatingPointHelper.Equal(Model.TextResize.LastResizedDefaultFontSize, 0))
                Model.TextResize.LastResizedDefaultFontSize = GetDefaultFontSize();

            // Example: stored name A at size 12, current A at size 14, so the sizes differ and the
            // resize runs, then 14 is stored.
            if ((Model.TextResize.LastResizedDefaultFontName ==
                 fontName) &&
                FloatingPointHelper.Equal(
                    Model.TextResize.LastResizedDefaultFontSize,
                    GetDefaultFontSize()))
                return;


            // The flag is checked in the guard above, so a nested call made while resizing returns
            // at once; finally clears it even if resizing throws.
            resizingbounds = true;
            try
            {
                // Non-editable shapes and table placeholders are not resized, but the stored name
                // and size are still updated so they are not rechecked on every bounds query.
                if (CanInlineEdit && PlaceholderType != PlaceholderType.Table)
                    ResizeToFitText();

                Model.TextResize.LastResizedDefaultFontName = fontName;
                Model.TextResize.LastResizedDefaultFontSize = GetDefaultFontSize();
            }
            finally
            {
                resizingbounds = false;
            }
        }

        public override void OnMoved(MoveReason moveReason)
        {
            base.OnMoved(moveReason);
            var changedLocation = Location;
            // The layer's previous location is compared with the new one, both to derive autofit
            // and wrap and to decide on a refit.
            var current = Layer.OldLocation;
            if (!IsLayoutSuspended)
            {
                // Only when layout is not suspended and the layer is a TextBoxBaseLayer does the
                // location change set Autofit and WrapText.
                if (Layer is TextBoxBaseLayer layer)
                {
                    (Autofit autofit, bool wrapText) = layer.GetAutofitChangeFromLocationChange(current, changedLocation);

                    Autofit = autofit;
                    WrapText = wrapText;
                }
            }

            // Refits only when the summed width and height change exceeds 0.5; e.g. 100 to 100.3
            // wide and 50 to 50.3 high sums to 0.6 and refits, while a lone 0.4 change does not.
            if (Math.Abs(current.Width - changedLocation.Width) +
                Math.Abs(current.Height - changedLocation.Height) > .5 && DrawAutofit == Autofit.TextResize) ResizeToFitText();
        }

        public override void MovedBy(IShape focusedShape)
        {
            base.MovedBy(focusedShape);

            var current = Location;

            // Same 0.5 threshold as OnMoved, but moving as part of another shape's move never
            // changes autofit or wrap.
            if (Math.Abs(Layer.OldLocation.Width - current.Width) +
                Math.Abs(Layer.OldLocation.Height - current.Height) > .5 && DrawAutofit == Autofit.TextResize)
                ResizeToFitText();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Paragraph layout is marked dirty before the base raises the change, so handlers see
            // layout that will be recomputed at the new size.
            Paragraphs?.MakeDirty();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Handles the Placeholder Type Changed event.
        /// </summary>
        protected override void OnPlaceholderTypeChanged(EventArgs e)
        {
            base.OnPlaceholderTypeChanged(e);

            // Any placeholder type turns wrapping on; returning to None leaves wrapping as it was.
            if (PlaceholderType != PlaceholderType.None)
                WrapText = true;
        }

        public virtual bool DrawText => true;

        public bool HideText
        {
            get => hidetext;
            set
            {
                // Setting the same value does nothing and raises no event.
                if (hidetext != value)
                {
                    hidetext = value;
                    SuspendThumbnailUpdate();
                    try
                    {
                        // When editing context is on another state, the shape of that state
                        // receives the same value, with thumbnail updates suspended during the
                        // change.
                        if (EditingContextState != this)
                        {
                            if (EditingContextState.ShapeOnState is ITextBoxBase textBoxBase)
                                textBoxBase.HideText = value;
                        }
                    }
                    finally
                    {
                        ResumeThumbnailUpdate();
                    }

                    // The change event fires after thumbnail updates resume.
                    OnHideTextChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Handles the Hide Text Changed event.
        /// </summary>
        protected virtual void OnHideTextChanged(EventArgs e)
        {
        }

        #endregion


        public override bool Locked
        {
            get => base.Locked;
            set => base.Locked = value;
        }

        public override bool Hidden
        {
            get => base.Hidden;
            set => base.Hidden = value;
        }

        public virtual string DefaultText
        {
            get
            {
                // Only inline-editable placeholders on a slide get the slide's prompt text; every
                // other case gives an empty string.
                if (CanInlineEdit && Slide != null)
                    return PlaceholderType != PlaceholderType.None ? Slide.GetDefaultPlaceholderText(PlaceholderType) : string.Empty;
                
                return string.Empty;
            }
        }

        public string DisplayText => GetDisplayText(DrawingTheme);

        public string GetDisplayTextForLanguage(ILanguage language)
        {
            return DisplayText;
        }

        public string GetDisplayText(DrawingTheme drawingTheme)
        {
            return GetDisplayText(EditingContextState, drawingTheme);
        }

        public string GetDisplayTextForLanguage(ILanguage language, DrawingTheme drawingTheme)
        {
            return GetDisplayText(EditingContextState, drawingTheme);
        }

        public virtual string GetDisplayText(IShapeStateInfo shapeState, DrawingTheme drawingTheme, ILanguage language = null)
        {
            var text = Text;

            // The theme is narrowed to this text's color scheme; the stored text is reformatted
            // only when the theme's scheme differs from it.
            var themeDrawingEventArgs = drawingTheme.UpdateColorScheme(TextColorScheme);

            if (drawingTheme.ThemeColorScheme != TextColorScheme)
                text = FormatText(text, themeDrawingEventArgs);

            // Empty text, or text with no plain content, is replaced by the formatted default
            // prompt text.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(PlainText))
                text = FormatText(DefaultText, themeDrawingEventArgs);

            return text;
        }

        public string GetRawPlainText()
        {
            // Plain text from the raw text of the current editing state, falling back to the
            // default prompt text when that is empty.
            var result = TextDocument.ExtractPlainText(EditingContextRawText);
            if (string.IsNullOrEmpty(result)) 
                result = TextDocument.ExtractPlainText(DefaultText);
            return result;
        }

        #region ITextBoxBase

        /// <summary>
        /// Title placeholders use the font of the master slide's title placeholder, unless that
        /// placeholder has an explicit default style or this shape has a default style other than
        /// the normal style reference; every other case gets the theme major font.
        /// </summary>
        protected string MajorFontName
        {
            get
            {
                bool ShouldUsePlaceholderFontName(IPlaceholder ph)
                {
                    return ph.Defaults.ExplicitDefaults.DefaultTextStyle == null &&
                           (DefaultTextStyle == null || DefaultTextStyle.Equals(BaseSpanStyle.NormalStyleRef));
                }

                // Without its own slide the shape resolves fonts against the project's current
                // slide.
                var currentSlide = Slide ?? ProjectProvider.CurrentSlideBase;

                if (currentSlide != null)
                {
                    if (PlaceholderType == PlaceholderType.Title)
                    {
                        var shapePlaceholder = currentSlide.RootSlide.MasterSlide
                            ?.GetPlaceholder(PlaceholderType.Title);
                        if (shapePlaceholder != null && ShouldUsePlaceholderFontName(shapePlaceholder))
                            return ThemeFonts.MapPlaceholderToFontName(shapePlaceholder.DefaultFontName,
                                false);
                    }
                }

                return ThemeFonts.MajorFontName;
            }
        }

        /// <summary>
        /// The interface versions clean the name and map it through the theme fonts before
        /// returning it.
        /// </summary>
        string ITextBaseFormat.MinorFontName =>
            ThemeFonts.MapPlaceholderToFontName(PlaceholderDefaults.CleanFont(MinorFontName), false);

        float ITextBaseFormat.DefaultFontSize => GetDefaultFontSize();

        TextColor ITextBaseFormat.DefaultForeColor =>
            (TextColor)DefaultForeColor;

        Color ITextColorSchemeBaseFormat.GetDefaultForeColor(DrawingTheme drawingTheme)
        {
            var color = DefaultForeColor;
            // An Inherit scheme in the theme resolves to this shape's own text color scheme.
            return color.ToColor(drawingTheme.ThemeColors,
                drawingTheme.ThemeColorScheme == ThemeColorScheme.Inherit ? TextColorScheme : drawingTheme.ThemeColorScheme);
        }

        Color ITextColorSchemeBaseFormat.GetDefaultLinkColor(DrawingTheme drawingTheme)
        {
            var color = DefaultLinkColor;
            return color.ToColor(drawingTheme.ThemeColors,
                drawingTheme.ThemeColorScheme == ThemeColorScheme.Inherit ? TextColorScheme : drawingTheme.ThemeColorScheme);
        }

       Color ITextBaseFormat.DefaultLinkColor =>
       DefaultLinkColor.ToColor(ThemeColors, TextColorScheme);

        bool ITextBaseFormat.DefaultSmallCaps =>
            DefaultCapitalizationType == CapitalizationType.SmallCaps;

        bool ITextBaseFormat.DefaultAllCaps =>
            DefaultCapitalizationType == CapitalizationType.AllCaps;

        TextAlign ITextBaseFormat.DefaultTextAlign
        {
            get
            {
                // Unlisted alignment values fall back to left.
                switch (DefaultHorizontalAlign)
                {
                    case HorizontalAlign.Center:
                        return TextAlign.Center;

                    case HorizontalAlign.Left:
                        return TextAlign.Left;

                    case HorizontalAlign.Right:
                        return TextAlign.Right;

                    case HorizontalAlign.Justify:
                        return TextAlign.Justify;

                    default:
                        return TextAlign.Left;
                }
            }
        }


        string ITextBaseFormat.MajorFontName =>
            ThemeFonts.MapPlaceholderToFontName(PlaceholderDefaults.CleanFont(MajorFontName), false);

        public virtual ITextStyleRef DefaultTextStyle
        {
            get
            {
                // Precedence: appearance style, then placeholder style, then the default block
                // style.
                return Appearance?.DefaultTextStyle ?? Placeholder?.DefaultTextStyle ?? BlockStyles.DefaultBase.TextStyle;
            }
            set
            {

            }
        }

        public IThemeTextStyleFactory ThemeTextStyleFactory
        {
            get
            {
                // Returns null whenever the factory is not in use; the first use creates one
                // factory that is kept in the field.
                if (!UseThemeTextStyleFactory)
                    return null;

                return themeTextStyleFactory ??= new ThemeTextStyleFactory(this);
            }
        }


        public ITextStyle PlaceholderThemeTextStyle => Placeholder?.ThemeTextStyleFactory?.GetThemeTextStyle(new TextStyleFactory(Slide));

        protected virtual bool UseThemeTextStyleFactory => Placeholder != null;


        string ITextBaseFormat.DefaultFontName => MapFontNameToPlaceholder(DefaultFontName);

        bool ITextBaseFormat.DefaultTextShadow =>
            TextShadow;


        Color ITextBaseFormat.GetColor(TextColor textColor)
        {
            return ((ThemeColor)textColor).ToColor(ThemeColors, TextColorScheme);
        }

        event EventHandler TextBaseFormatChanged;

        /// <summary>
        /// Subscriptions go to the private event that NotifyTextBaseFormatChanged raises.
        /// </summary>
        event EventHandler ITextBaseFormat.Changed
        {
            add { TextBaseFormatChanged += value; }
            remove { TextBaseFormatChanged -= value; }
        }

        public override void OnShapeButtonClicked(ShapeButtonClickEventArgs e)
        {
            // An autofit button click is handled here and never reaches the base handler.
            if (e.Button == ShapeButton.Autofit)
            {
                if (e.MouseButtons == MouseButtons.Left)
                {
                    using (UndoManager?.BeginUndoGrouping(Properties.Resources.FormatTextBoxTransactionName))
                    {
                        // Left click cycles: TextResize with wrap goes to None with wrap;
                        // TextResize without wrap gains wrap; None goes to TextResize with wrap.
                        // Other autofit values are left unchanged.
                        switch (Autofit)
                        {
                            case Autofit.TextResize:
                                if (WrapText)
                                {
                                    Autofit = Autofit.None;
                                    WrapText = true;
                                }
                                else
                                {
                                    Autofit = Autofit.TextResize;
                                    WrapText = true;

                                    // Example: slide width 960, shape width 600 is over 480, and
                                    // if slide X plus Right exceeds the root slide width, the
                                    // width becomes 480.
                                    if (Width > Slide.Size.Width / 2)
                                    {
                                        if ((Slide.Location.X + Right) > Slide.RootSlide.Size.Width)
                                        {
                                            Width = Slide.Size.Width / 2;
                                        }
                                    }
                                    if (DrawAutofit == Autofit.TextResize)
                                        ResizeToFitText();
                                }

                                break;


                            case Autofit.None:
                                Autofit = Autofit.TextResize;
                                WrapText = true;
                                break;
                        }
                    }
                }
                else if (e.MouseButtons == MouseButtons.Right)
                {
                    // A right click opens the format panel for text boxes instead of changing
                    // autofit.
                    Toolbox.FormatShape.Show(ToolType.TextBox);
                }

                return;
            }

            base.OnShapeButtonClicked(e);
        }

        protected void NotifyTextBaseFormatChanged(EventArgs e)
        {
            TextBaseFormatChanged?.Invoke(this, e);
        }

        protected string MinorFontName
        {
            get
            {
                // Body and table placeholders take the matching master placeholder's font; all
                // other shapes use the theme minor font.
                if (PlaceholderType == PlaceholderType.Body || PlaceholderType == PlaceholderType.Table)
                {
                    var shapePlaceholder = (Slide ?? ProjectProvider.CurrentSlideBase)?.RootSlide?.MasterSlide?.GetPlaceholder(PlaceholderType);

                    if (shapePlaceholder != null)
                        return ThemeFonts.MapPlaceholderToFontName(shapePlaceholder.DefaultFontName,
                            false);
                }

                return ThemeFonts.MinorFontName;
            }
        }


        public virtual ThemeColorScheme TextColorScheme => Appearance.ColorScheme;


        public DrawingTheme CreateTextThemeDrawingEventArgs(DrawingTheme slideThemeDrawingEventArgs)
        {
            // Schemes are applied in order: shape scheme, text scheme, then the appearance
            // override, so the last applies on top.
            return slideThemeDrawingEventArgs.UpdateColorScheme(ColorScheme)
                .UpdateColorScheme(TextColorScheme)
                .UpdateColorScheme(Appearance.ColorSchemeOverride);
        }

        /// <summary>
        /// While resizing, the slide size recorded for the resize is used instead of the live slide
        /// size.
        /// </summary>
        private SizeF DefaultFontRelativeSize => resizing ? resizeSlideSize : Slide.Size;

        public string FormatText(string text, DrawingTheme drawingTheme)
        {
            // The cache key is the text with hashes of the theme and default style; a null theme
            // or style hashes as 0.
            if (FormatTextCache.TryGetValue((text, drawingTheme?.GetHashCode() ?? 0, DefaultTextStyle?.GetHashCode() ?? 0), out var result))
                return result;

            // Text that is already document state is returned unchanged; it is cached only when it
            // is null or whitespace.
            if (DocumentStateHelper.IsDocument(text))
            {
                if (string.IsNullOrWhiteSpace(text))
                    FormatTextCache[(text, drawingTheme?.GetHashCode() ?? 0, DefaultTextStyle?.GetHashCode() ?? 0)] = text;
                return text;

            }


            using (TextEditor textEditor = new TextEditor(new TextBaseFormat(this, drawingTheme, GetDefaultFontName())))
            {
                textEditor.LoadRtfOrState(text, new TextStyleFactory(drawingTheme.TextStyles),
                    ThemeTextStyleFactory);

                if (DefaultTextStyle != null)
                {
                    // The paragraph of the range picked by GetRangeToFormat loses its block styles
                    // and takes the default style.
                    var paragraph = GetRangeToFormat(textEditor).Paragraph;
                    paragraph.ResetStylesOnBlock();
                    paragraph.Style = DefaultTextStyle;
                }

                var result2 = textEditor.Control.Document.State;

                // Only formatted results for null or whitespace text are cached, so a given theme
                // and style reuse the empty result.
                if (string.IsNullOrWhiteSpace(text))
                    FormatTextCache[(text, drawingTheme.GetHashCode(), DefaultTextStyle?.GetHashCode() ?? 0)] = result2;
                
                return result2;
            }
        }

        public override void HardcodeThemeFonts(DrawingTheme drawingTheme)
        {
            base.HardcodeThemeFonts(drawingTheme);
            // Theme fonts other than the major and minor references are written directly into the
            // stored text.
            HardcodeDocumentState(drawingTheme, FlattenStateOptions.HardcodeNonMinorMajorThemeFonts);
        }

        public override void ConvertRtfTextToDocumentState()
        {
            base.ConvertRtfTextToDocumentState();
            if (string.IsNullOrEmpty(InternalText))
                return;

            // Only text starting with {\rtf, in any case, is converted; other text is left as it
            // is.
            if (InternalText.StartsWith(@"{\rtf", StringComparison.OrdinalIgnoreCase))
            {
                InternalText = RtfConverter.CommonRtfToDocumentState(InternalText);
            }

        }

        public override void HardcodeThemeColors(DrawingTheme drawingTheme)
        {
            base.HardcodeThemeColors(drawingTheme);
            // Same flattening as fonts, but theme colors other than the major and minor references
            // are written directly in.
            HardcodeDocumentState(drawingTheme, FlattenStateOptions.HardcodeNonMinorMajorThemeColors);
        }

        private void HardcodeDocumentState(DrawingTheme drawingTheme, FlattenStateOptions flattenStateOptions)
        {
            // Empty text needs no flattening and returns without creating an editor.
            if (string.IsNullOrEmpty(Model.Text))
                return;

         
            using (TextEditor textEditor = new TextEditor(new TextBaseFormat(this, drawingTheme, GetLegacyFontName(drawingTheme))))
            {
                textEditor.LoadRtfOrState(Model.Text);
                // The flattened document replaces the stored text, using this theme's text styles
                // to resolve references.
                Model.Text = (ShapeTextModel)textEditor.Control.Document.FlattenState(flattenStateOptions, new TextStyleFactory(drawingTheme.TextStyles));
            }
        }

        protected string ScaleNonDefaultFonts(string text)
        {

            return text;
        }

        protected string UnscaleNonDefaultFonts(string text)
        {

            return text;
        }

        #endregion

        public bool RightToLeft
        {
            get => Model.RightToLeft;
            set
            {
                if (Model.RightToLeft != value)
                {
                    Model.RightToLeft = value;
                    // When the shape has states or is a state shape, each state's default text box
                    // gets the same value. The slide's states are used when the slide is an
                    // IShapeState, otherwise this shape's own.
                    if (HasStates || IsStateShape)
                    {
                        foreach (var state in ((Slide as IShapeState)?.ShapeStates ?? States))
                        {
                            if (state.DefaultShape is ITextBoxBase textBoxBase)
                                textBoxBase.RightToLeft = value;
                        }
                    }
                    // The equality check above stops repeated propagation between states, and the
                    // event fires once per real change.
                    OnRightToLeftChanged(EventArgs.Empty);
                }
            }
        }

        protected virtual void OnRightToLeftChanged(EventArgs e)
        {
            
        }

        /// <summary>
        /// Scale of the current slide size; Paste divides the reference font scale by the same kind
        /// of value for the source slide.
        /// </summary>
        public float DocumentScaleFactor => FontScaler.DocumentScale(Slide.Size, Project.UseNewFontScaling);





        protected override string GetTextCore(string text, DrawingTheme drawingTheme)
        {
            // The text passes through ScaleNonDefaultFonts before formatting.
            return FormatText(ScaleNonDefaultFonts(text), drawingTheme);
        }
    }
}
