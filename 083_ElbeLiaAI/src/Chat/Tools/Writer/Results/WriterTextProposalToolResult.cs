/*
 * Turns a Writer text proposal into a chat tool result that holds the proposed text as Markdown
 * and plain text, next to the source text it was drawn from. The constructor splits list items
 * into separate blocks before formatting, so both text forms come from the same split document. It
 * then marks the result successful and returns an object to the model that says the text is a
 * preview and was not applied.
 */
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Writer.Args;
using ElbeLia.AI.Chat.Tools.Writer.Document;

namespace ElbeLia.AI.Chat.Tools.Writer.Results;

sealed class WriterTextProposalToolResult : ToolResult
{
    /// <summary>
    /// A blank line between parts, so each source reads as its own paragraph in the joined
    /// Markdown.
    /// </summary>
    const string SourceSeparator = "\n\n";
    const string PreviewInstruction =
        "The text is shown to the author next to your reply, with Insert and Replace buttons, and was NOT " +
        "applied to the slide. Do not repeat the text. Reply with one or two short sentences that say it " +
        "is ready to review and insert, and may offer a tweak such as shorter, longer, or a different tone. " +
        "Do not call it a card or say where it is. Never say the text was inserted, replaced, or applied.";

    public WriterTextProposal Proposal { get; }
    public string ResultMarkdown { get; }
    public string ResultPlainText { get; }
    public string SourceMarkdown { get; }
    public string? AnalyticsTaskType { get; }
    public string? AnalyticsTaskResourceType { get; }
    public bool IsEdit => Proposal.IsEdit;

    public WriterTextProposalToolResult(
        WriterTextProposal proposal,
        string? modelSourceText,
        IEnumerable<TextContext> turnContexts,
        Func<TextContext, string?>? getContextMarkdown,
        string? analyticsTaskType = null,
        string? analyticsTaskResourceType = null)
    {
        // Split list items so the preview shows each item as its own row.
        var resultDocument = ToPreviewDocument(proposal.Change.Document);
        Proposal = proposal;
        ResultMarkdown = WriterMarkdownFormatter.ToMarkdown(resultDocument);
        ResultPlainText = WriterMarkdownFormatter.ToPlainText(resultDocument);
        // An edit is compared against the target's Markdown from when it was proposed. A create
        // has no target, so its source is built from the turn's contexts and the model's text.
        SourceMarkdown = proposal.IsEdit
            ? proposal.OriginalMarkdown
            : CombineSourceMarkdown(turnContexts, modelSourceText, getContextMarkdown);
        AnalyticsTaskType = analyticsTaskType;
        AnalyticsTaskResourceType = analyticsTaskResourceType;
        IsSuccessful = true;
        SendReturnValue = true;
        // IsApplied is false and the instruction is included so the model's reply does not claim
        // the text is already on the slide.
        ToolResponse = new
        {
            IsPreview = true,
            IsApplied = false,
            Operation = proposal.Change.Operation.ToString(),
            DroppedTokens = proposal.DroppedTokens,
            Instruction = PreviewInstruction
        };
    }

    // A document without blocks has nothing to split.
    static WriterDocument ToPreviewDocument(WriterDocument? document)
    {
        if (document?.Blocks is null)
        {
            // A null document or a null block list is passed through unchanged. Null blocks inside
            // a list are filtered out below.
            return document!;
        }

        // Builds a new document with the split blocks and the original layout, without assigning
        // to the proposal's own document.
        return new WriterDocument
        {
            Blocks = document.Blocks
                .Where(block => block is not null)
                .SelectMany(block => WriterBlockNormalizer.SplitListItems(block!))
                .ToArray(),
            Layout = document.Layout
        };
    }

    /// <summary>
    /// Each context uses getContextMarkdown when that function is set and returns non-null;
    /// otherwise it uses its escaped plain text. The model's text is appended last. Each part is
    /// trimmed, blank parts are dropped and exact repeats are removed. For example, context
    /// Markdown "Intro" and " Intro\n" become the single part "Intro".
    /// </summary>
    static string CombineSourceMarkdown(
        IEnumerable<TextContext> turnContexts,
        string? modelSourceText,
        Func<TextContext, string?>? getContextMarkdown)
    {
        // Text that an earlier write targeted is being rewritten, so it is not quoted as source.
        var parts = (turnContexts ?? Array.Empty<TextContext>())
            .Where(context => context is not null && !context.IsPriorWriterTarget)
            .Select(context => getContextMarkdown?.Invoke(context) ?? WriterMarkdownFormatter.EscapePlainText(context.PlainText))
            .Append(WriterMarkdownFormatter.EscapePlainText(modelSourceText))
            .Where(text => !string.IsNullOrWhiteSpace(text))
            .Select(text => text!.Trim())
            .Distinct();

        // If no parts remain, string.Join returns an empty string.
        return string.Join(SourceSeparator, parts);
    }
}
