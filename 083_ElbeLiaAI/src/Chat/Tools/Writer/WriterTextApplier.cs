/*
 * Writes a resolved writer change into a slide, either by making a new text box in free vertical
 * space or by editing an existing text shape's content and layout. Apply sends a create to
 * CreateTextBox and any other operation straight to ApplyContent. ApplyContent loads the new
 * content through an editor pane and compares it with the old content and the requested layout. It
 * touches the shape only when something differs. Placeholders are first swapped for a concrete
 * shape, and the undo group records the shape, the slide or the shape collection before each
 * change.
 */
using Design = Zaldaren.Design;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.Writer.Args;
using ElbeLia.AI.Chat.Tools.Writer.Document;
using Zaldaren.Text;
using Zaldaren.Text.Forms;
using Zaldaren.Text.Xml;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Writer;

internal sealed class WriterTextApplier (WriterDocumentConverter writerDocumentConverter)
{
	/// <summary>
	/// GetDefaultTextBoxBounds insets the usable area by this amount on each side.
	/// </summary>
	private const int DefaultTextBoxMargin = 20;
	private const float DefaultTextBoxHeight = 50;
	/// <summary>
	/// Serves as the smallest usable gap, the spacing kept below occupied shapes, and the area's
	/// origin.
	/// </summary>
	private const float MinimumTextBoxHeight = 20;

	public WriterTextMutationResult Apply (ISlideBase slideBase, ResolvedWriterTextChange resolvedChange, IUndoGroup? undoGroup) =>
		resolvedChange.Change.Operation == WriterTextOperation.Create
			? CreateTextBox (slideBase, resolvedChange, undoGroup)
			: ApplyContent (resolvedChange.TextBox, resolvedChange, undoGroup);

	private WriterTextMutationResult CreateTextBox (ISlideBase slideBase, ResolvedWriterTextChange resolvedChange, IUndoGroup? undoGroup)
	{
		// Records the shape collection before the factory adds the box, so undo removes it. For a
		// create, ApplyContent does not record the box itself.
		undoGroup?.Add (slideBase.Shapes);
		var bounds = GetDefaultTextBoxBounds (slideBase);
		var textBox = ShapeFactory.CreateShape<ITextBox> (slideBase);
		textBox.Location = bounds;
		textBox.WrapText = true;

		var result = ApplyContent (textBox, resolvedChange, undoGroup);
		// A rejected create removes the fresh box again, so a failed create leaves no empty shape
		// behind.
		if (!result.IsSuccess) {
			_ = slideBase.Shapes.Remove (textBox);
			return result;
		}

		textBox.SelectOnly (ShapeSelectionReason.Added);
		return result;
	}

	private WriterTextMutationResult ApplyContent (ITextBoxBase textBox, ResolvedWriterTextChange resolvedChange, IUndoGroup? undoGroup)
	{
		var operation = resolvedChange.Change.Operation;
		// The only rejection is here, before any editor exists; for a create it triggers the
		// removal in CreateTextBox.
		if (textBox is not ITextBaseFormat)
			return WriterTextMutationResult.Rejected (operation, WriterTextRejectionReason.IneligibleTarget, "Select one editable text shape and try again.");

		var layout = resolvedChange.Change.Document?.Layout;
		var sourceContext = resolvedChange.SourceContext;
		var isCreate = operation == WriterTextOperation.Create;

		using (var editor = WriterTextSource.ForTextBox (textBox, sourceContext?.SourceDocumentState).CreateEditor ()) {
			var textPane = (TextPane) editor.Control;
			// Content is read from the same editor document before and after replacement, so both
			// sides of the ordinal comparison use the same serialized form.
			var beforeText = VariableContentTranslation.FromDisplay (textPane.Document).Item1;

			ReplaceAllText (textPane, resolvedChange.ContentState);

			var (content, plainText) = VariableContentTranslation.FromDisplay (textPane.Document);
			var hasTextChange = !string.Equals (beforeText, content, StringComparison.Ordinal);
			var hasLayoutChange = HasLayoutChange (textBox, layout);
			var needsReveal = textBox.HideText;
			// A create always goes on, because the new box must be filled and laid out. An edit
			// that changes no text, layout or hidden state returns Unchanged before anything is
			// recorded for undo.
			if (!isCreate && !hasLayoutChange && !needsReveal && !hasTextChange)
				return WriterTextMutationResult.Unchanged (operation);

			// A placeholder is replaced by a concrete shape, and every later write goes to that
			// shape. Creates skip the undo step here because the shape collection was already
			// recorded.
			if (textBox is IPlaceholder placeholderBox)
				textBox = InstantiatePlaceholder (textBox, placeholderBox, undoGroup);
			else if (!isCreate)
				undoGroup?.Add (textBox);

			writerDocumentConverter.ApplyLayout (textBox, layout);
			textBox.EditText = content;
			textBox.PlainText = plainText;
			// Clearing HideText is what satisfies needsReveal.
			textBox.HideText = false;
			textBox.MakeDirty (true);
			if (!isCreate)
				textBox.SelectOnly (ShapeSelectionReason.Edited);

			// The context is rebuilt from the shape that was actually written, which may be the
			// instantiated replacement, and it keeps the source context id.
			var updatedContext = TextContext.ForShape (writerDocumentConverter, textBox, textBox.DisplayText, plainText, null, sourceContext?.ContextId, true);
			return WriterTextMutationResult.Applied (operation, updatedContext);
		}
	}

