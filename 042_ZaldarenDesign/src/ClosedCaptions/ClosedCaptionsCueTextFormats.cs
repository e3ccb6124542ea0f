/*
 * Wraps one cue's text per format, built from the parser's result and exposed read-only.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.ClosedCaptions
{
    public sealed class ClosedCaptionsCueTextFormats
    {
        public IDictionary<ClosedCaptionsTextFormat, string> TextFormats { get; }

        internal ClosedCaptionsCueTextFormats(IDictionary<ClosedCaptionsTextFormat, string> textFormats)
        {
            TextFormats = textFormats;
        }
    }
}
