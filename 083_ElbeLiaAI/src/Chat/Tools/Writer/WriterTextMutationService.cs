using System;
using System.Linq;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.Writer.Args;
using ElbeLia.AI.Chat.Tools.Writer.Document;
using Zaldaren.Text;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Writer;

/// <summary>
/// Turns an assistant's proposed slide text into a stored proposal and later applies it,
/// re-checking view, slide and target each time. The two dictionaries live until ClearReplacements
/// and are keyed by proposal instance and shape id.
/// </summary>
sealed class WriterTextMutationService
{
    readonly global::Zaldaren.Design.UI.IStorylineContext storylineContext;
    readonly WriterTargetResolver targetResolver;
    readonly WriterTextApplier textApplier;
    readonly WriterDocumentConverter writerDocumentConverter;

    /// <summary>
    /// What each proposal's Replace wrote, and where. Keeps the proposal's Replace marked as done while
    /// that text stands.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<WriterTextProposal, WriterReplacement> replacements = new();

    /// <summary>Placeholders that were filled: "old shape id → new shape id".</summary>
    readonly System.Collections.Generic.Dictionary<string, string> filledPlaceholders = new(System.StringComparer.OrdinalIgnoreCase);

    public WriterTextMutationService(
        global::Zaldaren.Design.UI.IStorylineContext storylineContext,
        WriterTargetResolver targetResolver,
        WriterTextApplier textApplier,
        WriterDocumentConverter writerDocumentConverter)
    {
        this.storylineContext = storylineContext;
        this.targetResolver = targetResolver;
        this.textApplier = textApplier;
        this.writerDocumentConverter = writerDocumentConverter;
    }

    /// <summary>
    /// Resolves the target of a proposed write and validates it without modifying the slide. Returns the
    /// proposal to store, or the rejection the tool should relay.
    /// </summary>
    public bool TryPropose(
        ProposeWriterTextToolArgs args,
        TextTurnContext? writerTurnContext,
        out WriterTextProposal? proposal,
        out WriterTextMutationResult? rejection)
    {
        proposal = null;
        var change = args?.Change;
        // An undefined operation value is treated like a missing change; the rejection then
        // reports the raw operation, or Create when there is no change at all.
        if (change is null || !Enum.IsDefined(change.Operation))
        {
            rejection = WriterTextMutationResult.Rejected(
                change?.Operation ?? WriterTextOperation.Create,
                WriterTextRejectionReason.MissingContent,
                "A complete rich-text document is required to apply this change.");
            return false;
        }

        rejection = ValidateCurrentSlide(args!.SlideId, change.Operation, out var slideBase);
        if (rejection is not null)
        {
            return false;
        }

        var contexts = writerTurnContext?.Contexts ?? Array.Empty<TextContext>();
        // Proposing treats an empty first target as a create and refuses text outside the
        // selection; applying later passes emptyFirstIsCreate: false, so the same args can resolve
        // differently at apply time.
        var resolved = targetResolver.ResolveChange(slideBase!, change, contexts, emptyFirstIsCreate: true, allowTextOutsideSelection: false);
        if (resolved.Rejection is not null)
        {
            rejection = resolved.Rejection;
            return false;
        }

        var textBox = resolved.TextBox;
        var sourceContext = resolved.SourceContext;
        // With no target text box the original markdown is the empty string, which the tool result
        // shows as the source of an edit.
        var originalMarkdown = textBox is null
            ? string.Empty
            : WriterMarkdownFormatter.ToMarkdown(ExportTarget(sourceContext, WriterTextSource.ForTextBox(textBox, sourceContext?.GetDocumentState()), selectedOnly: false));

        // The layout snapshot is taken only for a bare text box with no source context, so the
        // later staleness check compares layout only in that case.
        proposal = new WriterTextProposal(
            slideBase!.UniqueKey,
            PinTarget(change, resolved),
            contexts,
            sourceContext,
            originalMarkdown,
            textBox?.DisplayText,
            textBox is { } && sourceContext is null ? WriterDocumentConverter.ExportLayout(textBox) : null,
            resolved.DroppedTokens,
            textBox?.DisplayName);
        return true;
    }

