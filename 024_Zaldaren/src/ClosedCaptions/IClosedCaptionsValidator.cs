using System;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptions
{
    /// <summary>
    /// Validates that a set closed captions are correctly formatted.
    /// </summary>
    public interface IClosedCaptionsValidator
    {
        /// <summary>
        /// Captions must already be ordered; cues are checked against the duration of the captioned
        /// media.
        /// </summary>
        ClosedCaptionsValidatorResult ValidateClosedCaptions(
            IEnumerable<ICaptionCue> orderedCaptions,
            ClosedCaptionsFileSource fileSource,
            TimeSpan captionedMediaDuration);
    }
}
