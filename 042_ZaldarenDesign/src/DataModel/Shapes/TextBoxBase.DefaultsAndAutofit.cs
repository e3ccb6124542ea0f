/*
 * Resolves text-box formatting defaults and autofit for shapes. Each setting falls back from the
 * shape's own model value to a default context shape, then to its placeholder, then to built-in
 * defaults. Setters register undoable changes; when applied, each change is stored on this model
 * or forwarded to the editing context shape. Autofit drives ResizeToFitText, which lays the text
 * out in a temporary TextEditor and writes back LayoutBounds, skipping the work when its cached
 * inputs are unchanged. Resize scales the text margins and refits, and ApplyDefaultsToPlaceholder
 * copies formatting from a text control's selection into a placeholder's defaults.
 */
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Shapes;
using System;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class TextBoxBase<TModel> : Shape<TModel>, ITextBoxBase, ITextBoxBasePrivateData
        where TModel : TextBoxBaseShapeModel, new()

    {
        /// <summary>
        /// Resolution order is: the default context shape's TextShadow, then the placeholder's,
        /// then DefaultTextShadowCore. If the context shape is this shape, its TextShadow getter
        /// calls back here while the flag is set, so the context step is skipped and the lookup
        /// falls through to the placeholder instead of recursing.
        /// </summary>
        public virtual bool DefaultTextShadow
        {
            get
            {
                if (!inheritedtextshadowcheck)
                {
                    // The flag is set before the lookup so that any nested call to this getter
                    // skips the context shape. The finally block clears it again on return or
                    // exception.
                    inheritedtextshadowcheck = true;
                    try
                    {
                        ITextBoxBase ds = DefaultContextShape<ITextBoxBase>();
                        if (ds != null)
                        {
                            return ds.TextShadow;
                        }
                    }
                    finally
                    {
                        inheritedtextshadowcheck = false;
                    }
                }
                if (Placeholder != null)
                {
                    return Placeholder.TextShadow;
                }
                return DefaultTextShadowCore;
            }
            set {}
        }

        public virtual bool TextShadow
        {
            get
            {
                // The model holds a three-state value, and Default means the shape follows
                // DefaultTextShadow.
                if (Model.TextShadow == BoolState.Default)
                {
                    return DefaultTextShadow;
                }
                return Model.TextShadow == BoolState.True;
            }
            set
            {
                if (TextShadow != value)
                {
                    // The callback receives the BoolState to store. The getter supplies the
                    // model's current value, which the undo entry can restore.
                    this.RegisterUndo(oldValue =>
                    {
                        var ds = this.EditingContextShape<ITextBoxBase>();
                        if (ds == this)
                        {
                            // A value equal to the inherited one is stored as Default so the shape
                            // keeps following its defaults. For example, applying False while
                            // DefaultTextShadow is false gives (false == false), so Default is
                            // stored.
                            Model.TextShadow = ((oldValue == BoolState.True) == DefaultTextShadow ? BoolState.Default : oldValue);
                        }
                        else
                        {
                            // When another shape is the editing context, the value is set there
                            // through its public setter, and this model is left as it is.
                            ds.TextShadow = oldValue == BoolState.True;
                        }

                        MakeDirty(true);
                        NotifyTextBaseFormatChanged(EventArgs.Empty);
                    }, () => Model.TextShadow.Value, value ? BoolState.True : BoolState.False, Design.Properties.Resources.TextShadowTransactionName);
                }
            }
        }

        /// <summary>
        /// The paragraph defaults below come from the placeholder when there is one, otherwise from
        /// the base block style. Their setters are empty here, so assigning them has no effect
        /// unless a derived class overrides them.
        /// </summary>
        public virtual float DefaultLineSpacing
        {
            get
            {
                if (Placeholder != null)
                {
                    return Placeholder.DefaultLineSpacing;
                }
                return BlockStyles.DefaultBase.LineSpacing.Value;
            }
            set { }
        }

        public virtual LineSpacingRule DefaultLineSpacingRule
        {
            get
            {
                if (Placeholder != null)
                {
                    return Placeholder.DefaultLineSpacingRule;
                }
                return BlockStyles.DefaultBase.LineSpacingRule.Value;
            }
            set { }
        }

        public virtual float DefaultFirstLineMargin
        {
            get
            {
                if (Placeholder != null)
                {
                    return Placeholder.DefaultFirstLineMargin;
                }
                return BlockStyles.DefaultBase.FirstLineMargin.Value;
            }
            set { }
        }

        public virtual float DefaultLeadingMargin
        {
            get
            {
                if (Placeholder != null)
                {
                    return Placeholder.DefaultLeadingMargin;
                }
                return BlockStyles.DefaultBase.LeadingMargin.Value;
            }
            set { }
        }

        public virtual float DefaultSpacingBefore
        {
            get
            {
                if (Placeholder != null)
                {
                    return Placeholder.DefaultSpacingBefore;
                }
                return BlockStyles.DefaultBase.SpacingBefore.Value;
            }
            set { }
        }

        public virtual float DefaultSpacingAfter
        {
            get
            {
                if (Placeholder != null)
                {
                    return Placeholder.DefaultSpacingAfter;
                }
                return BlockStyles.DefaultBase.SpacingAfter.Value;
            }
            set { }
        }

        public override IAppearance GetDefaultShapeAppearance(object key)
        {
            // Text values are only added when the shape has text, so for an empty text the base
            // appearance is returned unchanged.
            IAppearance  appearance = base.GetDefaultShapeAppearance(key);
         
            using (var edit = new TextEditor(this))
            {
                var displayT = EditText;
                // The shape's edit text is loaded into a temporary editor, and the first character
                // is selected so its font and paragraph supply the defaults.
                edit.LoadRtfOrState(displayT);

                if (edit.Control.Document.GetTextLength() > 0)
                {
                    edit.Control.Select(0, 1);

                    var font = edit.Control.Document.Selection.Font;
                    appearance.DefaultFontName = font.Name;
                    appearance.SetDefaultFontSize(font.Size.Value);
                    appearance.DefaultFontStyle = font.GetStyle();
                    appearance.DefaultForeColor = font.ForeColor.Value;
                    appearance.DefaultCapitalizationType = font.GetCapitalizationType();

                    var style = edit.Control.Document.Selection.Paragraph.Style;

                    // The Normal style is recorded as null, so only a non-standard paragraph style
                    // becomes the default text style.
                    appearance.DefaultTextStyle = BaseSpanStyle.NormalStyleRef.Equals(style) ? null : style;
                }
            }

            return appearance;
        }

        public override void ResetPlaceholderStates(IShapeStateInfo shapeState)
        {
            base.ResetPlaceholderStates(shapeState);
            // A null or default state keeps whatever the base reset left. Any other state sends
            // every text setting back to Default and each margin to -1.
            if (shapeState == null || shapeState.IsDefault)
            {
                return;
            }
            Model.Autofit = Autofit.Default;
            Model.TextDirection = TextDirection.Default;
            Model.VerticalAlign = VerticalAlign.Default;
            Model.WrapText = BoolState.Default;
            Model.TextShadow = BoolState.Default;
            Model.TextMargins.Left = -1;
            Model.TextMargins.Top = -1;
            Model.TextMargins.Right = -1;
            Model.TextMargins.Bottom = -1;
        }

        public override bool SupportsFirstLevelAnimation
        {
            get
            {
                // Returns false only when the new defaults are in use, the autofit is Overflow and
                // the text spills past the shape's bounds.
                if (UseNewAutofitDefaults && Autofit == Autofit.Overflow && TextOverflowsBounds)
                {
                    return false;
                }
                return base.SupportsFirstLevelAnimation;
            }
        }

        /// <summary>
        /// The autofit that text boxes fall back to when UseNewAutofitDefaults is false.
        /// DefaultAutofit returns this value unless a subclass overrides it.
        /// </summary>
        protected virtual Autofit LegacyDefaultAutofit
        {
            get { return Autofit.ShapeToFitText; }
        }

        /// <summary>
        /// The autofit used when <see cref="UseNewAutofitDefaults"/> is true and
        /// neither a context shape nor a placeholder supplies one.
        /// </summary>
        protected virtual Autofit DefaultAutofit
        {
            get { return LegacyDefaultAutofit; }
        }

        /// <summary>
        /// The autofit applied when the text is measured and drawn.
        /// </summary>
        public virtual Autofit DrawAutofit
        {
            // Resize, ResizeToFitText and the Autofit setter all check this property rather than
            // Autofit, so a subclass can draw with an autofit different from the stored one.
            get { return Autofit; }
        }

        public void ResetAutofit()
        {
            Model.Autofit = Autofit.Default;
        }

        /// <summary>
        /// Uses the same guard flag pattern as DefaultTextShadow. It also skips the context shape
        /// explicitly when that shape is this one, and then falls through to the placeholder or the
        /// default chosen by UseNewAutofitDefaults.
        /// </summary>
        private Autofit InheritedAutofit
        {
            get
            {
                if (!inheritedautofitcheck)
                {
                    inheritedautofitcheck = true;
                    try
                    {
                        ITextBoxBase ds = DefaultContextShape<ITextBoxBase>();
                        if (ds != null && ds != this)
                        {
                            return ds.Autofit;
                        }
                    }
                    finally
                    {
                        inheritedautofitcheck = false;
                    }
                }
                if (Placeholder != null)
                {
                    return Placeholder.Autofit;
                }
                return UseNewAutofitDefaults ? DefaultAutofit : LegacyDefaultAutofit;
            }
        }

        public virtual Autofit Autofit
        {
            get
            {
                if (Model.Autofit == Autofit.Default)
                {
                    return InheritedAutofit;
                }
                return Model.Autofit;
            }
            set
            {
                if (Autofit != value)
                {
                    this.RegisterUndo(oldValue =>
                    {
                        var ds = this.EditingContextShape<ITextBoxBase>();
                        if (ds == this)
                        {
                            // Storing Default when the value matches the inherited one keeps the
                            // shape tied to future changes of its context shape or placeholder.
                            Model.Autofit = (oldValue == InheritedAutofit ? Autofit.Default : oldValue);
                        }
                        else
                        {
                            // When the change goes to another context shape, this shape's own
                            // value is cleared so that it inherits the new setting from that
                            // shape.
                            Model.Autofit = Autofit.Default;
                            ds.Autofit = oldValue;
                        }
                        // The cache key compares location, margins, text, wrap, direction and
                        // engine type, but not autofit. The cache must therefore be cleared here,
                        // or the refit could return early on unchanged inputs.
                        if (DrawAutofit== Autofit.ShapeToFitText)
                        {
                            ClearResizeToFitTextCache();
                            ResizeToFitText();
                        }

                        MakeDirty(true);
                    }, () => Model.Autofit.Value, value, Design.Properties.Resources.FormatTextBoxTransactionName);
                }
            }
        }
        public override void SetPlaceholder(IPlaceholder placeHolder)
        {
            base.SetPlaceholder(placeHolder);
            // Own autofit and wrap values are dropped after the base call so the shape inherits
            // them from the new placeholder.
            ResetAutofit();
            ResetWrapText();
        }
       

        public void ApplyDefaultsToPlaceholder(ITextControl control)
        {
            // Only shapes that are themselves placeholders take defaults. An exception at any step
            // ends the copy, and the values already assigned stay in place.
            if (this is IPlaceholder)
            {
                try
                {
                    // The placeholder-text style level is not copied. A null style gives null,
                    // which differs from the key string, so DefaultTextStyle becomes null.
                    if (control.Document.Selection.Paragraph.Style?.UniqueKey !=
                        TextStyleLevel.PlaceholderText.ToString())
                    {
                        DefaultTextStyle = control.Document.Selection.Paragraph.Style;
                    }
                    DefaultFont = control.Document.Selection.Font.GetGdiFont();
                    // A name that matches the theme's major or minor font is stored as a theme
                    // token instead of the literal font name.
                    var fontName = GetPlaceholderFont(control.Document.Selection.Font.Name);
                    DefaultFontName = fontName;
                    Appearance.DefaultFontName = fontName;
                    Appearance.DefaultFontStyle = control.Document.Selection.Font.GetStyle();
                    // Colours are copied only when the selection has a fore color, so otherwise
                    // the existing defaults stay.
                    if (control.Document.Selection.Font.ForeColor != null)
                    {
                        DefaultForeColor = control.Document.Selection.Font.ForeColor.Value;
                        Appearance.ForeColor = control.Document.Selection.Font.ForeColor.Value;
                        Appearance.DefaultForeColor = control.Document.Selection.Font.ForeColor.Value;
                    }
                    var ct = control.Document.Selection.Font.GetCapitalizationType();
                    // None is not copied, so an existing default capitalization is not
                    // overwritten.
                    if (ct != CapitalizationType.None)
                    {
                        DefaultCapitalizationType = ct;
                    }
                    
                    if (control.Document.Selection.Paragraph.Alignment != null)
                    {
                        // Center, Right and Justify map directly, and every other alignment, Left
                        // included, becomes HorizontalAlign.Left.
                        switch (control.Document.Selection.Paragraph.Alignment.GetValueOrDefault())
                        {
                            case TextAlign.Center:
                                DefaultHorizontalAlign = HorizontalAlign.Center;
                                break;
                            case TextAlign.Right:
                                DefaultHorizontalAlign = HorizontalAlign.Right;
                                break;
                            case TextAlign.Justify:
                                DefaultHorizontalAlign = HorizontalAlign.Justify;
                                break;
                            default:
                                DefaultHorizontalAlign = HorizontalAlign.Left;
                                break;
                        }
                    }
                    DefaultVerticalAlign = control.VerticalAlignment;
                    DefaultTextDirection = control.TextDirection;
                    DefaultLineSpacingRule = control.Document.Selection.Paragraph.LineSpacingRule.Value;
                    DefaultLineSpacing = control.Document.Selection.Paragraph.LineSpacing.Value;
                    DefaultFirstLineMargin = control.Document.Selection.Paragraph.FirstLineIndent.Value;
                    DefaultLeadingMargin = control.Document.Selection.Paragraph.LeftIndent.Value;
                    DefaultSpacingBefore = control.Document.Selection.Paragraph.SpaceBefore.Value;
                    DefaultSpacingAfter = control.Document.Selection.Paragraph.SpaceAfter.Value;
                }
                catch (Exception) {  }
            }
        }

        public ITextRange GetRangeToFormat(ITextEditor textEditor)
        {
            // A placeholder formats its whole document, while other shapes format only the current
            // selection.
            if (this is IPlaceholder)
            {
                return textEditor.Control.Document.GetRange(0, textEditor.Control.Document.GetTextLength());
            }
            else
            {
                return textEditor.Control.Document.Selection;
            }
        }
        /// <summary>
        /// Placeholders will ALWAYS use the default theme fonts
        /// </summary>
        private string GetPlaceholderFont(string fontName)
        {
            // Title placeholders compare the font with the cleaned major theme font name, and all
            // other placeholder types compare it with the minor one. For example, on a Title a
            // name equal to the major font becomes "+major", while the same name on a body
            // placeholder is returned unchanged.
            if (PlaceholderType == PlaceholderType.Title)
            {
                if (fontName == PlaceholderDefaults.CleanFont(ProjectProvider.CurrentThemeFonts.MajorFontName))
                {
                    return "+major";
                }
            }
            else
            {
                if (fontName == PlaceholderDefaults.CleanFont(ProjectProvider.CurrentThemeFonts.MinorFontName))
                {
                    return "+minor";
                }
            }
            return fontName;
        }

        public override void Resize(System.Drawing.Size oldSize, System.Drawing.Size newSize)
        {
            // Both fields stay set while the base resize and refit run. The finally block clears
            // the flag, including on the early return for shapes with states.
            resizing = true;
            resizeSlideSize = newSize;
            try
            {
                base.Resize(oldSize, newSize);

                // Shapes with states skip margin scaling and refitting after the base resize.
                if (HasStates)
                {
                    return;
                }
                if (Slide.ResizeCalculator.Mode == ResizeMode.Propotional)
                {
                    // The margins are scaled without undo entries. If UndoManager is null, the
                    // using statement gets null and runs its block without disposing anything.
                    using (UndoManager?.DisableUndoRegistration())
                    {
                        // Each margin is multiplied by the size ratio of its own axis. For
                        // example, a width going from 200 to 300 gives a ratio of 1.5, so a left
                        // margin of 10 becomes 15.
                        ScaleTextMargins((float)newSize.Width / (float)oldSize.Width,
                            (float)newSize.Height / (float)oldSize.Height);
                    }
                }
                if (DrawAutofit == Autofit.ShapeToFitText)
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
            // The cast to int truncates toward zero, so 7 * 1.5 = 10.5 is stored as 10, and
            // repeated scaling can drift.
            TextMarginLeft = (int)(TextMarginLeft * ratioX);
            TextMarginTop = (int)(TextMarginTop * ratioY);
            TextMarginRight = (int)(TextMarginRight * ratioX);
            TextMarginBottom = (int)(TextMarginBottom * ratioY);
        }

        /// <summary>
        /// Resets the cached inputs so the next <see cref="ResizeToFitText()"/>
        /// call measures the text again.
        /// </summary>
        public void ClearResizeToFitTextCache()
        {
            _cacheresizetofittext = CacheResizeToFitText.Empty;
        }

        /// <summary>
        /// Resizes the shape to fit the text. When <paramref name="wrap"/>
        /// is <c>true</c> the size is treated as user defined while resizing.
        /// </summary>
        public void ResizeToFitText(bool wrap)
        {
            if (!wrap)
            {
                ResizeToFitText();
                return;
            }

            // UserDefinedSize is forced true only for this refit, and the finally block restores
            // the previous value even if the refit throws.
            var prev = UserDefinedSize;
            UserDefinedSize = true;
            try
            {
                ResizeToFitText();
            }
            finally
            {
                UserDefinedSize = prev;
            }
        }

        public virtual void ResizeToFitText()
        {
            // The flag stops reentry, for example when setting LayoutBounds below triggers another
            // refit.
            if (!ResizingTextToFit)
            {
                ResizingTextToFit = true;
                try
                {
                    // The rounded and normalized location, together with alignment, direction,
                    // margins, text and wrap, forms the cache key used to detect an unchanged
                    // layout.
                    var loc = System.Drawing.Rectangle.Round(Location);
                    loc = ImagingHelper.NormalizeRectangle(loc);
                    var vAlign = VerticalAlign;
                    var hAlign = HorizontalAlign;
                    var dir = TextDirection;
                    var margins = GetMargins(loc);
                    var textMargins = GetTextMargins();
                    var txt = DisplayText;
                    // Only non-placeholder shapes translate variable content. They use the slide
                    // found through the stage image context, or the shape's own slide when none is
                    // found.
                    if (!(this is IPlaceholder))
                    {
                       txt = VariableContentTranslation.ToDisplay(txt, ShapeLayer.GetSlideFromImageContext(Slide?.Shapes.StageContext) ?? Slide);
                    }
                    var wrap = WrapText;
                    // When the inputs match the last layout, the method returns, and the finally
                    // block still clears ResizingTextToFit.
                    if (_cacheresizetofittext.Equals(loc, margins, textMargins, txt, wrap, dir, Instances.TextRenderingEngine.EngineType))
                    {
                        return;
                    }
                    // With autofit None, no layout runs, but the inputs are still cached below.
                    if (DrawAutofit != Autofit.None)
                    {
                        using (var edit = new TextEditor(this))
                        {
                            // ShapeToFitText makes the editor resize the shape, and any other
                            // non-None autofit makes it shrink the text to fit the shape.
                            switch (DrawAutofit)
                            {
                                case Autofit.None:
                                    edit.Control.Autofit = TextAutofit.None;
                                    break;
                                case Autofit.ShapeToFitText:
                                    edit.Control.Autofit = TextAutofit.ResizeShapeToFitText;
                                    break;
                                default:
                                    edit.Control.Autofit = TextAutofit.ResizeTextToFitShape;
                                    break;
                            }
                            edit.Control.MinimumLayoutBounds = MinimumLayoutBounds;
                            edit.Control.LayoutBounds = LayoutBounds;
                            edit.LoadRtfOrState(txt, new TextStyleFactory(Slide));
                            // The document scale is set after the text is loaded, and the layout
                            // is updated only after direction, alignment and wrap are also set.
                            edit.Control.Document.Scale = FontScaler.DocumentScale(DefaultFontRelativeSize, Project.UseNewFontScaling);
                            edit.Control.TextDirection = TextDirection;
                            edit.Control.VerticalAlignment = VerticalAlign;
                            edit.Control.Wrap = WrapText;
                            edit.Control.UpdateLayout();
                            // Writing the computed bounds back resizes or repositions the shape
                            // itself.
                            LayoutBounds = edit.Control.LayoutBounds;
                        }
                    }
                    // Location is read again because setting LayoutBounds can move the shape.
                    // Caching the new location lets the next call with an unchanged shape hit the
                    // cache.
                    loc = System.Drawing.Rectangle.Round(Location);
                    _cacheresizetofittext = new CacheResizeToFitText(loc, margins, textMargins, txt, wrap, dir);
                }
                finally
                {
                    ResizingTextToFit = false;
                }
            }
        }

        public override void SetPainterState(PainterState pstate)
        {
            // EditText is read before the base call, so the overload receives the text as it was
            // before the painter state was applied.
            var originalText = EditText;
            base.SetPainterState(pstate);
            SetPainterState(pstate.Shape, originalText, pstate.IncludeText);
        }

        /// <summary>
        /// The explicit members below expose the raw model values, including Default and -1, where
        /// the public properties return resolved, inherited values.
        /// </summary>
        ITextBoxBasePrivateData ITextBoxBase.TextBoxBasePrivateData => this;

        BoolState ITextBoxBasePrivateData.TextShadow => Model.TextShadow;

        BoolState ITextBoxBasePrivateData.WrapText => Model.WrapText;

        VerticalAlign ITextBoxBasePrivateData.VerticalAlign => Model.VerticalAlign;

        HorizontalAlign ITextBoxBasePrivateData.HorizontalAlign => Model.HorizontalAlign;

        Autofit ITextBoxBasePrivateData.Autofit => Model.Autofit;

        TextDirection ITextBoxBasePrivateData.TextDirection => Model.TextDirection;

        int ITextBoxBasePrivateData.TextMarginLeft => Model.TextMargins.Left;

        int ITextBoxBasePrivateData.TextMarginTop => Model.TextMargins.Top;

        int ITextBoxBasePrivateData.TextMarginRight => Model.TextMargins.Right;

        int ITextBoxBasePrivateData.TextMarginBottom => Model.TextMargins.Bottom;

    }
}
