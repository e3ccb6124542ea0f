using System.Collections.Generic;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.Writer.Args;
using ElbeLia.AI.Chat.Tools.Writer.Document;

namespace ElbeLia.AI.Chat.Tools.Writer;

/// <summary>
/// A deferred text write: the resolved target and content of a proposed change, held until the author
/// inserts or replaces it. Create and Edit stay one proposal type.
/// </summary>
sealed class WriterTextProposal
{
    /// <summary>
    /// Unique key of the slide base the write was resolved against. The proposal is previewed on the current layer,
    /// and this key is what pins the layer.
    /// </summary>
    public string SlideId { get; }

    /// <summary>
    /// Target ids may be pinned or redirected here, so they can differ from the tool arguments.
    /// </summary>
    public WriterTextChangeModel Change { get; }

    /// <summary>Contexts attached to the write — the existing targets, persisted when the proposal is applied.</summary>
    public IReadOnlyList<TextContext> Contexts { get; }

    /// <summary>The context the write edits, resolved once so the preview and the insert agree on it.</summary>
    public TextContext? SourceContext { get; }

    /// <summary>
    /// Markdown of the existing target text, empty when there is no target.
    /// </summary>
    public string? OriginalMarkdown { get; }

    /// <summary>
    /// Display text of the target when the proposal was made, compared before an edit is applied.
    /// </summary>
    public string? OriginalDocumentState { get; }

    /// <summary>
    /// Layout of the text box the write targets, exactly as the slide stored it — null when the
    /// write edits a context or has no target.
    /// </summary>
    public WriterTextBoxLayout? OriginalLayout { get; }

    /// <summary>Content kinds from the payload that could not be represented; surfaced to the model so it can adapt.</summary>
    public IReadOnlyList<string> DroppedTokens { get; }

    /// <summary>
    /// Display name of the target the write was resolved against. Null when there is no target.
    /// </summary>
    public string? TargetName { get; }

    /// <summary>
    /// Any operation other than Create counts as an edit, including values added to the enum later.
    /// </summary>
    public bool IsEdit => Change.Operation != WriterTextOperation.Create;

    public WriterTextProposal(
        string slideId,
        WriterTextChangeModel change,
        IReadOnlyList<TextContext> contexts,
        TextContext? sourceContext,
        string? originalMarkdown,
        string? originalDocumentState,
        WriterTextBoxLayout? originalLayout,
        IReadOnlyList<string>? droppedTokens,
        string? targetName = null)
    {
        SlideId = slideId;
        Change = change;
        // A null context or dropped-token list becomes empty, so callers can enumerate both
        // without null checks.
        Contexts = contexts ?? System.Array.Empty<TextContext>();
        SourceContext = sourceContext;
        OriginalMarkdown = originalMarkdown;
        // Compared ordinally against the box's display text before an edit; null matches only a
        // box whose display text is also null.
        OriginalDocumentState = originalDocumentState;
        OriginalLayout = originalLayout;
        DroppedTokens = droppedTokens ?? System.Array.Empty<string>();
        TargetName = targetName;
    }
}
