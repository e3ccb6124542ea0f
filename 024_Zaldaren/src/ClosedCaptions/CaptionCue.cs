/*
 * Holds one caption's time span, its default text and a map of text per language name. Callers can
 * read a language's text with a fallback, set it, retime the cue, or copy it. The concurrent map
 * is exposed directly and also, through the interface, as an IDictionary.
 */
namespace Zaldaren.ClosedCaptions
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using Zaldaren.Translation;

    public sealed class CaptionCue : ICaptionCue
    {
        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }

        public string Text { get; set; }

        public ConcurrentDictionary<string, string> LocalizedText { get; } = new ConcurrentDictionary<string, string>();

        IDictionary<string, string> ICaptionCue.LocalizedText => this.LocalizedText;

        public CaptionCue(TimeSpan startTime, TimeSpan endTime, string text)
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.Text = text;
        }

        public CaptionCue(TimeSpan startTime, TimeSpan endTime, string text, IDictionary<string, string> localizedText)
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.Text = text;

            foreach (var localizedTextEntry in localizedText)
            {
                // Each entry is copied into this cue's own map, so later changes to the passed
                // dictionary do not reach the cue.
                this.LocalizedText.AddOrUpdate(localizedTextEntry.Key, localizedTextEntry.Value, (_, _) => localizedTextEntry.Value);
            }
        }

        public string GetTextForLanguage(ILanguage language, string? defaultText = null)
        {
            // Lookup uses language.Name. When there is no entry, defaultText is returned if one is
            // given, and otherwise the cue's own Text.
            return this.LocalizedText.TryGetValue(language.Name, out var text) ? text : defaultText ?? this.Text;
        }

        public void SetTextForLanguage(ILanguage language, string text)
        {
            this.LocalizedText.AddOrUpdate(language.Name, text, (_, _) => text);
        }

        public void UpdateTimestamps(TimeSpan newStartTime, TimeSpan newEndTime)
        {
            this.StartTime = newStartTime;
            this.EndTime = newEndTime;
        }

        public static CaptionCue Clone(ICaptionCue source)
        {
            // The copying constructor gives the clone a new map filled with the source's entries.
            return new CaptionCue(source.StartTime, source.EndTime, source.Text, source.LocalizedText);
        }
    }
}
