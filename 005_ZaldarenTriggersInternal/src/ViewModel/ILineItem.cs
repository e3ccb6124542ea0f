/*
 * Describes one displayed line as an indentation level and the blocks it holds.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ILineItem
    {
        float IndentationLevel { get; }

        IEnumerable<IBlock> Blocks { get; }
    }
}
