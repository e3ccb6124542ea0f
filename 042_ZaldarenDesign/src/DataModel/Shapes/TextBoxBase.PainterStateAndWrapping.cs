/*
 * Copies text formatting from one text box to another, and works out the wrap-text and
 * scroll-on-overflow settings that a text box inherits. SetPainterState first copies the box-level
 * settings from the source. It then uses a TextEditor to read the source's first visible
 * non-symbol character. When RTF is given, it loads the RTF into a second editor bound to this
 * shape, applies the source's style and formatting, and writes the resulting document state back.
 * The two Copy helpers call ShouldCopySourceProperty so that values the text style already
 * supplies are not stored as local overrides. WrapText and ScrollOnOverflow keep a BoolState in
 * the model, where DefaultValue means the value comes from a template shape, then the placeholder,
 * then a fixed default.
 */
namespace Zaldaren.Design.DataModel.Shapes
{
    using System;
    using System.Windows.Forms;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Drawing.Text;
    using Zaldaren.Model;
    using Zaldaren.Model.Text;
    using Zaldaren.Model.Text.TextStyles;
    using Zaldaren.Text.Xml;
    using Zaldaren.Undo;
    using Zaldaren.Windows.Forms;

    public abstract partial class TextBoxBase<TModel> : Shape<TModel>, ITextBoxBase where TModel: TextBoxBaseShapeModel, new()
    {
        #region methods

