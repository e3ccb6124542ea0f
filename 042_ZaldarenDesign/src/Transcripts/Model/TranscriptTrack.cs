/*
 * Defines a named track of cues and a language-tagged variant used for multi-language transcripts.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaldaren.Design.Transcripts.Model
{
    public record TranscriptTrack(string Name, IEnumerable<TranscriptCue> Cues);

    public sealed record MultipleTranscriptTrack(string languageCode, string Name, IEnumerable<TranscriptCue> Cues) 
        : TranscriptTrack(Name, Cues)
    {
        /// <summary>
        /// Takes its value from the languageCode constructor parameter and is serialized by
        /// Newtonsoft.Json under the name "langCode".
        /// </summary>
        [JsonProperty("langCode")]
        public string LangCode { get; } = languageCode;
    }
}
