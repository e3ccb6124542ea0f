/*
 * JSON model of transcription results: language code, language candidates, full transcripts and
 * per-item entries. Each list starts empty, so a missing array reads as no entries rather than
 * null.
 */
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace Zaldaren.Design.Ai.Captions;

internal class TranscriptionResults
{
    [JsonPropertyName("language_code")]
    public string? LanguageCode { get; set; }
    
    [JsonPropertyName("language_identification")]
    public List<TranscriptionResultLanguageIdentifier> LanguageIdentifiers { get; set; } = [];

    [JsonPropertyName("transcripts")]
    public List<TranscriptionTranscript> Transcripts { get; set; } = [];

    [JsonPropertyName("items")]
    public List<TranscriptionItem> Items { get; set; } = [];
}