        /// <summary>
        /// Copies specified properties from another object to this instance.
        /// </summary>
        public virtual void SetPainterState(IShape shape, string rtf, bool includeText = true)
        {
            // When includeText is false, nothing at all is copied, not even the box-level settings
            // below. The text-related state is treated as one unit.
            if (!includeText)
            {
                // not set text properties
                return;
            }
            // A source that is not an ITextBoxBase leaves this shape unchanged. Only text boxes
            // carry the private data read here.
            if (shape is ITextBoxBase _fromTextBoxBase)
            {
                Model.TextShadow = _fromTextBoxBase.TextBoxBasePrivateData.TextShadow;
                Model.WrapText = _fromTextBoxBase.TextBoxBasePrivateData.WrapText;
                Model.VerticalAlign = _fromTextBoxBase.TextBoxBasePrivateData.VerticalAlign;
                Model.HorizontalAlign = _fromTextBoxBase.TextBoxBasePrivateData.HorizontalAlign;
                Model.Autofit = _fromTextBoxBase.TextBoxBasePrivateData.Autofit;
                Model.TextMargins.Left = _fromTextBoxBase.TextBoxBasePrivateData.TextMarginLeft;
                Model.TextMargins.Top = _fromTextBoxBase.TextBoxBasePrivateData.TextMarginTop;
                Model.TextMargins.Right = _fromTextBoxBase.TextBoxBasePrivateData.TextMarginRight;
                Model.TextMargins.Bottom = _fromTextBoxBase.TextBoxBasePrivateData.TextMarginBottom;
                Model.TextDirection = _fromTextBoxBase.TextBoxBasePrivateData.TextDirection;
                // The source editor is disposed at the end of the block. All reads from its
                // selection must therefore finish inside it, which is why the target editor and
                // the appearance update are nested here as well.
                using (var _textEditor = new TextEditor(_fromTextBoxBase as ITextBaseFormat))
                {
                    _textEditor.LoadRtfOrState(_fromTextBoxBase.EditText);
                    // An empty source text skips everything that follows, including the RTF load
                    // and the default appearance update, even if rtf is non-empty.
                    if (_textEditor.Control.Document.GetTextLength() > 0)
                    {
                        // The paragraph is taken once, from the first character, and is never
                        // updated in the loop. The font is also captured here, so it stays the
                        // first character's font if every character is whitespace.
                        _textEditor.Control.Select(0, 1);
                        var font = _textEditor.Control.Document.Selection.Font;
                        var para = _textEditor.Control.Document.Selection.Paragraph;
                        GdiFont gdiFont = null;
                        // The loop scans characters one at a time. Whitespace is skipped, and the
                        // loop stops at the first visible character whose GDI character set is not
                        // 2. For example, with the text " ∑a", index 0 is skipped, index 1 is a
                        // symbol-set character so the loop continues, and index 2 ends it with
                        // gdiFont taken from "a". If only symbol characters are found, the loop
                        // runs to the end.
                        for (int iI = 0; iI < _textEditor.Control.Document.GetTextLength(); iI++)
                        {
                            // The GDI font from the previous iteration is released before a new
                            // one is taken. As a result, whitespace that follows the last symbol
                            // character leaves gdiFont null when the loop ends.
                            if (gdiFont != null)
                            {
                                gdiFont.Dispose();
                                gdiFont = null;
                            }
                            _textEditor.Control.Select(iI, 1);
                            // Trim turns spaces, tabs and line breaks into an empty string, so
                            // those characters never decide the font.
                            if (String.IsNullOrEmpty(_textEditor.Control.Document.Selection.Text.Trim()))
                            {
                                continue;
                            }
                            font = _textEditor.Control.Document.Selection.Font;
                            gdiFont = font.GetGdiFont();
                            // 2 is the symbol character set
                            if (gdiFont.CharSet != 2)
                            {
                                // exit loop--found first non-symbol character in the range
                                break;
                            }
                        }

                        // Without RTF, only the default appearance below is updated, and the
                        // shape's text is left alone.
                        if (!string.IsNullOrEmpty(rtf))
                        {
                            using (var _targetEditor = new TextEditor(this as ITextBaseFormat))
                            {
                                // Layout bounds are set before loading so the editor lays the text
                                // out at this shape's size. The ContentsResized handler then
                                // writes any new size back to LayoutBounds while the RTF loads.
                                _targetEditor.Control.LayoutBounds = LayoutBounds;
                                _targetEditor.Control.ContentsResized += delegate (Object s, ContentsResizedEventArgs e)
                                {
                                    LayoutBounds = e.NewRectangle;
                                };
                                _targetEditor.LoadRtfOrState(rtf);
                                // Selecting all makes the style, paragraph and font changes below
                                // apply to the whole loaded text.
                                _targetEditor.Control.SelectAll();
                                // The style is looked up from the source's first paragraph in this
                                // slide's style table. The result may be null, in which case the
                                // target paragraph style is cleared.
                                var style = Slide.TextStyles.GetTextStyle(para.Style);
                                var textPara = _targetEditor.Control.Document.Selection.Paragraph;
                                var textFont = _targetEditor.Control.Document.Selection.Font;
                                
                                // The style is replaced only when its key differs. After a real
                                // style is assigned, the block and spans are reset so they follow
                                // that style before local differences are copied on top.
                                if (textPara.Style?.UniqueKey != style?.UniqueKey)
                                {
                                    textPara.Style = style == null ? (ITextStyleRef)null : new TextStyleRef(style.UniqueKey);
                                    if(style != null)
                                    {
                                        textPara.ResetBlockAndSpansMatchingSelection();
                                    }
                                }

                                // Font properties are copied after the style is set, so that
                                // ShouldCopySourceProperty can compare them with the new style's
                                // values. The symbol flag comes from the last GDI font scanned and
                                // is false when that font is null.
                                CopyDifferingFontProperties(textFont, font, gdiFont?.SymbolFont == true, style);
                                CopyDifferingParaProperties(textPara, para, style);

                                // State shapes keep their document state in InternalText. Other
                                // shapes assign it through Text.
                                if(IsStateShape)
                                {
                                    InternalText = _targetEditor.Control.Document.State;
                                }
                                else
                                {
                                    Text = _targetEditor.Control.Document.State;
                                }
                            }
                        }

                        // apply default appearance settings
                        var _appearance = Appearance;
                        // Default appearance is updated only when a visible character's GDI font
                        // survived the scan. A symbol font's name is not used as the default, but
                        // its size and style still are.
                        if (gdiFont != null)
                        {
                            if (!gdiFont.SymbolFont)
                            {
                                _appearance.DefaultFontName = gdiFont.Name;
                            }
                            _appearance.SetDefaultFontSize(gdiFont.SizeInPoints);
                            _appearance.DefaultFontStyle = gdiFont.Style;
                            // If the source font has no foreground colour, the current default
                            // colour is kept.
                            _appearance.DefaultForeColor = font.ForeColor ?? _appearance.DefaultForeColor;
                            _appearance.DefaultCapitalizationType = font.GetCapitalizationType();
                        }

                        // gdiFont is released here because the loop leaves the last font it
                        // created open.
                        if (gdiFont != null)
                        {
                            gdiFont.Dispose();
                            gdiFont = null;
                        }
                    }
                }
            }

          
        }

