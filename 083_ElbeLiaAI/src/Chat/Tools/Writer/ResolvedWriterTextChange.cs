/*
 * Records the outcome of resolving one writer text change. An outcome is either a rejection
 * carrying a mutation result or a resolved target with converted content. Rejection is non-null
 * exactly for the first kind, which is how callers tell the two apart.
 */
using System.Collections.Generic;

using Zaldaren.Design.Shapes;
using ElbeLia.AI.Chat.Tools.Writer.Args;

namespace ElbeLia.AI.Chat.Tools.Writer {
  internal sealed class ResolvedWriterTextChange {
    public WriterTextChangeModel Change { get; }
    public string ContentState { get; }
    public IReadOnlyList<string> DroppedTokens { get; }
    public ITextBoxBase TextBox { get; }
    public Context.TextContext SourceContext { get; }
    public WriterTextMutationResult Rejection { get; }

    private ResolvedWriterTextChange(WriterTextChangeModel change, string contentState, IReadOnlyList<string> droppedTokens, ITextBoxBase textBox, Context.TextContext sourceContext, WriterTextMutationResult rejection) {
      Change = change;
      ContentState = contentState;
      DroppedTokens = droppedTokens;
      TextBox = textBox;
      SourceContext = sourceContext;
      Rejection = rejection;
    }

    /// <summary>
    /// A rejection keeps only the change and its reason. It has no content state, no text box or
    /// context, and an empty dropped-token list.
    /// </summary>
    public static ResolvedWriterTextChange Rejected(WriterTextChangeModel change, WriterTextRejectionReason reason, string message) =>
      new(change, null, [], null, null, WriterTextMutationResult.Rejected(change.Operation, reason, message));

    /// <summary>
    /// Content state may be null when only the target was validated, and the text box and context
    /// are null for a creation.
    /// </summary>
    public static ResolvedWriterTextChange Resolved(WriterTextChangeModel change, string contentState, IReadOnlyList<string> droppedTokens, ITextBoxBase textBox, Context.TextContext sourceContext) =>
      new(change, contentState, droppedTokens, textBox, sourceContext, null);
  }
}
