/*
 * Bit flags describing how a removal affected a span; Trimming combines all three trim flags.
 */
using System;

namespace Zaldaren.Timeline.Model
{
    [Flags]
    public enum TimeRemoveOperation
    {
        None = 0,
        Removed = 1,
        TrimLeft = 2,
        TrimRight = 4,
        TrimMiddle = 8,
        Trimming = TrimLeft | TrimRight | TrimMiddle
    }
}
