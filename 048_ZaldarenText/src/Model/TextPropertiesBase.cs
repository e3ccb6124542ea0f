using Zaldaren.Enums;
namespace Zaldaren.Text.Model {
  using System;
  using System.Drawing;
  using System.Collections.Generic;
  using System.Linq;

  using Zaldaren.Drawing;
  using Zaldaren.Model;
  using Zaldaren.Model.Text;

  /// <summary>
  /// Base for rich-text editing: each font or paragraph property reads from the exposed style and
  /// writes by applying a new style object where only the changed member is set, so a setter never
  /// touches other attributes. A null from a getter means the selection holds mixed values.
  /// </summary>
  public abstract class TextPropertiesBase : ITextFont, ITextPara {





    protected abstract ISpanStyle ExposedSpanStyle { get; }

    protected abstract IBlockStyle ExposedBlockStyle { get; }

    protected abstract void ApplySpanStyle(ISpanStyle spanStyle);

    protected abstract void ResetSpanStyle();


    /// <summary>
    /// The expansion decides whether the style spreads past the selected paragraphs to the rest of
    /// the list. None, the default, limits it to the selection.
    /// </summary>
    protected abstract void ApplyBlockStyle(BlockStyle style, RangeExpansion expansion = RangeExpansion.None);



    public abstract int? ListIndex { get; }

    public abstract void IncreaseIndent();

    public abstract void DecreaseIndent();

    public abstract void GrowFontSize();

    public abstract void ShrinkFontSize();








    #region ITextFont Overrides ==========================================================================

    /// <summary>
    /// Get/Set the font family for the font of the text.
    /// </summary>
    public string Name { 
      get { return ExposedSpanStyle.FontFamily; }
      set { 
        // Null is rejected because every setter sends a value to apply; a null member would leave
        // this attribute unchanged.
        if (value == null) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { FontFamily = value });
      }
    }

