/*
 * Shapes the JSON sent to publish a billing decision for a user's course and language pairs, and
 * the reply, which gives one billing result per source and target language pair.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal record PublishBillingDecisionRequestBody
{
    /// <summary>
    /// Get-only with an initializer, so every request carries "publish" and callers cannot change
    /// it.
    /// </summary>
    public string Operation { get; } = "publish";

    public string? UserId { get; init; }

    public string? CourseId { get; init; }

    public IReadOnlyList<BillingDecisionLanguagePairBody>? Languages { get; init; }
}

internal record PublishBillingDecisionResponseBody
{
    public List<PublishBillingDecisionResponseEntry>? Results { get; init; }
}

internal record PublishBillingDecisionResponseEntry
{
    public string? SourceLanguageTag { get; init; }

    public string? TargetLanguageTag { get; init; }

    public string? BillingResult { get; init; }
}
