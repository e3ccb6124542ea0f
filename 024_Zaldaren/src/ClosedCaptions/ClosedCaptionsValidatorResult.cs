/*
 * Pairs the accepted cues with the broken cues, grouped by their combined error value. A cue
 * flagged only for unsupported formatting appears in both.
 */
namespace Zaldaren.ClosedCaptions
{
    using System.Collections.Generic;

    public sealed class ClosedCaptionsValidatorResult
    {
        public IList<ValidClosedCaption> ValidCaptions { get; }

        public IDictionary<ClosedCaptionsValidationError, IList<ICaptionCue>> InvalidCaptions { get; }

        public ClosedCaptionsValidatorResult(IList<ValidClosedCaption> validCaptions, IDictionary<ClosedCaptionsValidationError, IList<ICaptionCue>> invalidCaptions)
        {
            this.ValidCaptions = validCaptions;
            this.InvalidCaptions = invalidCaptions;
        }
    }
}
