/*
 * A live view over a span of the editor's document that reports the styles shared across that span
 * and applies formatting, indentation, font size, case and text changes to it. The span is held as
 * two carets. The content and the common styles are built lazily into a cache, and the cache is
 * dropped whenever the range moves or the document raises a change event. When the range is empty,
 * edits fall back to the word around the caret or to the editor's insertion style.
 */
namespace Zaldaren.Text.Model {

using Zaldaren.Model.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;

using System.Drawing;

public class TextRange : TextPropertiesBase, ITextRange, ICaretRange {
	private readonly IEditor editor;
	private readonly ILayout layout;

	private Caret beginCaret;
	private Caret endCaret;

	/// <summary>
	/// The cached sub-content and the three styles shared across it; null means not yet computed.
	/// UpdateCache rebuilds all four at once, and InvalidateCache clears them together.
	/// </summary>
	private IContent rangeContent;
	private IBlockStyle commonBlockStyle;
	private ISpanStyle commonSpanStyle;
	private ISpanStyle commonExplicitSpanStyle;

	private readonly EventHandler<DocumentChangedEventArgs> documentChangedHandler;
	private readonly Zaldaren.Model.WeakEventListener<DocumentChangedEventArgs> documentChangedListener;

	private static readonly PointSizeCalculator FontSizeCalculator = new PointSizeCalculator();

	public TextRange(IEditor editor, ILayout layout, Range range) {
		this.editor = editor;
		this.layout = layout;

		SetRange(range);
		// The document holds this handler only weakly, so an editor document does not keep every
		// range alive; the range itself keeps the handler alive, and the lambda only clears the cache.
		documentChangedHandler = (s, e) => InvalidateCache();
		documentChangedListener = new Zaldaren.Model.WeakEventListener<DocumentChangedEventArgs>(documentChangedHandler);
		DocumentChangedWeakEventManager.AddListener(editor.Document, documentChangedListener);
	}

	public Caret BeginCaret => beginCaret;
	public Caret EndCaret   => endCaret;

	public Range Range {
		get {
			var begin = BeginCaret;
			return new Range(begin.EditIndex, EndCaret.EditIndex);
		}
		set {
			// An equal range returns early, so the cache is not cleared and derived classes get no
			// change notification.
			if (Range == value) { return; }

			SetRange(value);
			OnRangeChanged();
		}
	}

	private void SetRange(Range range) {
		beginCaret = new Caret(range.Begin, 0);
		endCaret   = new Caret(range.End, 0);
	}

	protected virtual void OnRangeChanged() {
		InvalidateCache();
	}

	private IWritableDocument Document => editor.Document;

	/// <summary>
	/// Stacks each block style over the document theme and each span style over that block's base
	/// span style, then folds them into running common values. The explicit value only considers
	/// styles set directly on spans.
	/// </summary>
	private void UpdateCache() {
		Range errorSucks = Range;
		rangeContent = Document.Content.Sub(errorSucks);
		commonBlockStyle = null;
		commonSpanStyle = null;
		commonExplicitSpanStyle = null;

		var themeBlockStyle = Document.ThemeStyle;

		foreach (var block in rangeContent.Blocks) {
			var stackedBlockStyle = BlockStyles.Stacked(block.Style, themeBlockStyle);

			commonBlockStyle = BlockStyles.Common(commonBlockStyle, stackedBlockStyle);

			foreach (var span in block.Spans) {
				var stackedSpanStyle = SpanStyles.Stacked(span.Style, stackedBlockStyle.BaseSpanStyle);
				commonSpanStyle = SpanStyles.Common(commonSpanStyle, stackedSpanStyle);
				commonExplicitSpanStyle = SpanStyles.Common(commonExplicitSpanStyle, span.Style);
			}

			// A block contributes its end-of-block span style only when one is set, so the style
			// stored on a block's end marker counts toward both common values.
			if (!block.EndBlockSpanStyle.Equals(SpanStyles.None)) {
				commonSpanStyle = SpanStyles.Common(commonSpanStyle, SpanStyles.Stacked(block.EndBlockSpanStyle, stackedBlockStyle.BaseSpanStyle));
				commonExplicitSpanStyle = SpanStyles.Common(commonExplicitSpanStyle, block.EndBlockSpanStyle);
			}
		}

		// Empty sub-content leaves this null. DefaultBase keeps the lazy getter from rebuilding on
		// every read and supplies the base span style used below.
		commonBlockStyle = commonBlockStyle ?? BlockStyles.DefaultBase;

		// A collapsed range reports the editor's pending insertion style stacked over the block
		// base, so font queries show what typing at the caret would produce.
		if (errorSucks.Length == 0) {
			commonSpanStyle = commonSpanStyle ?? SpanStyles.Stacked(editor.CaretInsertSpanStyle, commonBlockStyle.BaseSpanStyle);
			commonSpanStyle = SpanStyles.Stacked(editor.CaretInsertSpanStyle, commonBlockStyle.BaseSpanStyle);
			commonExplicitSpanStyle = commonExplicitSpanStyle ?? editor.CaretInsertSpanStyle;
		}
	}