        /// <summary>
        /// Copies each paragraph property from source to destination under
        /// ShouldCopySourceProperty's rule. Properties with no counterpart in the block style pass
        /// null, so they are copied whenever destination and source differ.
        /// </summary>
        private static void CopyDifferingParaProperties(ITextPara destination, ITextPara source, ITextStyle textStyle)
        {
            // With no style, every style-side value below becomes null, and every property then
            // falls back to a plain destination-versus-source comparison.
            var para = textStyle?.BlockStyle;

            if (ShouldCopySourceProperty(destination.Alignment, source.Alignment, para?.Justification))
            {
                destination.Alignment = source.Alignment;
            }
            // The margins are cast to int? before they are boxed. Object.Equals treats boxed
            // values of different numeric types as unequal, so an uncast value could never match
            // the source.
            if (ShouldCopySourceProperty(destination.FirstLineIndent, source.FirstLineIndent, (int?)para?.FirstLineMargin))
            {
                destination.FirstLineIndent = source.FirstLineIndent;
            }
            if (ShouldCopySourceProperty(destination.IndentLevel, source.IndentLevel, para?.IndentLevel))
            {
                destination.IndentLevel = source.IndentLevel;
            }
            if (ShouldCopySourceProperty(destination.LeftIndent, source.LeftIndent, (int?)para?.LeadingMargin))
            {
                destination.LeftIndent = source.LeftIndent;
            }
            if (ShouldCopySourceProperty(destination.LineSpacing, source.LineSpacing, para?.LineSpacing))
            {
                destination.LineSpacing = source.LineSpacing;
            }
            if (ShouldCopySourceProperty(destination.LineSpacingRule, source.LineSpacingRule, para?.LineSpacingRule))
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
            if (ShouldCopySourceProperty(destination.RightIndent, source.RightIndent, (int?)para?.TrailingMargin))
            {
                destination.RightIndent = source.RightIndent;
            }
            if (ShouldCopySourceProperty(destination.RightToLeft, source.RightToLeft, null))
            {
                destination.RightToLeft = source.RightToLeft;
            }
            if (ShouldCopySourceProperty(destination.SpaceAfter, source.SpaceAfter, para?.SpacingAfter))
            {
                destination.SpaceAfter = source.SpaceAfter;
            }
            if (ShouldCopySourceProperty(destination.SpaceBefore, source.SpaceBefore, para?.SpacingBefore))
            {
                destination.SpaceBefore = source.SpaceBefore;
            }
        }

