/*
 * JSON model of one candidate reading for a transcription item: its text and confidence.
 */
using System.Text.Json.Serialization;
using Zaldaren.Configuration;
using Zaldaren.Localization;

namespace Zaldaren.Design.Ai.Captions;

internal class TranscriptionItemAlternative
{
    [JsonPropertyName("confidence")]
    public string? ConfidenceString { get; set; }

    /// <summary>
    /// Parsed with US English culture; null or unparsable text yields 0.
    /// </summary>
    public double Confidence => double.TryParse(ConfidenceString, System.Globalization.NumberStyles.Any, SupportedCultures.EnglishUs, out var result) ? result : 0;

    [JsonPropertyName("content")]
    public string? Content { get; set; }
}
