/*
 * Splits text into a sequence of pairs, each holding a block type and its text.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerParser
    {
        IEnumerable<Tuple<BlockType, string>> Parse(string text);
    }
}