    /// <summary>
    /// Get/Set the size in points for the font of the text.
    /// </summary>
    public float? Size {
      get { return ExposedSpanStyle.FontSize; }
      set {
        // Only the getters return null, meaning mixed; a setter needs a real value and every
        // setter here rejects null.
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { FontSize = value });
      }
    }
    
    /// <summary>
    /// Get/Set the foreground color of the text.
    /// </summary>
    public TextColor? ForeColor { 
      get { return ExposedSpanStyle.ForegroundColor; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        // The link colour is set along with the foreground so that link text keeps the chosen
        // colour and does not fall back to the hyperlink theme colour.
        ApplySpanStyle(new SpanStyle() { ForegroundColor = value, LinkColor = value });
      }
    }
    
    /// <summary>
    /// Get/Set the background color of the text.
    /// </summary>
    public TextColor? BackColor { 
      get { return ExposedSpanStyle.BackgroundColor; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { BackgroundColor = value });
      }
    }

    /// <summary>
    /// Get/Set whether or not the text is bold.
    /// </summary>
    public bool? Bold {
      get { return ExposedSpanStyle.FontIsBold; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { FontIsBold = value });
      }
    }
    
    /// <summary>
    /// Get/Set whether or not the text is italicized.
    /// </summary>
    public bool? Italic { 
      get { return ExposedSpanStyle.FontIsItalic; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { FontIsItalic = value });
      }
    }

    /// <summary>
    /// Get/Set whether or not the text is underlined.
    /// </summary>
    public bool? Underline {
      get { return ExposedSpanStyle.FontIsUnderline; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { FontIsUnderline = value });
      }
    }

    /// <summary>
    /// Get/Set the style of the underline of the text.
    /// </summary>
    public TextUnderlineStyle? UnderlineStyle {
      get { return ExposedSpanStyle.UnderlineStyle; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { UnderlineStyle = value });
      }
    }

    /// <summary>
    /// Get/Set whether or not the text is strikethrough.
    /// </summary>
    public bool? StrikeThrough { 
      get { return ExposedSpanStyle.FontIsStrikeout; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { FontIsStrikeout = value });
      }
    }

    /// <summary>
    /// Get/Set whether or not the text is a subscript.
    /// </summary>
    public bool? Subscript { 
      // Returns true for subscript and false for any other known elevation. A null elevation means
      // mixed, so the result is null rather than false.
      get { return ExposedSpanStyle.Elevation == Elevation.Subscript ? true : ExposedSpanStyle.Elevation.HasValue ? false : new bool?(); }
      set { 
        if (!value.HasValue) throw new ArgumentNullException("value");
        // Clearing subscript sets Normal and does not restore superscript, so setting this to
        // false also clears superscript.
        ApplySpanStyle(new SpanStyle() { Elevation = value.Value ? Elevation.Subscript : Elevation.Normal });
      }
    }

    /// <summary>
    /// Get/Set whether or not the text is a superscript.
    /// </summary>
    public bool? Superscript {
      get { return ExposedSpanStyle.Elevation == Elevation.Superscript ? true : ExposedSpanStyle.Elevation.HasValue ? false : new bool?(); }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        // Same rule as Subscript: false sets Normal elevation, so it also clears subscript.
        ApplySpanStyle(new SpanStyle() { Elevation = value.Value ? Elevation.Superscript : Elevation.Normal });
      }
    }

    /// <summary>
    /// Get/Set whether or not the text is shadowed.
    /// </summary>
    public bool? Shadow { 
      // A null shadow means mixed; any shadow that is not None counts as shadowed.
      get { return ExposedSpanStyle.Shadow == null ? new bool?() : !ExposedSpanStyle.Shadow.IsNone(); }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        // Subclasses choose the shadow applied by overriding GetShadowStyle.
        ApplySpanStyle(new SpanStyle() { Shadow = value.Value ? GetShadowStyle() : ShadowStyles.None });
      }
    }

    /// <summary>
    /// Default shadow used when Shadow is set to true; override to change it.
    /// </summary>
    protected virtual IShadowStyle GetShadowStyle() { return ShadowStyles.Default; }
      
    /// <summary>
    /// Get/Set the glyph spacing of the text in points.
    /// </summary>
    public float? Spacing { 
      get { return ExposedSpanStyle.Spacing; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { Spacing = value.Value });
      }
    }

    /// <summary>
    /// Get/Set whether kerning will be turned on.
    /// </summary>
    public bool? Kerning {
      // Kerning always reads false and ignores any write, including null.
      get { return false; } // Can't do this for now
      set {}
    }

    /// <summary>
    /// Get/Set whether or not the text is in small capitalized letters.
    /// </summary>
    public bool? SmallCaps { 
      // Always reads false. A null value is still rejected, but a valid value has no effect.
      get { return false; } // Can't do this for now
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
      }
    }

    /// <summary>
    /// Get/Set whether or not the text is in large capitalized letters.
    /// </summary>
    public bool? AllCaps { 
      // Only Upper counts as all caps; any other known case gives false, and a null case (mixed)
      // gives null.
      get { 
        switch (ExposedSpanStyle.DisplayCase) {
          case null: return null;
          case TextCase.Upper: return true;
        }
        return false; 
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { DisplayCase = value.Value ? TextCase.Upper : TextCase.Normal });
      }
    }

    /// <summary>
    /// Get/Set the language id for the text.
    /// </summary>
    public int? LanguageId { 
      get { return ExposedSpanStyle.LanguageId; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplySpanStyle(new SpanStyle() { LanguageId = value.Value });
      }
    }

    /// <summary>
    /// Get/Set the unique id that should be used to create links out of the text with various PIE functions.
    /// </summary>
    public Guid? LinkId {
      get { return ExposedSpanStyle.LinkId; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        Guid guid = value.Value;
        // Setting a link id also sets the hyperlink theme colour and turns on underline.
        // Guid.Empty removes the link, so underline is turned off then, but the link colour is
        // still set.
        ApplySpanStyle(new SpanStyle() { 
          LinkId = guid,
          LinkColor = new TextColor(ThemeColorType.Hyperlink),
          FontIsUnderline = guid != Guid.Empty
        });
      }
    }

    /// <summary>
    /// Explicit interface member, so Reset is reachable only through ITextFont.
    /// </summary>
    void ITextFont.Reset() { ResetSpanStyle(); }


    #endregion ITextFont Overrides ==========================================================================

    #region ITextPara Overrides ==========================================================================

    /// <summary>
    /// Add a tab to the current paragraphs.
    /// </summary>
    /// <param name="tabPos">The position of the new tab, relative to the edge of the text object.</param>
    public void AddTab(float tabPos) {
      // Can't do this for now
    }
    
    /// <summary>
    /// Clear all tabs from the current paragraphs.
    /// </summary>
    public void ClearAllTabs() {
      // Can't do this for now
    }
    
    /// <summary>
    /// Delete a specified tab from the current paragraphs.
    /// </summary>
    /// <param name="tabIndex">The 1 based index of the tab to delete.</param>
    public void DeleteTab(int tabIndex) {
      // Can't do this for now
    }
    
    /// <summary>
    /// Get an <see cref="IEnumerable"/> of all the tabs in the current paragraphs.
    /// </summary>
    public IEnumerable<float> Tabs { get { return Enumerable.Empty<float>(); } }

    /// <summary>
    /// Get/Set the default space between each tab stop, in points.
    /// </summary>
    public int? DefaultTabStop { 
      // A mixed or unset tab stop reads as null. The fraction is cut off, for example 36.7 gives 36.
      get { var tabStop = ExposedBlockStyle.DefaultTabStop; return tabStop.HasValue ? (int)tabStop.Value : new int?(); }
      set { 
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { DefaultTabStop = value });
      }
    }
    
    /// <summary>
    /// Get/Set the visual justification of the current paragraphs.
    /// </summary>
    public TextAlign? Alignment { 
      get { return ExposedBlockStyle.GetVisualJustification(); }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        // The visual alignment is turned into a stored justification using the current style, so
        // the mapping can depend on the current flow direction.
        ApplyBlockStyle(new BlockStyle() { Justification = ExposedBlockStyle.FromVisualJustification(value) });
      }
    }
    
    /// <summary>
    /// Get/Set the indent of the first line of the current paragraphs, relative to the left edge.
    /// </summary>
    public int? FirstLineIndent { 
      get {
        float? offset = ExposedBlockStyle.FirstLineMargin;
        // The point value is cut toward zero when converted to int, so 12.9 reads as 12 and -3.5
        // as -3.
        return offset.HasValue ? (int)offset.Value : new int?();
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { FirstLineMargin = value });
      }
    }

    /// <summary>
    /// Get/Set the indent of the block of the current paragraphs, relative to the left edge.
    /// This does not include the first line indent, but determines the indent of the following lines in each paragaraph.
    /// </summary>
    public int? LeftIndent {
      get {
        float? offset = ExposedBlockStyle.LeadingMargin;
        return offset.HasValue ? (int)offset.Value : new int?();
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { LeadingMargin = value });
      }
    }
    
    /// <summary>
    /// Get/Set the indent of the current paragraphs relative to the right of the text object.
    /// </summary>
    public int? RightIndent { 
      get { 
        float? offset = ExposedBlockStyle.TrailingMargin;
        return offset.HasValue ? (int)offset.Value : new int?();
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { TrailingMargin = value });
      }
    }
    
    /// <summary>
    /// Get/Set the spacing before each current paragraph when multiple lines are used, in points.
    /// </summary>
    public float? SpaceBefore { 
      get { return ExposedBlockStyle.SpacingBefore; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { SpacingBefore = value });
      }
    }
    
    /// <summary>
    /// Get/Set the spacing after each current paragraph when multiple lines are used, in points, or negative if lines overlap.
    /// </summary>
    public float? SpaceAfter {
      get { return ExposedBlockStyle.SpacingAfter; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { SpacingAfter = value });
      }
    }
    
    /// <summary>
    /// Get/Set the line spacing rule used with the <see cref="TextPropertiesBase.LineSpacing"/> property.
    /// </summary>
    /// <remarks>
    /// <list type="table">
    /// <item><term>GridLineSpacing</term><description>Between lines in multiple paragraphs will be the same. Automatically specifies at and a fixed interval between lines.</description></item>
    /// <item><term>LineSpacingRuleAt</term><description>Space between lines is set to an exact value in points. This value cannot be reduced by the AutoFit feature or the user.</description></item>
    /// <item><term>LineSpacingRuleAtLeast</term><description>Space between lins is set to at least the number of points specified by TextRange.ParagraphFormat.LineSpacing, but the setting can expand if necessary to accommodate, for example, larger fonts within that paragraph.</description></item>
    /// <item><term>LineSpacingRuleExactly</term><description>Space between lines in a single paragraph is set to exactly the number in points specified with TextRange.ParagraphFormat.LineSpacing. The setting cannot expand if, for example, the font within the paragraph is larger than the setting.</description></item>
    /// <item><term>LineSpacingRuleMixed</term><description>Line spacing rule varies within TextRange.</description></item>
    /// <item><term>LineSpacingRuleMultiple</term><description>Space between lines is expanded or condensed by the specified number of lines.</description></item>
    /// </list></remarks>
    public LineSpacingRule? LineSpacingRule { 
      get { return ExposedBlockStyle.LineSpacingRule; }
      set { 
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { LineSpacingRule = value }); 
      }
    }
    
    /// <summary>
    /// Get/Set the number of lines, or exact spacing in points between each line in the current paragraphs.
    /// </summary>
    public float? LineSpacing { 
      get { return ExposedBlockStyle.LineSpacing; }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { LineSpacing = value }); 
      }
    }
    
    /// <summary>
    /// Get/Set the <see cref="TextAlign"/> used to align the list.
    /// </summary>
    public TextAlign? ListAlignment {
      // Not supported: always null, writes ignored.
      get { return null; }
      set {}
    }
    
    /// <summary>
    /// Get/Set the level of indent (head) for the lists in the current paragraphs.  This does not affect the <see cref="LeftIndent"/>.
    /// </summary>
    public int? IndentLevel { 
      get { return ExposedBlockStyle.IndentLevel; }
      set { 
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { IndentLevel = value });
      }
    }
    
    /// <summary>
    /// Get/Set the spacing in points between the bullet and text of lists.
    /// </summary>
    public int? IndentSize {
      get {
        float? size = ExposedBlockStyle.IndentSize;
        return size.HasValue ? (int)size.Value : new int?();
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { IndentSize = value });
      }
    }
    
    /// <summary>
    /// Get/Set the number at which a numbered list starts.  This property will only work with numbered lists.
    /// </summary>
    public virtual int? ListStart { 
      get {
        // Without a list this returns 0, and for a list that is not numbered it returns 1, so 0
        // marks the case with no list.
        if (ExposedBlockStyle.ListStyle == null) return 0;
        if (ExposedBlockStyle.ListStyle.IsNumbered) return ExposedBlockStyle.ListStyle.Start;
        return 1;
      }
      set { 
        if (!value.HasValue) throw new ArgumentNullException("value");
        // A new start number is applied from the selection to the end of the list, so the
        // numbering that follows picks up the new start.
        ApplyBlockStyle(new BlockStyle() { ListStyle = new ListStyle() { Start = value } }, RangeExpansion.EndOfList);
      }
    }
    
    /// <summary>
    /// Get/Set the color of the bullets in a bulleted list.
    /// </summary>
    public TextColor? ListColor { 
      get { 
        // Without a list this returns Color.Empty turned into a TextColor, not null.
        if (ExposedBlockStyle.ListStyle == null) return Color.Empty;
        return ExposedBlockStyle.ListStyle.Color;
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { ListStyle = new ListStyle() { Color = value } });
      }
    }
    
    /// <summary>
    /// Get/Set the size of the lists relative to the text, as a percent.
    /// </summary>
    public int? ListSizePercent {
      get {
        // Without a list the bullet size is 100 percent.
        if (ExposedBlockStyle.ListStyle == null) return 100;
        return ExposedBlockStyle.ListStyle.SizePercent;
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { ListStyle = new ListStyle() { SizePercent = value } });
      } 
    }
    
    /// <summary>
    /// Get/Set the indent of the list in points, relative to the left edge.
    /// </summary>
    public float? ListTab { 
      // Not supported: always null, writes ignored.
      get { return null; }
      set { }
    }
    
    /// <summary>
    /// Get/Set the <see cref="ListType"/> of  the current paragraphs.
    /// </summary>
    public ListType? ListType { 
      get {
        // Without a list this returns None, not null, so a getter never reports mixed for a
        // missing list.
        if (ExposedBlockStyle.ListStyle == null) return ListType.None;
        return ExposedBlockStyle.ListStyle.ListType;
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        RangeExpansion expansion = RangeExpansion.StartAndEndOfList;
        // Growing the range to the whole list only applies when switching an existing list to
        // another numbered type. Starting a list from plain paragraphs, making it bulleted or
        // removing it affects only the selected paragraphs.
        if ((ExposedBlockStyle.ListStyle ?? ListStyles.None).IsNone || value == ListType.Bulleted || value == ListType.None) expansion = RangeExpansion.None;
        // The bullet character is set only for bulleted lists and cleared otherwise, and any
        // picture bullet is cleared, so the new type is not drawn with a leftover glyph.
        ApplyBlockStyle(new BlockStyle() { ListStyle = new ListStyle() { ListType = value, BulletChar = value == ListType.Bulleted ? '•' : new char?(), BulletFont = "Arial", BulletPicture = ImageGlyph.Empty } }, expansion);
      }
    }

    /// <summary>
    /// Get/Set the format of the list type.
    /// </summary>
    public ListTypeFormat? ListTypeFormat { 
      get {
        // Without a list the format reads as Decimal.
        if (ExposedBlockStyle.ListStyle == null) return ListTypeFormat.Decimal;
        return ExposedBlockStyle.ListStyle.ListTypeFormat;
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        RangeExpansion expansion = RangeExpansion.StartAndEndOfList;
        // Decimal is treated like removal here: it applies to the selected paragraphs only. Any
        // other format on an existing list spreads to the whole list so its numbering stays in one
        // format.
        if ((ExposedBlockStyle.ListStyle ?? ListStyles.None).IsNone || value == ListTypeFormat.Decimal) expansion = RangeExpansion.None;
        ApplyBlockStyle(new BlockStyle() { ListStyle = new ListStyle() { ListTypeFormat = value } }, expansion);
      }
    }
    
    /// <summary>Get/Set the character to use as bullets in bulleted lists.</summary>
    public virtual char? BulletChar {
      // Without a list this reports the default bullet character, matching what ListType sets for
      // bulleted lists.
      get { return ExposedBlockStyle.ListStyle == null ? '•' : ExposedBlockStyle.ListStyle.BulletChar; }
      set {
        if (value == null) throw new ArgumentNullException("value");
        // Setting a character clears any picture bullet so that the character is the one drawn.
        ApplyBlockStyle(new BlockStyle() { ListStyle = new ListStyle() { BulletChar = value, BulletPicture = ImageGlyph.Empty } });
      }
    }

    /// <summary>
    /// Get/Set the name of a font to use for the bullet of lists.
    /// </summary>
    public virtual string BulletFont {
      // Without a list this reports Arial, the same font ListType sets.
      get { return ExposedBlockStyle.ListStyle == null ? "Arial" : ExposedBlockStyle.ListStyle.BulletFont; }
      set {
        if (value == null) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { ListStyle = new ListStyle() { BulletFont = value } });
      }
    }

    /// <summary>
    /// Get/Set the picture to use as bullets in picture lists.
    /// </summary>
    public virtual Image BulletPicture {
      get { 
        if (ExposedBlockStyle.ListStyle == null) return null;
        var image = ExposedBlockStyle.ListStyle.BulletPicture;
        // Returns null when there is no list or no picture glyph.
        return image == null ? (Image)null : image.Image;
      }
      set {
        if (value == null) throw new ArgumentNullException("value");
        // The image is wrapped in a new glyph, and the bullet character is left as it is.
        ApplyBlockStyle(new BlockStyle() { ListStyle = new ListStyle() { BulletPicture = new ImageGlyph(value) } });
      }
    }
    
    /// <summary>
    /// Get/Set whether or not the text is read from right to left (Ex. Arabic)
    /// </summary>
    public bool? RightToLeft { 
      get {
        // Any flow direction other than the two named ones, including null, reads as null.
        switch (ExposedBlockStyle.FlowDirection) {
          case FlowDirection.LeftToRight: return false;
          case FlowDirection.RightToLeft: return true;
        }
        return null;
      }
      set {
        if (!value.HasValue) throw new ArgumentNullException("value");
        ApplyBlockStyle(new BlockStyle() { FlowDirection = value.Value ? FlowDirection.RightToLeft : FlowDirection.LeftToRight });
      }
    }

    #endregion // ITextPara Overrides ==========================================================================

  }

}