	private static ITextBoxBase InstantiatePlaceholder (ITextBoxBase placeholderShape, IPlaceholder placeholder, IUndoGroup? undoGroup)
	{
		var slide = placeholderShape.Slide;
		// The whole slide is recorded, since a new shape joins it and the placeholder is detached.
		undoGroup?.Add (slide);

		ITextBox textBox = placeholder is not IButtonPlaceholder
			? (ITextBox) ShapeFactory.BasicShapeFromRenderer (placeholder.Renderer, slide)
			: (ITextBox) ShapeFactory.Create<Zaldaren.Design.Shapes.Simple.Buttons.ButtonShape> (slide);
		textBox.Index = placeholder.Index;
		textBox.SetPlaceholder (placeholder);
		textBox.Appearance.CopyFrom (placeholderShape.Appearance);
		textBox.Parent = placeholderShape.Parent;
		textBox.Triggers.CopyFrom (placeholderShape.Triggers);
		textBox.VerticalAlign = placeholderShape.VerticalAlign;
		textBox.TextDirection = placeholderShape.TextDirection;
		// The copy now holds the placeholder's index, appearance, parent and triggers, so clearing
		// Owner detaches the placeholder.
		placeholder.Owner = null;
		return textBox;
	}

	/// <summary>
	/// Picks the first free vertical band at least 50 high. For a 960x540 slide the area is
	/// (20,20,920,500). One text shape spanning y 100 to 200 gives gaps (20,100) and (220,520), and
	/// the first gap yields (20,20,920,50). Gaps under 20 are dropped; if none remain, the box sits
	/// at the area bottom as (20,470,920,50).
	/// </summary>
	internal static RectangleF GetDefaultTextBoxBounds (ISlideBase slide)
	{
		var area = new RectangleF (
			MinimumTextBoxHeight, MinimumTextBoxHeight,
			slide.Size.Width - DefaultTextBoxMargin * 2,
			slide.Size.Height - DefaultTextBoxMargin * 2
		);
		// Only non-blank text shapes that overlap the area horizontally count as occupied. They
		// are sorted top-down so the gaps come out in one pass.
		var occupied = slide.Shapes.OfType<ITextBoxBase> ()
			.Where (textShape => !string.IsNullOrWhiteSpace (textShape.PlainText))
			.Select (textShape => textShape.Location)
			.Where (location => location.Left < area.Right && location.Right > area.Left)
			.OrderBy (location => location.Top);

		var gaps = new List<(float Top, float Bottom)> ();
		var top = area.Top;
		foreach (var location in occupied) {
			if (location.Top > top)
				gaps.Add ((top, System.Math.Min (location.Top, area.Bottom)));

			// Max stops a shorter shape that starts lower from pulling top back above an earlier
			// shape's bottom.
			top = System.Math.Max (top, location.Bottom + MinimumTextBoxHeight);
		}
		if (area.Bottom > top)
			gaps.Add ((top, area.Bottom));

		var usableGaps = gaps.Where (gap => gap.Bottom - gap.Top >= MinimumTextBoxHeight).ToList ();
		if (usableGaps.Count == 0)
			return new RectangleF (area.Left, area.Bottom - DefaultTextBoxHeight, area.Width, DefaultTextBoxHeight);

		// FirstOrDefault yields (0,0) when no gap reaches the default height. No usable gap can be
		// (0,0), so the tallest usable gap is taken instead and the height is capped to fit it.
		var gap = usableGaps.FirstOrDefault (gap => gap.Bottom - gap.Top >= DefaultTextBoxHeight);
		if (gap.Top == 0 && gap.Bottom == 0)
			gap = usableGaps.MaxBy (gap => gap.Bottom - gap.Top);

		return new RectangleF (area.Left, gap.Top, area.Width, System.Math.Min (DefaultTextBoxHeight, gap.Bottom - gap.Top));
	}

	private static void ReplaceAllText (TextPane textPane, string? contentState)
	{
		// The pane is cleared first, so null or empty content leaves the text box empty.
		textPane.Document.Text = string.Empty;
		if (string.IsNullOrEmpty (contentState))
			return;

		// The caret goes to the start, so the deserialized content fills the empty document and
		// keeps its own styles.
		textPane.Select (0, 0);
		textPane.Editor.Insert (Serializer.LoadContent (contentState), InsertionStyleInheritance.Preserve);
	}

	internal static bool HasLayoutChange (ITextBoxBase textBox, WriterTextBoxLayout? layout)
	{
		// A null layout means no layout request. ScrollOnOverflow is compared only when the
		// requested autofit, or the current one, lets it apply.
		if (layout is null)
			return false;

		return Differs (layout.VerticalAlign, textBox.VerticalAlign)
			|| Differs (layout.TextDirection, textBox.TextDirection)
			|| Differs (layout.Autofit, textBox.Autofit)
			|| Differs (layout.WrapText, textBox.WrapText)
			|| Differs (WriterDocumentConverter.ScrollOnOverflowApplies (layout.Autofit ?? textBox.Autofit) ? layout.ScrollOnOverflow : null, textBox.ScrollOnOverflow)
			|| Differs (layout.Shadow, textBox.TextShadow)
			|| Differs (AppliedMargin (layout.Margins?.Left), textBox.TextMarginLeft)
			|| Differs (AppliedMargin (layout.Margins?.Right), textBox.TextMarginRight)
			|| Differs (AppliedMargin (layout.Margins?.Top), textBox.TextMarginTop)
			|| Differs (AppliedMargin (layout.Margins?.Bottom), textBox.TextMarginBottom);
	}

	// Compare `requested` (the model's intent) against `current` (the shape's
	// live value). No request counts as no change.
	private static bool Differs<T> (T? requested, T current) where T : struct =>
		requested is not null && !EqualityComparer<T>.Default.Equals (requested.Value, current);

	/// <summary>
	/// Margins that fail IsValidMargin become null, which Differs treats as no request.
	/// </summary>
	private static int? AppliedMargin (int? margin) =>
		margin is int value && WriterDocumentConverter.IsValidMargin (value) ? value : null;
}
