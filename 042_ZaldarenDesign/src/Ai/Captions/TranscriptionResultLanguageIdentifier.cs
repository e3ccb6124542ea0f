/*
 * JSON model of one detected-language candidate: its code and score.
 */
using System.Text.Json.Serialization;
using Zaldaren.Configuration;
using Zaldaren.Localization;

namespace Zaldaren.Design.Ai.Captions;

internal class TranscriptionResultLanguageIdentifier
{
    [JsonPropertyName("code")]
    public string? Code { get; set; }

    [JsonPropertyName("score")]
    public string? ScoreString { get; set; }
    
    /// <summary>
    /// Excluded from JSON; parses ScoreString with US English culture, giving 0 for null or bad
    /// text.
    /// </summary>
    [JsonIgnore]
    public double Score => double.TryParse(ScoreString, System.Globalization.NumberStyles.Any, SupportedCultures.EnglishUs, out var result) ? result : 0;
}
