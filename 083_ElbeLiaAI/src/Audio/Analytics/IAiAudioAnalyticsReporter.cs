using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Audio.Analytics;

/// <summary>
/// Keeps the interaction set and prompt count of one AI audio dialog session and builds the
/// property sets of its analytics events.
/// </summary>
internal interface IAiAudioAnalyticsReporter
{
    Guid InteractionSetId { get; }

    void IncrementPromptCount(int count = 1);

    IDictionary<string, object> GetPromptAnalytics(string promptType, bool promptTriggersContentGeneration = false);

    IDictionary<string, object> GetResponseAnalytics(string responseType, int generationResourceCount, string taskType);

    IDictionary<string, object> GetSearchAnalytics(string locationKey, string searchLocation, IEnumerable<FilterAnalyticData>? filters);

    IDictionary<string, object> GetPromptSummaryAnalytics();

    IDictionary<string, object> GetInsertionAnalytics();

    void TrackAnalytics(string eventName, IDictionary<string, object> properties);

    /// <summary>
    /// Starts a new interaction set with no prompts.
    /// </summary>
    void Reset();
}

/// <summary>
/// One filter of a voice search and the value selected in it.
/// </summary>
internal sealed record FilterAnalyticData(string Name, string Value);
