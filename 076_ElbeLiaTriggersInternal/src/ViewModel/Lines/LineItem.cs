/*
 * Holds one line: its indentation level and its blocks, both set once at construction.
 */
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.Lines;

internal sealed class LineItem(int indentationLevel, IEnumerable<IBlock> blocks) : ILineItem
{
    public int IndentationLevel { get; } = indentationLevel;
    public IEnumerable<IBlock> Blocks { get; } = blocks;
}
