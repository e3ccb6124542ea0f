/*
 * JSON model holding one full transcript text from the results.
 */
using System.Text.Json.Serialization;

namespace Zaldaren.Design.Ai.Captions;

internal class TranscriptionTranscript
{
    [JsonPropertyName("transcript")]
    public string? Transcript { get; set; }
}
