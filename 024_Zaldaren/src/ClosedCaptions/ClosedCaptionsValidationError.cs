/*
 * Bit flags for caption validation errors, so several combine: InvalidTimeCodes 2 plus
 * OverlappingTimeCodes 4 gives 6, and 0 means no errors.
 */
using System;

namespace Zaldaren.ClosedCaptions
{
    [Flags]
    public enum ClosedCaptionsValidationError
    {
        NoErrors = 0,
        ExceededDuration = 1,
        InvalidTimeCodes = 2,
        OverlappingTimeCodes = 4,
        CaptionsOutOfOrder = 8,
        BelowMinimumDuration = 16,
        UnsupportedFormatting = 32
    }
}
