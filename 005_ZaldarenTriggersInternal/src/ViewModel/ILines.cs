/*
 * Exposes a read-only, indexed list of line items; both trigger items and wizard trigger items
 * build on it.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ILines
    {
        IReadOnlyList<ILineItem> Lines { get; }
    }
}
