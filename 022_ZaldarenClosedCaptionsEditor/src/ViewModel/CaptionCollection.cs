/*
 * Pairs a captions file source with its cues and exposes both unchanged.
 */
using Zaldaren.ClosedCaptions;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel
{
    /// <summary>
    /// Represents a collection of instances of <see cref="ICaptionCue"/>
    /// </summary>
    public sealed class CaptionCollection
    {
        public CaptionCollection(
            ClosedCaptionsFileSource fileSource,
            IEnumerable<ICaptionCue> orderedCaptions)
        {
            this.FileSource = fileSource;
            // The sequence is kept exactly as passed, so its order is whatever the caller
            // supplied.
            this.OrderedCaptions = orderedCaptions;
        }

        public ClosedCaptionsFileSource FileSource { get; }
        public IEnumerable<ICaptionCue> OrderedCaptions { get; }
    }
}
