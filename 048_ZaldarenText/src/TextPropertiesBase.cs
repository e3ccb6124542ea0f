using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    /// <summary>
    /// An abstract implementation of ITextProperties
    /// </summary>
    public abstract class TextPropertiesBase : Zaldaren.Model.Text.ITextFont, Zaldaren.Model.Text.ITextPara
    {
        /// <summary>
        /// Gets the text properties (exposes the calculated underlying properties)
        /// </summary>
        // ReSharper disable once InconsistentNaming
        protected abstract ISpanStyle ExposedSpanStyle { get; }

        /// <summary>
        /// Exposes the block style (this is used for properties that don't exist on the SpanStyle
        /// </summary>
        // ReSharper disable once InconsistentNaming
        protected abstract IBlockStyle ExposedBlockStyle { get; }

        /// <summary>
        /// SpanStyle to the selection
        /// </summary>
        protected abstract void ApplySpanStyle(ISpanStyle spanStyle);

        /// <summary>
        /// Reset the spanstyle
        /// </summary>
        protected abstract void ResetSpanStyle();

        /// <summary>
        /// BlockStyles the selection
        /// </summary>
        protected abstract void ApplyBlockStyle(AppliedBlockStyle style, RangeExpansion expansion = RangeExpansion.None);

        #region Named styles

        /// <summary>
        /// Resets paragraphs and text in the selection to use the style
        /// </summary>
        public abstract void ResetBlockAndSpansMatchingSelection();

        /// <summary>
        /// Resets to normal, preserving common formatting
        /// </summary>
        public abstract void ResetStylesKeepFormatting(ITextStyleSpanStyle commonStyle = null);

        /// <summary>
        /// Resets the style for the Block
        /// </summary>
        public abstract void ResetStylesOnBlock();

        /// <summary>Clears character formatting in the specified TextRange (basically resets to NORMAL style)</summary>
        public abstract void ResetSpanFormatting(bool preserveFont);

        /// <summary>
        /// Gets the common style in the selection (so we can find out text formats like H1 based on the formatting).
        /// </summary>
        public abstract ITextStyleSpanStyle GetCommonStyle();

        /// <summary>
        /// Applies the TextStyle  to the selection
        /// </summary>
        protected abstract void ApplyTextStyle(ITextStyleRef textStyleRef);

        #endregion

        #region Span properties

        /// <summary>
        /// Gets or Sets Name of font to apply to the selected characters
        /// </summary>
        public string Name
        {
            get { return ExposedSpanStyle.FontFamily; }
            set
            {
                // Each setter rejects null, because null in the getters means "mixed across the
                // selection" and cannot be applied. The same guard repeats in every setter below.
                if (value == null) throw new ArgumentNullException(nameof(value));
                // Only FontFamily is set on the new SpanStyle, so ApplySpanStyle changes just that
                // property and leaves the rest of the selection's formatting alone.
                ApplySpanStyle(new SpanStyle { FontFamily = value });
            }
        }

        /// <summary>
        /// Gets or sets the text size, in points, of the specified character range in 0.01 point increments
        /// </summary>
        public float? Size
        {
            // Null here means the selection holds more than one size.
            get { return ExposedSpanStyle.FontSize; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { FontSize = value });
            }
        }

        /// <summary>
        /// Get or Sets foreground color
        /// </summary>
        public TextColor? ForeColor
        {
            get { return ExposedSpanStyle.ForegroundColor; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // LinkColor is set to the same value so that hyperlinked text in the selection
                // takes the new text colour too.
                ApplySpanStyle(new SpanStyle { ForegroundColor = value, LinkColor = value});
            }
        }

        /// <summary>
        /// Get or Sets background color
        /// </summary>
        public TextColor? BackColor
        {
            get { return ExposedSpanStyle.BackgroundColor; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { BackgroundColor = value });
            }
        }

        /// <summary>
        /// Gets or sets whether or not text in the specified text range is bold
        /// </summary>
        public bool? Bold
        {
            get { return ExposedSpanStyle.FontIsBold; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { FontIsBold = value });
            }
        }

        /// <summary>
        /// Gets or sets whether or not text in the specified text range is italic
        /// </summary>
        public bool? Italic
        {
            get { return ExposedSpanStyle.FontIsItalic; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { FontIsItalic = value });
            }
        }

        /// <summary>
        /// Gets or sets whether or not text in the specified text range is underlined
        /// </summary>
        public bool? Underline
        {
            get { return ExposedSpanStyle.FontIsUnderline; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { FontIsUnderline = value });
            }
        }

        /// <summary>
        /// Get or Sets the underline style
        /// </summary>
        public TextUnderlineStyle? UnderlineStyle
        {
            get { return ExposedSpanStyle.UnderlineStyle; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { UnderlineStyle = value });
            }
        }

        /// <summary>
        /// Gets or sets whether or not text in the specified text range is struck through
        /// </summary>
        public bool? StrikeThrough
        {
            get { return ExposedSpanStyle.FontIsStrikeout; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { FontIsStrikeout = value });
            }
        }

        /// <summary>
        /// Gets or sets whether or not text in the specified text range is subscript
        /// </summary>
        public bool? Subscript
        {
            get
            {
                // Null Elevation means the selection is mixed, so the getter returns null. Any
                // value other than Subscript, including Superscript, reads as false.
                switch (ExposedSpanStyle.Elevation)
                {
                    case Elevation.Subscript:
                        return true;
                    case null:
                        return null;
                    default:
                        return false;
                }

            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // Setting false writes Elevation.Normal, which also clears superscript on the
                // selection, not only subscript.
                ApplySpanStyle(new SpanStyle {Elevation = value.Value ? Elevation.Subscript : Elevation.Normal});
            }
        }

        /// <summary>
        /// Gets or sets whether or not text in the specified text range is superscript
        /// </summary>
        public bool? Superscript
        {
            get
            {
                switch (ExposedSpanStyle.Elevation)
                {
                    case Elevation.Superscript:
                        return true;
                    case null:
                        return null;
                    default:
                        return false;
                }
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // Setting false writes Elevation.Normal, which also clears subscript, because both
                // share the one Elevation value.
                ApplySpanStyle(new SpanStyle {Elevation = value.Value ? Elevation.Superscript : Elevation.Normal});
            }
        }

        /// <summary>
        /// Gets or sets whether or not text in the specified text range is shadowed
        /// </summary>
        public bool? Shadow
        {
            get
            {
                // Null Shadow means the selection is mixed. A present shadow counts as on unless
                // it is the None style.
                if (ExposedSpanStyle.Shadow == null) return null;
                return !ExposedSpanStyle.Shadow.IsNone();
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // When turned on, the shadow comes from GetShadowStyle, so a derived class can
                // supply its own look in place of ShadowStyles.Default.
                ApplySpanStyle(new SpanStyle { Shadow = value.Value ? this.GetShadowStyle() : ShadowStyles.None });
            }
        }

        /// <summary>
        /// Used for derived classes where there is a style for the shadow. E.g. PPT/DOCX
        /// </summary>
        protected virtual IShadowStyle GetShadowStyle()
        {
            return ShadowStyles.Default;
        }

        /// <summary>
        /// Gets or sets the spacing between adjacent characters in the specified character range in 0.1 points units
        /// </summary>
        public float? Spacing
        {
            get { return ExposedSpanStyle.Spacing; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { Spacing = value.Value });
            }
        }

        /// <summary>
        /// Gets or sets whether or not the specified text range is kerned. (Not Supported) always returns FALSE
        /// </summary>
        public bool? Kerning
        {
            // Kerning is always reported as false and setting it has no effect.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets whether or not the specified text range is in small capitals. (Not Supported) always returns FALSE
        /// </summary>
        public bool? SmallCaps
        {
            // Small caps are always reported as false. The setter only checks for null and changes
            // nothing.
            get { return false; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
            }
        }

        /// <summary>
        /// Gets or sets whether or not text in the specified text range is all capitals
        /// </summary>
        public bool? AllCaps
        {
            get
            {
                // Only AllCaps reads as true and null means mixed. Setting false writes
                // TextCase.AsIs, which replaces any other case value on the selection.
                switch (ExposedSpanStyle.DisplayCase)
                {
                    case TextCase.Upper:
                        return true;
                    case null:
                        return null;
                    default:
                        return false;
                }
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { DisplayCase = value.Value ? TextCase.Upper : TextCase.AsIs});
            }
        }

        /// <summary>
        /// Gets or sets a LangID as integer
        /// </summary>
        public int? LanguageId
        {
            // The language id is exposed as an int. Null when the selection mixes languages.
            get { return (int?)ExposedSpanStyle.LanguageId; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { LanguageId = value.Value });
            }
        }

        /// <summary>
        /// Applies a URL link to the selection, or return the link in the selected text (or null if now hyperlink)
        /// </summary>
        public Guid? LinkId
        {
            // Null when the selected text carries no link.
            get { return ExposedSpanStyle.LinkId; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplySpanStyle(new SpanStyle { LinkId = value.Value});
            }
        }

        /// <summary>
        /// Resets properties to default
        /// </summary>
        void ITextFont.Reset()
        {
            // Clears span formatting on the selection through the derived implementation.
            this.ResetSpanStyle();
        }

        #endregion

        #region Block Properties

        /// <summary>
        /// Adds tabs at the specified position
        /// </summary>
        public void AddTab(float tabPos)
        {

        }

        /// <summary>
        /// Deletes all tabs
        /// </summary>
        public void ClearAllTabs()
        {

        }

        /// <summary>
        /// Deletes the tab at the specified index
        /// </summary>
        public void DeleteTab(int tabIndex)
        {

        }

        /// <summary>
        /// Gets or Sets the text style
        /// </summary>
        public ITextStyleRef Style
        {
            get
            {
                // A paragraph reports a style only when one is applied explicitly and it is not
                // the Normal style. Normal with IsStyleApplied set gives null, so callers see "no
                // style" for plain paragraphs.
                return !ExposedBlockStyle.IsStyleApplied
                    || !BaseSpanStyle.NormalStyleRef.Equals(ExposedBlockStyle.TextStyle)
                    ? ExposedBlockStyle.TextStyle
                    : null;
            }
            // Delegates to ApplyTextStyle, so any null handling is left to the derived class.
            set { ApplyTextStyle(value); }
        }

        /// <summary>
        /// Gets a collection of float values that represent the positions of every tab stop in the specified range
        /// </summary>
        public IEnumerable<float> Tabs => Enumerable.Empty<float>();

        /// <summary>
        /// Returns default number of spaces for tab
        /// </summary>
        public int? DefaultTabStop
        {
            // Stored value is cast to int?, so any fractional part is dropped when it is read
            // back.
            get => (int?)ExposedBlockStyle.DefaultTabStop;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // Every paragraph-level setter uses RangeExpansion.None, so only the paragraphs
                // touched by the selection change.
                ApplyBlockStyle(new AppliedBlockStyle { DefaultTabStop = value}, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or Sets the alignment of text: Centre, Justify, Left, Right
        /// </summary>
        public TextAlign? Alignment
        {
            // The stored justification is converted to a visual alignment, and back in the setter,
            // so that the value on screen matches even when the flow direction is right to left.
            get => ExposedBlockStyle.GetVisualJustification();
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle
                {
                    Justification = ExposedBlockStyle.FromVisualJustification(value)
                }, RangeExpansion.None);
            }

        }

        /// <summary>
        /// Indent amount for the first line
        /// </summary>
        public int? FirstLineIndent
        {
            get
            {
                // The margin is cast to int?, so any fractional part is dropped when read.
                return (int?) ExposedBlockStyle.FirstLineMargin;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle {FirstLineMargin = value}, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Indent amount for the left margin
        /// </summary>
        public int? LeftIndent
        {
            get
            {
                return (int?)ExposedBlockStyle.LeadingMargin;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { LeadingMargin = value }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Indent amount for the Right margin
        /// </summary>
        public int? RightIndent
        {
            get
            {
                return (int?)ExposedBlockStyle.TrailingMargin;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { TrailingMargin = value }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets the amount of extra space that is added before a paragraph in the specified range
        /// </summary>
        public float? SpaceBefore
        {
            get
            {
                return ExposedBlockStyle.SpacingBefore;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { SpacingBefore = value }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets the amount of extra space that is added after a paragraph in the specified range
        /// </summary>
        public float? SpaceAfter
        {
            get
            {
                return ExposedBlockStyle.SpacingAfter;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { SpacingAfter = value }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Spacing rule
        /// </summary>
        public LineSpacingRule? LineSpacingRule
        {
            get
            {
                return ExposedBlockStyle.LineSpacingRule;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { LineSpacingRule = value }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Line spacing
        /// </summary>
        public float? LineSpacing
        {
            get
            {
                return ExposedBlockStyle.LineSpacing;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { LineSpacing = value }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the specified list object (N/S)
        /// </summary>
        public TextAlign? ListAlignment
        {
            // List alignment is always reported as null and setting it has no effect.
            get{ return null; }
            set { }
        }

        /// <summary>
        /// Number of indents
        /// </summary>
        public int? IndentLevel
        {
            get
            {
                return ExposedBlockStyle.IndentLevel;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { IndentLevel = value }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Indent size
        /// </summary>
        public int? IndentSize
        {
            get
            {
                // The cast to int? drops any fraction of the stored indent size.
                return (int?) ExposedBlockStyle.IndentSize;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { IndentSize = value }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets a numbered list starting index if the current paragraph is part of a numbered list
        /// </summary>
        public virtual int? ListStart
        {
            // Returns 0 when there is no list and 1 for a list that is not numbered. Only a
            // numbered list reports its stored Start value.
            get { return ExposedBlockStyle.ListStyle == null ? 0 :
                ExposedBlockStyle.ListStyle.IsNumbered ? ExposedBlockStyle.ListStyle.Start : 1; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // EndOfList carries the new start number to the paragraphs after the selection, so
                // the numbers that follow it are renumbered.
                ApplyBlockStyle(new AppliedBlockStyle { ListStyle = new ListStyle { Start = value } }, RangeExpansion.EndOfList);
            }
        }

        /// <summary>
        /// Gets or sets the color of the specified list level.
        /// </summary>
        public TextColor? ListColor
        {
            // With no list the colour is Color.Empty converted to TextColor, not null, so callers
            // cannot tell "no list" apart from an empty colour here.
            get { return ExposedBlockStyle.ListStyle == null ? (TextColor)Color.Empty : ExposedBlockStyle.ListStyle.Color; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { ListStyle = new ListStyle { Color = value } }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets the relative size of the first character of the specified list level according to the font size of the first character of the list text
        /// </summary>
        public int? ListSizePercent
        {
            // With no list the size reads as 100 percent, meaning the same size as the text.
            get { return ExposedBlockStyle.ListStyle == null ? 100 : ExposedBlockStyle.ListStyle.SizePercent; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle { ListStyle = new ListStyle { SizePercent = value } }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets the number in points of the tab stops that follow the indent for the specified list level, starting with the tab stop between bullet or number and the start of text
        /// </summary>
        public float? ListTab
        {
            // The list tab is always reported as null and setting it has no effect.
            get{ return null;}
            set { }
        }

        /// <summary>
        /// Gets or sets the list type of the specified list level
        /// </summary>
        public ListType? ListType
        {
            // With no list the type reads as the enum default, which the ListType setter treats as
            // clearing the list.
            get { return ExposedBlockStyle.ListStyle == null ? default(Zaldaren.Model.Text.ListType) : ExposedBlockStyle.ListStyle.ListType; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));

                // The default expansion makes a type change apply to the whole surrounding list
                // rather than just the selected paragraphs.
                var expansion = RangeExpansion.StartAndEndOfList;
                // Expansion to the whole list is skipped when the selection has no list yet, when
                // switching to plain bullets, or when the default list type clears the list. Only
                // a change from one list type to another on an existing list spreads to the start
                // and end of that list.
                if ((ExposedBlockStyle.ListStyle ?? ListStyles.None).IsNone || value == Zaldaren.Model.Text.ListType.Bullet
                    || value == default(Zaldaren.Model.Text.ListType))
                    expansion = RangeExpansion.None;

                // A fresh ListStyle is built each time so that bullet character, font and picture
                // are replaced together. A stale picture or character from an earlier bullet style
                // is never carried into the new type.
                ApplyBlockStyle(new AppliedBlockStyle
                {
                    ListStyle = new ListStyle
                    {
                        ListType = value,
                        BulletChar= value == Zaldaren.Model.Text.ListType.Bullet ? (char?)0x2022 : null,
                        BulletFont = "Arial",
                        BulletPicture = ImageGlyph.Empty
                    }
                }, expansion);
            }
        }

        /// <summary>
        /// Gets or sets the type of number that will be applied to the numbered list.
        /// </summary>
        public ListTypeFormat? ListTypeFormat
        {
            // With no list the format reads as None.
            get { return ExposedBlockStyle.ListStyle == null ? Zaldaren.Model.Text.ListTypeFormat.Plain : ExposedBlockStyle.ListStyle.ListTypeFormat; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));

                var expansion = RangeExpansion.StartAndEndOfList;
                // Same rule as ListType: a new list, or clearing the format to None, touches only
                // the selection, while changing the numbering of an existing list spreads across
                // the whole list.
                if ((ExposedBlockStyle.ListStyle ?? ListStyles.None).IsNone || value == Zaldaren.Model.Text.ListTypeFormat.Plain)
                    expansion = RangeExpansion.None;

                ApplyBlockStyle(new AppliedBlockStyle { ListStyle = new ListStyle { ListTypeFormat = value}}, expansion);
            }
        }

        /// <summary>
        /// Gets or Sets Char number for bullet text
        /// </summary>
        public virtual char? BulletChar
        {
            // With no list present the getter reports the same bullet character that ListType
            // applies by default.
            get { return ExposedBlockStyle.ListStyle == null ? '\u2022' : ExposedBlockStyle.ListStyle.BulletChar; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // Setting a character clears any picture bullet, so the character is what is
                // shown.
                ApplyBlockStyle(new AppliedBlockStyle {ListStyle = new ListStyle
                    {BulletChar = value, BulletPicture = ImageGlyph.Empty}}, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets the font of the bullet of the specified list level.
        /// </summary>
        public virtual string BulletFont
        {
            // With no list present the font reported matches the BulletFont that ListType writes,
            // "Arial".
            get { return ExposedBlockStyle.ListStyle == null ? "Arial" : ExposedBlockStyle.ListStyle.BulletFont; }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle
                {
                    ListStyle = new ListStyle { BulletFont = value }
                }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets an Image as the bullet
        /// </summary>
        public virtual System.Drawing.Image BulletPicture
        {
            // The getter is null both when there is no list and when the list has no picture.
            get { return ExposedBlockStyle.ListStyle == null ? null : ExposedBlockStyle.ListStyle.BulletPicture?.Image; }
            set
            {
                // Assigning a picture leaves the bullet character and font as they are. The
                // picture is wrapped in an ImageGlyph for the style.
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle
                {
                    ListStyle = new ListStyle { BulletPicture = new ImageGlyph(value) }
                }, RangeExpansion.None);
            }
        }

        /// <summary>
        /// Gets or sets whether or not the paragraph reads from right to left
        /// </summary>
        public bool? RightToLeft
        {
            get
            {
                // Any FlowDirection other than the two explicit ones, including a mixed selection,
                // yields null.
                switch (ExposedBlockStyle.FlowDirection)
                {
                    case FlowDirection.LeftToRight:
                        return false;
                    case FlowDirection.RightToLeft:
                        return true;
                }
                return null;
            }
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                ApplyBlockStyle(new AppliedBlockStyle
                {
                    FlowDirection = value.Value ? FlowDirection.RightToLeft : FlowDirection.LeftToRight
                }, RangeExpansion.None);
            }
        }

        #endregion

        /// <summary>
        /// Increases the indent
        /// </summary>
        public abstract void IncreaseIndent();

        /// <summary>
        /// Decrease the indent
        /// </summary>
        public abstract void DecreaseIndent();

        /// <summary>
        /// Increase the font size
        /// </summary>
        public abstract void GrowFontSize();

        /// <summary>
        /// Decrease the font size
        /// </summary>
        public abstract void ShrinkFontSize();

        /// <summary>
        /// The index the list is currently at (1 for 1st, 2 for 2nd etc.)
        /// </summary>
        public abstract int? ListIndex { get; }
    }
}