	private void InvalidateCache() {
		rangeContent = null;
		commonBlockStyle = null;
		commonSpanStyle = null;
		commonExplicitSpanStyle = null;
	}

	private IContent RangeContent {
		get {
			if (rangeContent == null) {
				UpdateCache();
			}
			return rangeContent;
		}
		// Replaces the range's content as one change-stack step: delete, insert without style
		// inheritance, then resize the range to the new length. For example, 5..10 replaced by
		// three characters becomes 5..8. The undo step restores the saved range.
		set {
			var savedRange = Range;

			Document.ChangeStack.Apply(undoSteps => {
				Document.Delete(Range);
				Document.Insert(new InsertionPoint(Range.Begin, InsertionStyleInhertance.None), value);
				Range = new Range(Range.Begin, Range.Begin + value.Length);

				undoSteps.Add(() => Range = savedRange);
			}, new ChangeTag(ChangeType.Insert), "Replace Content", false);
		}
	}

	private IBlockStyle CommonBlockStyle {
		get {
			if (commonBlockStyle == null) {
				UpdateCache();
			}
			return commonBlockStyle;
		}
	}

	private ISpanStyle CommonSpanStyle {
		get {
			if (commonSpanStyle == null) {
				UpdateCache();
			}
			return commonSpanStyle;
		}
	}

	private ISpanStyle CommonExplicitSpanStyle {
		get {
			if (commonExplicitSpanStyle == null) {
				UpdateCache();
			}
			return commonExplicitSpanStyle;
		}
	}

	protected override ISpanStyle ExposedSpanStyle => CommonSpanStyle;

	protected override void ApplySpanStyle(ISpanStyle spanStyle) {
		// With nothing selected, the word around the caret is styled. If there is no word either,
		// the style becomes the editor's insertion style for the next typed text.
		var range = Range.Length > 0 ? Range : editor.GetWordRange(BeginCaret, EndCaret);

		if (range.Length > 0) {
			Document.Apply(range, spanStyle);
		}
		else {
			editor.Apply(spanStyle);
		}
	}

	protected override void ResetSpanStyle() {
		Document.ResetSpanStyle(Range);
	}

	protected override IBlockStyle ExposedBlockStyle => CommonBlockStyle;

	protected override void ApplyBlockStyle(BlockStyle style, RangeExpansion expansion = RangeExpansion.None) {
		Document.Apply(Range, style, expansion);
	}