    /// <summary>
    /// Commits pending edits on the slide view, so text still being edited lands on the slide before a
    /// write is previewed or applied.
    /// </summary>
    public void CommitPendingEdits()
    {
        storylineContext.SlideView?.Commit();
    }

    public WriterTextMutationResult ApplyProposal(
        WriterTextProposal proposal,
        WriterTextProposalAction action,
        IUndoGroup? undoGroup)
    {
        var resolved = ResolveProposal(proposal, action);
        if (resolved.Rejection is not null)
        {
            return resolved.Rejection;
        }

        // Applies to whichever slide is current now; ResolveProposal has already confirmed that
        // this matches the slide the action requires.
        var result = textApplier.Apply(storylineContext.CurrentSlideBase, resolved, undoGroup);
        if (!result.IsSuccess)
        {
            return result;
        }

        if (action == WriterTextProposalAction.Replace)
        {
            // A failed apply returns before this point, so a rejected Replace never records a
            // replacement or redirects a placeholder.
            var replaced = GetReplacedTarget(result, resolved);
            if (replaced is not null)
            {
                // Record where the text went, so a later write from this proposal can follow it.
                if (!string.Equals(replaced.UniqueKey, resolved.TextBox!.UniqueKey, System.StringComparison.OrdinalIgnoreCase))
                {
                    // A different shape key means the write filled a placeholder and produced a
                    // new shape; later writes aimed at the old key follow this mapping.
                    filledPlaceholders[resolved.TextBox.UniqueKey] = replaced.UniqueKey;
                }

                RecordReplacement(proposal, replaced);
            }
        }

        // Surface the applied content as context so it persists across turns.
        var contexts = SelectUpdatedContexts(resolved.SourceContext, result.UpdatedContext, proposal.Contexts);
        return result.WithUpdatedContexts(contexts);
    }

    public string? GetContextMarkdown(TextContext? context)
    {
        if (context is null)
        {
            return null;
        }

        var source = GetContextSource(context);
        return source is null
            ? null
            : WriterMarkdownFormatter.ToMarkdown(ExportTarget(context, source, context.HasTextSelection));
    }

    public void ClearReplacements()
    {
        replacements.Clear();
        filledPlaceholders.Clear();
    }

    /// <summary>
    /// Only checks the target, so this can be polled for button state without changing the slide.
    /// </summary>
    public bool CanApplyProposal(WriterTextProposal proposal, WriterTextProposalAction action)
    {
        return ResolveProposal(proposal, action, validateTargetOnly: true).Rejection is null;
    }

    public WriterReplaceState GetReplaceState(WriterTextProposal proposal)
    {
        var resolved = ResolveProposal(proposal, WriterTextProposalAction.Replace, validateTargetOnly: true);
        // Being away from the slide takes priority, so a proposal that was replaced still reads as
        // AwayFromTarget on another slide.
        if (resolved.Rejection?.RejectionReason is WriterTextRejectionReason.UnsupportedView or WriterTextRejectionReason.WrongSlide)
        {
            return WriterReplaceState.AwayFromTarget;
        }

        // Replaced holds only while the recorded box still shows exactly what this proposal wrote;
        // any later edit to that box drops back to Available or Unavailable.
        if (HoldsOwnReplacement(proposal))
        {
            return WriterReplaceState.Replaced;
        }

        return resolved.Rejection is not null
            ? WriterReplaceState.Unavailable
            : WriterReplaceState.Available;
    }