        /// <summary>
        /// Applies the same rule as the paragraph copy to character formatting. The style side
        /// comes from the base span style of the style's block.
        /// </summary>
        private static void CopyDifferingFontProperties(ITextFont destination, ITextFont source, bool symbolFont, ITextStyle textStyle)
        {
            // BlockStyle is read without a null check, so any non-null style is expected to have
            // one.
            var font = textStyle?.BlockStyle.BaseSpanStyle;

            // As with Shadow, the style-side values for AllCaps, Subscript and Superscript are
            // comparisons that produce false, not null, when there is no style. These properties
            // are therefore always compared with the style side.
            if (ShouldCopySourceProperty(destination.AllCaps, source.AllCaps, font?.DisplayCase == Zaldaren.DataModel.Enums.TextCase.AllCaps))
            {
                destination.AllCaps = source.AllCaps;
            }

            if (ShouldCopySourceProperty(destination.BackColor, source.BackColor, font?.BackgroundColor))
            {
                destination.BackColor = source.BackColor;
            }
            if (ShouldCopySourceProperty(destination.Bold, source.Bold, font?.FontIsBold))
            {
                destination.Bold = source.Bold;
            }
            if (ShouldCopySourceProperty(destination.ForeColor, source.ForeColor, font?.ForegroundColor))
            {
                destination.ForeColor = source.ForeColor;
            }
            if (ShouldCopySourceProperty(destination.Italic, source.Italic, font?.FontIsItalic))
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
            // ignore symbol font
            if (!symbolFont)
            {
                // A symbol font's family is not copied, so symbol characters do not turn the whole
                // text into the symbol face.
                if (ShouldCopySourceProperty(destination.Name, source.Name, font?.FontFamily))
                {
                    destination.Name = source.Name;
                }
            }
            // The style side is a bool that is true when the style has a shadow. It is never
            // null, so Shadow is always compared against the style.
            if (ShouldCopySourceProperty(destination.Shadow, source.Shadow, font?.Shadow == Zaldaren.DataModel.Enums.TextStyleShadowStyle.Default))
            {
                destination.Shadow = source.Shadow;
            }
            if (ShouldCopySourceProperty(destination.Size, source.Size, font?.FontSize))
            {
                destination.Size = source.Size;
            }
            if (ShouldCopySourceProperty(destination.SmallCaps, source.SmallCaps, null))
            {
                destination.SmallCaps = source.SmallCaps;
            }
            if (ShouldCopySourceProperty(destination.Spacing, source.Spacing, font?.Spacing))
            {
                destination.Spacing = source.Spacing;
            }
            if (ShouldCopySourceProperty(destination.StrikeThrough, source.StrikeThrough, font?.FontIsStrikeout))
            {
                destination.StrikeThrough = source.StrikeThrough;
            }
            if (ShouldCopySourceProperty(destination.Subscript, source.Subscript, font?.Elevation == Zaldaren.DataModel.Enums.Elevation.Subscript))
            {
                destination.Subscript = source.Subscript;
            }
            if (ShouldCopySourceProperty(destination.Superscript, source.Superscript, font?.Elevation == Zaldaren.DataModel.Enums.Elevation.Superscript))
            {
                destination.Superscript = source.Superscript;
            }
            if (ShouldCopySourceProperty(destination.Underline, source.Underline, font?.FontIsUnderline))
            {
                destination.Underline = source.Underline;
            }
            if (ShouldCopySourceProperty(destination.UnderlineStyle, source.UnderlineStyle, font?.UnderlineStyle))
            {
                destination.UnderlineStyle = source.UnderlineStyle;
            }
        }

        /// <summary>
        /// If the style supplies a value, the source property is copied only when it differs from
        /// that style value, so values the style already gives are not repeated as overrides. For
        /// example, style size 18, source 18 and destination 12 gives false, and the destination
        /// keeps the value set by the style reset. With no style value, the source is copied when
        /// it differs from the destination: destination 12 and source 18 gives true.
        /// </summary>
        private static bool ShouldCopySourceProperty(object destinationProperty, object sourceProperty, object styleProperty )
        {
            if(styleProperty != null)
            {
                return !Object.Equals(sourceProperty, styleProperty);
            }
            return !Object.Equals(destinationProperty, sourceProperty);
        }

        #region word wrap

        /// <summary>
        /// Setting DefaultValue makes WrapText follow the inherited value again.
        /// </summary>
        public void ResetWrapText()
        {
            Model.WrapText = Zaldaren.DataModel.Enums.BoolState.DefaultValue;
        }