	public override void IncreaseIndent() {
		// Expands the range to whole blocks, then raises each touching block by one level and both
		// margins by IndentSize, treating missing values as 0. For example, level 2 with margins
		// 20 and IndentSize 10 becomes level 3 with margins 30.
		var expandedRange = Document.Content.ExpandToBlock(Range);

		foreach (var kvp in Document.Content.Blocks.WithRanges()
			.ToList()) // prevent modified while enumerating exception
		{
			if (expandedRange.Intersects(kvp.Key) || expandedRange == kvp.Key) {
				Document.Apply(kvp.Key, new BlockStyle() {
					IndentLevel = (kvp.Value.Style.IndentLevel ?? 0) + 1,
					FirstLineMargin = (kvp.Value.Style.FirstLineMargin ?? 0f) + IndentSize,
					LeadingMargin = (kvp.Value.Style.LeadingMargin ?? 0f) + IndentSize,
				});
			}
		}
	}

	public override void DecreaseIndent() {
		var expandedRange = Document.Content.ExpandToBlock(Range);

		foreach (var kvp in Document.Content.Blocks.WithRanges()
			.ToList()) // prevent modified while enumerating exception
		{
			if (expandedRange.Intersects(kvp.Key) || expandedRange == kvp.Key) {
				// Blocks already at level 0 are left alone. Other blocks drop one level, and their
				// margins are clamped so they never go below zero.
				if ((kvp.Value.Style.IndentLevel ?? 0) > 0) {
					Document.Apply(kvp.Key, new BlockStyle() {
						IndentLevel = Math.Max(0, (kvp.Value.Style.IndentLevel ?? 0) - 1),
						FirstLineMargin = Math.Max(0f, (kvp.Value.Style.FirstLineMargin ?? 0f) - (IndentSize ?? 0)),
						LeadingMargin = Math.Max(0f, (kvp.Value.Style.LeadingMargin ?? 0f) - (IndentSize ?? 0)),
					});
				}
			}
		}
	}

	public override void GrowFontSize() {
		var range = Range.Length > 0 ? Range : editor.GetWordRange(BeginCaret, EndCaret);

		if (range.Length == 0) {
			editor.Apply(new SpanStyle() { FontSize = FontSizeCalculator.Increase(ExposedSpanStyle.FontSize.Value) });
			return;
		}

		// Each effective span run that touches the target gets its own size stepped up, only over
		// the overlapping part. This way, mixed sizes in a selection each grow independently.
		foreach (var kvp in Document.Content.EffectiveSpanStylesWithRanges(Document.ThemeStyle.BaseSpanStyle)) {
			if (range.Intersects(kvp.Key) || range == kvp.Key) {
				Document.Apply(kvp.Key.Intersect(range), new SpanStyle() {
					FontSize = FontSizeCalculator.Increase(kvp.Value.FontSize.Value)
				});
			}
		}
	}

	public override void ShrinkFontSize() {
		var range = Range.Length > 0 ? Range : editor.GetWordRange(BeginCaret, EndCaret);

		if (range.Length == 0) {
			editor.Apply(new SpanStyle() { FontSize = FontSizeCalculator.Decrease(ExposedSpanStyle.FontSize.Value) });
			return;
		}

		// Mirrors GrowFontSize, stepping each overlapping run's size down independently.
		foreach (var kvp in Document.Content.EffectiveSpanStylesWithRanges(Document.ThemeStyle.BaseSpanStyle)) {
			if (range.Intersects(kvp.Key) || range == kvp.Key) {
				Document.Apply(kvp.Key.Intersect(range), new SpanStyle() {
					FontSize = FontSizeCalculator.Decrease(kvp.Value.FontSize.Value)
				});
			}
		}
	}

	public override int? ListIndex {
		get {
			var blockRange = Document.Content.ExpandToBlock(Range);
			var ranges = Document.Content.Blocks.WithRanges().ToList();
			var numbers = Document.Content.Blocks.Numbered().ToList();

			// Pairs block numbers with block ranges by position. Because the selected values are
			// ints, FirstOrDefault yields 0 rather than null when no block touches the range.
			var numbersAndRanges = numbers.Zip(ranges, (numberkvp, rangekvp) => new Tuple<int, Range, IBlock>(numberkvp.Key, rangekvp.Key, rangekvp.Value));
			return numbersAndRanges.Where(t => t.Item2.Intersects(blockRange)).Select(t => t.Item1)
				.FirstOrDefault();
		}
	}