    /// <summary>
    /// Picks the context list to attach once a proposal has been applied. When the proposal targeted an
    /// existing context, the turn's list is rebuilt around the context the write produced; otherwise that
    /// context is simply added.
    /// </summary>
    internal static System.Collections.Generic.IReadOnlyList<TextContext> SelectUpdatedContexts(
        TextContext? sourceContext,
        TextContext? updatedContext,
        System.Collections.Generic.IReadOnlyList<TextContext> originalTurnContexts)
    {
        // Swaps in the updated context by reference, not by shape id, so an equal-looking context
        // from another turn is left as it was.
        var contexts = originalTurnContexts
            .Select(context => ReferenceEquals(context, sourceContext) && updatedContext is not null ? updatedContext : context)
            .ToList();

        // Shape ids compare case-insensitively; an updated context whose shape is already listed
        // is not added twice.
        if (updatedContext is not null &&
            contexts.All(context => !string.Equals(context.ShapeId, updatedContext.ShapeId, System.StringComparison.OrdinalIgnoreCase)))
        {
            contexts.Add(updatedContext);
        }

        return contexts;
    }

    /// <summary>
    /// Resolves a proposal for application. The target is resolved again rather than trusted from the
    /// proposal, so a write never lands on text that has changed since the proposal was made.
    /// </summary>
    ResolvedWriterTextChange ResolveProposal(WriterTextProposal proposal, WriterTextProposalAction action, bool validateTargetOnly = false)
    {
        // Insert always becomes a fresh Create with no shape or context id, so it never overwrites
        // the original target.
        var change = action == WriterTextProposalAction.Insert
            ? new WriterTextChangeModel
            {
                Operation = WriterTextOperation.Create,
                Document = proposal.Change.Document
            }
            : FollowFilledPlaceholder(proposal.Change);

        // Insert writes on the current slide; the other actions stay on the slide the proposal was made for.
        var slideId = action == WriterTextProposalAction.Insert
            ? storylineContext.CurrentSlideBase?.UniqueKey
            : proposal.SlideId;
        var slideRejection = ValidateCurrentSlide(slideId, change.Operation, out var slideBase);
        if (slideRejection is not null)
        {
            return ResolvedWriterTextChange.Rejected(change, slideRejection.RejectionReason, slideRejection.FailureMessage);
        }

        var resolved = targetResolver.ResolveChange(slideBase!, change, proposal.Contexts, emptyFirstIsCreate: false, validateTargetOnly);
        // A Create has no prior text to compare, so it skips the staleness check below.
        if (resolved.Rejection is not null || change.Operation == WriterTextOperation.Create)
        {
            return resolved;
        }

        // An edit must land on the tracked text or on text a Replace wrote. A selection context never
        // needs the slide-level text to match.
        if (proposal.SourceContext is not null ||
            IsOriginalOrReplacement(proposal, resolved.TextBox!))
        {
            return resolved;
        }

        return ResolvedWriterTextChange.Rejected(
            change,
            WriterTextRejectionReason.StaleContext,
            "The selected text changed before it could be updated. Select the text again and retry.");
    }

    /// <summary>
    /// Redirects a write aimed at a filled placeholder that no longer exists onto the text box that
    /// replaced it. A write with an explicit context id is left alone.
    /// </summary>
    WriterTextChangeModel FollowFilledPlaceholder(WriterTextChangeModel change)
    {
        // The redirect applies only while the old shape is gone. If a shape with that id still
        // resolves, the write goes to it.
        if (string.IsNullOrEmpty(change.ContextId) &&
            change.ShapeId is { } shapeId &&
            filledPlaceholders.TryGetValue(shapeId, out var replacement) &&
            targetResolver.GetTextBox(shapeId) is null)
        {
            return new WriterTextChangeModel
            {
                Operation = change.Operation,
                ShapeId = replacement,
                Document = change.Document
            };
        }

        return change;
    }

    /// <summary>
    /// True when the target still holds either the text the proposal left behind or the text its own
    /// Replace wrote — both are anchors a later write is allowed to build on.
    /// </summary>
    bool IsOriginalOrReplacement(WriterTextProposal proposal, ITextBoxBase textBox)
    {
        var state = WriterTargetState.Create(textBox);
        return (string.Equals(proposal.OriginalDocumentState, state.DisplayText, System.StringComparison.Ordinal)
                && (proposal.OriginalLayout == null || Equals(proposal.OriginalLayout, state.Layout)))
            || HoldsAnyReplacement(textBox.UniqueKey, state);
    }

