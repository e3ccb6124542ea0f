/*
 * Property bag for SSML analytics about one speech request: voice, engine, text lengths, tag
 * usages and whether to track it.
 */
namespace Zaldaren.Design.TextToSpeech;

public class SsmlAnalyticsData
{
    public bool ShouldTrack { get; set; }

    public string LanguageCode { get; set; }

    public string VoiceName { get; set; }

    public string Engine { get; set; }

    public int TotalTextLength { get; set; }

    public int BilledTextLength { get; set; }

    public string SerializedTagUsages { get; set; }
}
