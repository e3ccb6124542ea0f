/*
 * Immutable holder for a conversion result: document state, plain text and dropped tokens, each
 * set once by the primary constructor.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Writer.Document;

internal sealed class WriterConversionResult(
    string documentState,
    string plainText,
    IReadOnlyList<string> droppedTokens)
{
    public string DocumentState { get; } = documentState;
    public string PlainText { get; } = plainText;
    public IReadOnlyList<string> DroppedTokens { get; } = droppedTokens;
}