    bool HoldsAnyReplacement(string shapeId, WriterTargetState state)
    {
        // Matches a replacement written by any proposal, so one proposal may edit text that
        // another proposal's Replace wrote.
        return replacements.Values.Any(replacement => replacement.IsHeldBy(shapeId, state));
    }

    bool HoldsOwnReplacement(WriterTextProposal proposal)
    {
        if (replacements.TryGetValue(proposal, out var replacement)
            && targetResolver.GetTextBox(replacement.ShapeId) is { } textBox)
        {
            return replacement.IsHeldBy(textBox.UniqueKey, WriterTargetState.Create(textBox));
        }

        return false;
    }

    ITextBoxBase? GetReplacedTarget(WriterTextMutationResult result, ResolvedWriterTextChange resolvedChange)
    {
        if (result.IsApplied)
        {
            // Prefers the shape the applier reports, because filling a placeholder can produce a
            // box with a new key.
            var shapeId = result.UpdatedContext?.ShapeId;
            return shapeId is null
                ? resolvedChange.TextBox
                : targetResolver.GetTextBox(shapeId);
        }

        // An unchanged write onto text that a Replace already wrote still counts as replaced.
        var textBox = resolvedChange.TextBox;
        // Writing identical text onto a held replacement reports Unchanged; it is still recorded
        // so the Replace state stays Replaced.
        return result.Outcome == WriterTextMutationOutcome.Unchanged
            && HoldsAnyReplacement(textBox!.UniqueKey, WriterTargetState.Create(textBox))
            ? textBox
            : null;
    }

    void RecordReplacement(WriterTextProposal proposal, ITextBoxBase textBox)
    {
        // Recording again for the same proposal overwrites the earlier entry, so only its latest
        // replacement is tracked.
        replacements[proposal] = new WriterReplacement(textBox.UniqueKey, WriterTargetState.Create(textBox));
    }


    WriterTextMutationResult? ValidateCurrentSlide(
        string? slideId,
        WriterTextOperation operation,
        out ISlideBase? slideBase)
    {
        slideBase = null;

        // Re-check the view here so a write that started before the view changed cannot land anyway.
        if (storylineContext.View != global::Zaldaren.Design.UI.ViewType.Slide)
        {
            return WriterTextMutationResult.Rejected(
                operation,
                WriterTextRejectionReason.UnsupportedView,
                "Text can only be changed while a slide is open for editing.");
        }

        var currentSlide = storylineContext.CurrentSlideBase;
        // Proposals preview against the current layer, so pin the layer they were generated for.
        if (currentSlide is null
            || !string.Equals(currentSlide.UniqueKey, slideId, System.StringComparison.OrdinalIgnoreCase))
        {
            return WriterTextMutationResult.Rejected(
                operation,
                WriterTextRejectionReason.WrongSlide,
                "Text can only be changed on the current slide or active layer.");
        }

        slideBase = currentSlide;
        return null;
    }

    WriterTextSource? GetContextSource(TextContext context)
    {
        var documentState = context.GetDocumentState(context.HasTextSelection);
        var textBox = targetResolver.GetTextBox(context.ShapeId);
        return textBox is null ? null : WriterTextSource.ForTextBox(textBox, documentState);
    }

    WriterDocument ExportTarget(TextContext? context, WriterTextSource source, bool selectedOnly)
    {
        // When only the selection is wanted, the stored context document is skipped and the text
        // is exported from the current source instead.
        return (selectedOnly ? null : context?.Document) ?? writerDocumentConverter.Export(source);
    }

    static WriterTextChangeModel PinTarget(WriterTextChangeModel change, ResolvedWriterTextChange resolvedChange)
    {
        // A write that names neither a context nor a shape is pinned to the resolved box's key, so
        // a later apply cannot pick a different default target.
        if (string.IsNullOrEmpty(change.ContextId) && string.IsNullOrEmpty(change.ShapeId) && resolvedChange.TextBox is { } textBox)
        {
            return new WriterTextChangeModel
            {
                Operation = change.Operation,
                ShapeId = textBox.UniqueKey,
                Document = change.Document
            };
        }

        return change;
    }

}
