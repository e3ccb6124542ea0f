/*
 * Defines the view-facing line, with block view models and line actions, and an enum that tells
 * Action lines from Event lines.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ILineItemViewModel
    {
        float IndentationLevel { get; }

        IEnumerable<BlockViewModel> Blocks { get; }

        IEnumerable<ILineAction> Actions { get; }
    }

    internal enum LineItemType
    {
        Action,
        Event
    }
}
