using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.BillingDecision;

/// <summary>
/// Input shape for fetching publish billing decisions: the source-language
/// tag, the target-language tag and the transcript IDs.
/// </summary>
[MessagePackObject(true)]
public record BillingDecisionLanguagePair(
    string SourceLanguageTag,
    string TargetLanguageTag,
    IReadOnlyList<string> TranscriptIds)
{
    /// <summary>
    /// Largest number of pairs per request.
    /// </summary>
    public const int MaxPerRequest = 50;
}