        /// <summary>
        /// The inherited value is resolved in order: the default context template when it is
        /// another shape, then the placeholder, then DefaultWrapText.
        /// </summary>
        private bool InheritedWrapText
        {
            get
            {
                // The flag is set while the template is asked. If a nested read of this property
                // on this instance happens meanwhile, it skips the template and goes straight to
                // the placeholder or the default, which ends any lookup cycle that comes back
                // here.
                if (!inheritedwraptextcheck)
                {
                    inheritedwraptextcheck = true;
                    try
                    {
                        // A template that is this shape itself is ignored, so a shape never
                        // inherits from itself.
                        var template = this.DefaultContextShape<ITextBoxBase>();
                        if (template != null && template != this)
                        {
                            return template.WrapText;
                        }
                    }
                    finally
                    {
                        // The finally block clears the flag on both the return and the exception
                        // paths, so later reads use the template again.
                        inheritedwraptextcheck = false;
                    }
                }
                var placeholder = Placeholder;
                if (placeholder != null)
                {
                    return placeholder.WrapText;
                }
                return DefaultWrapText;
            }
        }

        public bool WrapText
        {
            get
            {
                // DefaultValue means no local setting. Any stored True or False goes through the
                // virtual GetWrapTextCore, which subclasses can override.
                if (Model.WrapText == Zaldaren.DataModel.Enums.BoolState.DefaultValue)
                {
                    return InheritedWrapText;
                }
                return GetWrapTextCore();
            }
            set
            {
                // Assignments that leave the effective value unchanged register no undo step.
                if (WrapText != value)
                {
                    // RegisterUndo receives the action, a getter for the stored BoolState, the
                    // BoolState built from value, and the transaction name. The action's parameter
                    // is the value RegisterUndo passes in.
                    this.RegisterUndo((oldValue) =>
                    {
                        var editingContextShape = this.EditingContextShape<ITextBoxBase>();
                        if (editingContextShape == this)
                        {
                            // When the requested value equals the inherited one, DefaultValue is
                            // stored instead, so the shape keeps following its template or
                            // placeholder.
                            if (value == InheritedWrapText)
                            {
                                Model.WrapText = Zaldaren.DataModel.Enums.BoolState.DefaultValue;
                            }
                            else
                            {

                                Model.WrapText = oldValue;
                            }
                        }
                        else
                        {
                            // When another shape is being edited as the context, this shape's
                            // local value is cleared and the value is set on that shape through
                            // its own setter.
                            Model.WrapText = Zaldaren.DataModel.Enums.BoolState.DefaultValue;
                            editingContextShape.WrapText = oldValue == Zaldaren.DataModel.Enums.BoolState.True;
                        }
                        // A True value marks the size as user-defined.
                        if (oldValue == Zaldaren.DataModel.Enums.BoolState.True)
                        {
                            UserDefinedSize = true;
                        }
                        // For AutoResize boxes, the size is fitted to the text again under the new
                        // wrap setting.
                        if (DrawAutofit == Zaldaren.DataModel.Enums.Autofit.AutoResize)
                        {
                            ResizeToFitText();
                        }
                        MakeDirty(raisepaintevent: true);
                    }, () => Model.WrapText.Value, value ? Zaldaren.DataModel.Enums.BoolState.True : Zaldaren.DataModel.Enums.BoolState.False, 
                        Resources.FormatTextBoxTransactionName);
                }
            }
        }

        /// <summary>
        /// The base version maps only True to wrapping; False gives false.
        /// </summary>
        protected virtual bool GetWrapTextCore()
        {
            return Model.WrapText == Zaldaren.DataModel.Enums.BoolState.True;
        }

        /// <summary>
        /// This is the last fallback for InheritedWrapText when there is neither a template nor a
        /// placeholder.
        /// </summary>
        public virtual bool DefaultWrapText => false;

        #endregion
       
        #region scroll on overflow
        
