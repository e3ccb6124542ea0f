/*
 * Top-level Writer payload: an ordered array of paragraph or list-item blocks plus optional
 * text-box layout. Blocks starts uninitialized and may be null.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Writer.Document;

internal sealed class WriterDocument
{
    [Description("The complete Writer structure. Each block is one paragraph or list item.")]
    public WriterBlock[] Blocks { get; init; } = default!;

    [Description("Optional text-box-level formatting from Format Shape > Text Box.")]
    public WriterTextBoxLayout? Layout { get; init; }
}
