/*
 * JSON model of one transcription item: id, type, start and end time strings, and candidate
 * alternatives.
 */
using System.Text.Json.Serialization;
using Zaldaren.Configuration;
using Zaldaren.Localization;
using System.Collections.Generic;

namespace Zaldaren.Design.Ai.Captions;

internal class TranscriptionItem
{
    [JsonPropertyName("id")] public int Id { get; set; }

    [JsonPropertyName("type")] public string? Type { get; set; }

    /// <summary>
    /// Times arrive as strings parsed with US English culture, so "1.25" gives 1.25; null or
    /// unparsable text gives 0.
    /// </summary>
    public double StartTime => double.TryParse(StartTimeString, System.Globalization.NumberStyles.Any, SupportedCultures.EnglishUs, out var result) ? result : 0;

    [JsonPropertyName("start_time")]
    public string? StartTimeString { get; set; }

    public double EndTime => double.TryParse(EndTimeString, System.Globalization.NumberStyles.Any, SupportedCultures.EnglishUs, out var result) ? result : 0;

    [JsonPropertyName("end_time")]
    public string? EndTimeString { get; set; }

    [JsonPropertyName("alternatives")]
    public List<TranscriptionItemAlternative> Alternatives { get; set; } = [];
}
