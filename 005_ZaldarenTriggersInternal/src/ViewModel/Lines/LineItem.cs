/*
 * Immutable line of the trigger view: an indentation depth and the blocks shown on it, both fixed
 * at construction.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel.Lines
{
    internal sealed class LineItem : ILineItem
    {
        public float IndentationLevel { get; }

        public IEnumerable<IBlock> Blocks { get; }

        public LineItem(int indentationLevel, IEnumerable<IBlock> blocks)
        {
            this.IndentationLevel = indentationLevel;
            this.Blocks = blocks;
        }
    }
}
