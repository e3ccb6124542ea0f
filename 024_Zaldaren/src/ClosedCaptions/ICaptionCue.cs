/*
 * One caption cue with start and end times and default text. Per-language text is held in a
 * string-keyed dictionary and read or written by language, and a single call moves both timestamps
 * together.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.ClosedCaptions
{
    public interface ICaptionCue
    {
        TimeSpan StartTime { get; set; }
        TimeSpan EndTime { get; set; }
        string Text { get; }
        IDictionary<string, string> LocalizedText { get; }

        string GetTextForLanguage(ILanguage language, string defaultText = null);

        void SetTextForLanguage(ILanguage language, string text);

        void UpdateTimestamps(TimeSpan newStartTime, TimeSpan newEndTime);
    }
}