	public override int? ListStart {
		get { return base.ListStart; }
		set {
			base.ListStart = 0;
			// Writes the start value as a list style at the range's begin, expanded to the end of
			// that list.
			Document.Apply(new Range(Range.Begin, Range.Begin), new BlockStyle() {
				ListStyle = new ListStyle() {
					Start = value
				}
			}, RangeExpansion.EndOfList);
		}
	}

	// ITextRange
	public int    Start   => Range.Begin;
	public int    Length  => Range.Length;
	public string Text    {
		get { return RangeContent.Text; }
		set {
			// An unchanged string returns before any edit, so no undo step is recorded.
			if (StringComparer.Ordinal.Equals(Text, value)) { return; }

			var content = new StringContent(value);
			// The new text takes the explicit span style common to the old content, so directly
			// set formatting survives a plain-text replacement.
			content.SetSpanStyle(new Range(0, value.Length), CommonExplicitSpanStyle);
			RangeContent = content;
		}
	}

	public string State {
		get { return Zaldaren.Text.Xml.Serializer.SaveContent(RangeContent); }
		// Loading goes through the RangeContent setter, so restoring state is an undoable
		// replacement.
		set { RangeContent = Zaldaren.Text.Xml.Serializer.LoadContent(value); }
	}

	public ITextFont Font => this;
	public ITextPara Paragraph => this;

	public void ChangeCase(TextCase textCase) {
		var range = Range.Length > 0 ? Range : editor.GetWordRange(BeginCaret, EndCaret);
		// Reads the target text through a temporary range, then tries a style-preserving replace.
		// On ArgumentException it falls back to the Text setter, which applies a single common
		// style.
		var changedText = new TextRange(editor, layout, range).Text.ChangeCase(textCase);

		try {
			Document.ReplaceTextKeepStyles(range, changedText);
		}
		catch (ArgumentException) {
			Text = changedText;
		}
	}

	public void Select() {
		editor.SetSelection(Range);
	}

	public IEnumerable<Rectangle> Bounds {
		get {
			// A collapsed range yields one rectangle, taken from the caret layout at the end
			// caret.
			return Range.Length <= 0 ? (new Rectangle[] { layout.GetCaretLayout(EndCaret) }) : layout.GetBounds(Range);
		}
	}

	/// <summary>
	/// A non-empty range wraps itself. With no link at the caret, the word is wrapped. Otherwise it
	/// scans outward while the link id matches. For example, if characters 4 through 9 carry the id
	/// and the caret sits at 6, the result is 4..10.
	/// </summary>
	public IHyperlink Hyperlink {
		get {
			if (Length > 0) {
				return new Hyperlink(this);
			}

			var hyperlinkId = LinkId;
			if (hyperlinkId == null || hyperlinkId == Guid.Empty) {
				return new Hyperlink(new TextRange(editor, layout, editor.GetWordRange(BeginCaret, EndCaret)));
			}

			var linkBegin = 0;
			for (int i = BeginCaret.CharacterIndex - 1; i >= 0; i--) {
				var id = Document.Content.SpanStyleAt(i).LinkId;
				if (id != hyperlinkId) {
					linkBegin = i + 1;
					break;
				}
			}

			var linkEnd = Document.Content.Length;
			for (int i = EndCaret.CharacterIndex + 1; i < linkEnd; i++) {
				var id = Document.Content.SpanStyleAt(i).LinkId;
				if (id != hyperlinkId) {
					linkEnd = i;
					break;
				}
			}

			return new Hyperlink(new TextRange(editor, layout, new Range(linkBegin, linkEnd)));
		}
	}

	/// <summary>
	/// Save and Restore use the serialized State string; Restore converts its argument with
	/// ToString.
	/// </summary>
	public object Save() => State;
	public void Restore(object state) {
		State = state.ToString();
	}
}
}