        /// <summary>
        /// This follows the same template, placeholder and re-entry guard order as
        /// InheritedWrapText, but the final fallback is true rather than a virtual default.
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
                        var template = this.DefaultContextShape<ITextBoxBase>();
                        if (template != null && template != this)
                        {
                            return template.ScrollOnOverflow;
                        }
                    }
                    finally
                    {
                        inheritedScrollOnOverflowCheck = false;
                    }
                }
                var placeholder = Placeholder;
                if (placeholder != null)
                {
                    return placeholder.ScrollOnOverflow;
                }
                return true;
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first one that matches decides the result. The
        /// stored model value is reached only when the feature is off, the new autofit defaults are
        /// in use, the primary language is displayed, and Autofit is NoAutoSize.
        /// </summary>
        public bool ScrollOnOverflow
        {
            get
            {
                if (Zaldaren.Configuration.FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.ContentLibraryPackaging))
                {
                    // always scroll content library content
                    return true;
                }
                // Shapes without the new autofit defaults never scroll, whatever is stored.
                if(!UseNewAutofitDefaults)
                {
                    return false;
                }
                
                // A project shown in any non-primary language always scrolls.
                if (!Project.Languages.IsDisplayingPrimaryLanguage())
                {
                    return true;
                }


                if(Autofit != Zaldaren.DataModel.Enums.Autofit.NoAutoSize)
                {
                    // Only allow scroll when Autofit is set to NoAutoSize
                    return false;
                }
                // Here Model.ScrollOnOverflow is read through Value, unlike Model.WrapText.
                if (Model.ScrollOnOverflow.Value == Zaldaren.DataModel.Enums.BoolState.DefaultValue)
                {
                    return InheritedScrollOnOverflow;
                }
                return Model.ScrollOnOverflow.Value == Zaldaren.DataModel.Enums.BoolState.True;
            }
            set
            {
                // When the new autofit defaults are off, the getter always returns false. The
                // change is therefore registered even if value matches, so the stored state is
                // still written. For example, setting false on such a shape still reaches
                // RegisterUndo.
                bool isAnyUnset = !this.UseNewAutofitDefaults; 
                if (ScrollOnOverflow != value || isAnyUnset)
                {
                    this.RegisterUndo((oldValue) =>
                    {
                        var editingContextShape = this.EditingContextShape<ITextBoxBase>();
                        if (editingContextShape == this)
                        {
                            // This matches WrapText: a value equal to the inherited one is stored
                            // as DefaultValue.
                            if (value == InheritedScrollOnOverflow)
                            {
                                Model.ScrollOnOverflow = Zaldaren.DataModel.Enums.BoolState.DefaultValue;
                            }
                            else
                            {

                                // The value is written from oldValue, as in WrapText, so undo
                                // restores the value RegisterUndo feeds back here.
                                Model.ScrollOnOverflow = oldValue;
                            }
                        }
                        else
                        {
                            // The value is delegated to the editing context shape and this shape's
                            // own setting is cleared, without the sizing steps that WrapText
                            // performs.
                            Model.ScrollOnOverflow = Zaldaren.DataModel.Enums.BoolState.DefaultValue;
                            editingContextShape.ScrollOnOverflow = oldValue == Zaldaren.DataModel.Enums.BoolState.True;
                        }

                        MakeDirty(raisepaintevent: true);
                    }, () => Model.ScrollOnOverflow.Value, value ? Zaldaren.DataModel.Enums.BoolState.True : Zaldaren.DataModel.Enums.BoolState.False,
                        Resources.FormatTextBoxTransactionName);
                }
            }
        }

        #endregion

        /// <summary>
        /// The base shape state is copied first, then the text-box settings through their public
        /// setters.
        /// </summary>
        public override void CopyFrom(IShape source)
        {
            base.CopyFrom(source);
            if (source is ITextBoxBase _from)
            {
                TextBounds = _from.TextBounds;
                TextShadow = _from.TextShadow;
                // WrapText goes through its setter, so it is written only when the effective value
                // differs and is recorded as an undo step.
                WrapText = _from.WrapText;
                TextDirection = _from.TextDirection;
                PlainText = _from.PlainText;
            }

        }
        #endregion

    }
}
