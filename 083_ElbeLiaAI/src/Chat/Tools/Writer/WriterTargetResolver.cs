/*
 * Maps a writer text change to the text box it should edit, or to a new-text-box creation, or to a
 * typed rejection. Targets are found by context id first, then by shape id, then by the single
 * selected text box. Each candidate is then checked for eligibility, selection scope and
 * freshness. Unless only the target is being validated, the change's document is converted against
 * the target's current state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.Writer.Args;
using ElbeLia.AI.Chat.Tools.Writer.Document;

namespace ElbeLia.AI.Chat.Tools.Writer {
  internal sealed class WriterTargetResolver {
    private readonly IStorylineContext storylineContext;
    private readonly WriterDocumentConverter writerDocumentConverter;

    public WriterTargetResolver(IStorylineContext storylineContext, WriterDocumentConverter writerDocumentConverter) {
      this.storylineContext = storylineContext;
      this.writerDocumentConverter = writerDocumentConverter;
    }

    /// <summary>
    /// With emptyFirstIsCreate (proposing), a change that names no target while no single text box
    /// is selected becomes a create; without allowTextOutsideSelection, a change outside the active
    /// text selection is refused.
    /// </summary>
    public ResolvedWriterTextChange ResolveChange(ISlideBase slideBase, WriterTextChangeModel change, IReadOnlyList<Context.TextContext> activeContexts, bool emptyFirstIsCreate, bool validateTargetOnly = false, bool allowTextOutsideSelection = true) {
      // A null document or block list, a null block or a null span is rejected. A block whose span
      // list is null still passes.
      if (change.Document?.Blocks == null || change.Document.Blocks.Any(block => block == null || block.Spans?.Any(span => span == null) == true)) {
        return ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.MissingContent, "A complete rich-text document is required to apply this change.");
      }

      // Creations skip target lookup, and ResolveCreation rejects them if they name a shape or
      // context.
      if (change.Operation == WriterTextOperation.Create) {
        return ResolveCreation(slideBase, change, validateTargetOnly);
      }

      Context.TextContext context = null;

      // A context id must match exactly, and with no match the selection is treated as changed.
      if (!String.IsNullOrEmpty(change.ContextId)) {
        context = activeContexts.FirstOrDefault(item => String.Equals(change.ContextId, item.ContextId, StringComparison.Ordinal));

        if (context == null) {
          return ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.StaleContext, "The selected text changed before it could be updated. Select the text again and retry.");
        }
      } else if (!String.IsNullOrEmpty(change.ShapeId)) {
        // A shape id without a matching context leaves context null rather than rejecting.
        context = activeContexts.FirstOrDefault(item => String.Equals(change.ShapeId, item.ShapeId, StringComparison.OrdinalIgnoreCase));
      }

      // When both ids are given, they must agree on the same shape.
      if (!String.IsNullOrEmpty(change.ShapeId) && context != null && !String.Equals(change.ShapeId, context.ShapeId, StringComparison.OrdinalIgnoreCase)) {
        return ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.AmbiguousTarget, "Each text change needs one clearly identified target.");
      }

      var shapeId = String.IsNullOrEmpty(change.ShapeId) ? context?.ShapeId : change.ShapeId;
      var textBox = GetTextBox(shapeId);

      // Only a change that names no shape at all falls back to the single selected text box. With
      // none selected, it becomes a creation only when emptyFirstIsCreate is set.
      if (textBox == null && String.IsNullOrEmpty(shapeId)) {
        textBox = GetSingleSelectedTextBox(slideBase);
        if (textBox == null && emptyFirstIsCreate) {
          return ResolveCreation(slideBase, change, validateTargetOnly);
        }
      }

      if (textBox == null) {
        // An empty id means no target could be chosen, while a named id that is not found counts
        // as an ineligible target.
        return String.IsNullOrEmpty(shapeId)
          ? ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.AmbiguousTarget, "Each text change needs one clearly identified target.")
          : ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.IneligibleTarget, "Select one editable text shape and try again.");
      }

      // The target must also support text formatting, not just be an eligible text box.
      if (!TextEligibility.IsEligible(textBox, slideBase) || textBox is not Zaldaren.Model.Text.ITextBaseFormat) {
        return ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.IneligibleTarget, "Select one editable text shape and try again.");
      }

      // When active selections exist but none matched this change, editing outside the selection
      // is refused unless allowed.
      if (!allowTextOutsideSelection && context == null && activeContexts.Count > 0) {
        return ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.AmbiguousTarget, "Each text change needs one clearly identified target.");
      }

      if (context != null && !TextEligibility.IsContextCurrent(storylineContext, context, textBox)) {
        return ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.StaleContext, "The selected text changed before it could be updated. Select the text again and retry.");
      }

      // Validation stops before conversion, so ContentState is null and no tokens are reported
      // dropped.
      if (validateTargetOnly) {
        return ResolvedWriterTextChange.Resolved(change, null, Array.Empty<string>(), textBox, context);
      }

      // Conversion starts from the selected context's document state when there is one, otherwise
      // from the text box's display text.
      var currentState = context?.GetDocumentState() ?? textBox.DisplayText;
      var conversion = writerDocumentConverter.Import(change.Document, textBox, currentState);
      return ResolvedWriterTextChange.Resolved(change, conversion.DocumentState, conversion.DroppedTokens, textBox, context);
    }

    /// <summary>
    /// Searches the storyline's current slide rather than a slide passed in, matching UniqueKey
    /// regardless of case.
    /// </summary>
    public ITextBoxBase GetTextBox(string shapeId) {
      if (String.IsNullOrEmpty(shapeId)) {
        return null;
      }

      return EnumerateShapesAndStates(storylineContext.CurrentSlideBase)
        .OfType<ITextBoxBase>()
        .FirstOrDefault(shape => String.Equals(shape.UniqueKey, shapeId, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Yields each slide shape followed by the shapes on its states, so a base shape is found
    /// before its state variants. A null slide yields nothing.
    /// </summary>
    private static IEnumerable<IShape> EnumerateShapesAndStates(ISlideBase slideBase) {
      if (slideBase == null) {
        yield break;
      }

      foreach (var shape in slideBase.Shapes) {
        yield return shape;

        foreach (var state in shape.States) {
          if (state.ShapeOnState != null) {
            yield return state.ShapeOnState;
          }
        }
      }
    }

    private ResolvedWriterTextChange ResolveCreation(ISlideBase slideBase, WriterTextChangeModel change, bool validateTargetOnly) {
      if (!String.IsNullOrEmpty(change.ShapeId) || !String.IsNullOrEmpty(change.ContextId)) {
        return ResolvedWriterTextChange.Rejected(change, WriterTextRejectionReason.AmbiguousTarget, "Each text change needs one clearly identified target.");
      }

      // As in ResolveChange, validation returns before any document conversion.
      if (validateTargetOnly) {
        return ResolvedWriterTextChange.Resolved(change, null, Array.Empty<string>(), null, null);
      }

      // New content is converted against a new-text-box source for the slide, since there is no
      // existing text to merge with.
      var conversion = writerDocumentConverter.Import(change.Document, WriterTextSource.ForNewTextBox(slideBase));
      return ResolvedWriterTextChange.Resolved(change, conversion.DocumentState, conversion.DroppedTokens, null, null);
    }

    private ITextBoxBase GetSingleSelectedTextBox(ISlideBase slideBase) {
      // A text box is taken only when exactly one shape is selected and that shape is a text box.
      var selectedTextBoxes = slideBase.SelectedShapes.Count == 1
        ? slideBase.SelectedShapes.OfType<ITextBoxBase>().SingleOrDefault()
        : null;

      // The result is the selected text box when TextEligibility.IsEligible accepts it, otherwise
      // null.
      return TextEligibility.IsEligible(selectedTextBoxes, slideBase) ? selectedTextBoxes : null;
    }

  }
}
