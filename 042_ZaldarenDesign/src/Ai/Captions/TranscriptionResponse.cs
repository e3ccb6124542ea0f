/*
 * JSON model of a transcription job response; Results defaults to an empty object when the field
 * is absent.
 */
using System.Text.Json.Serialization;

namespace Zaldaren.Design.Ai.Captions;

internal class TranscriptionResponse
{
    [JsonPropertyName("jobName")]
    public string? JobName { get; set; }

    [JsonPropertyName("accountId")]
    public string? AccountId { get; set; }

    [JsonPropertyName("status")]
    public string? Status { get; set; }

    [JsonPropertyName("results")]
    public TranscriptionResults Results { get; set; } = new();
}
