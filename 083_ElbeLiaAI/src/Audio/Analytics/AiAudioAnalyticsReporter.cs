using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Analytics;
using Zaldaren.Model;
using Zaldaren.Utility;

namespace ElbeLia.AI.Audio.Analytics;

internal sealed class AiAudioAnalyticsReporter(IStandardAnalytics standardAnalytics) : IAiAudioAnalyticsReporter
{
    private const string AllValue = "all";

    private int promptCount;

    public Guid InteractionSetId { get; private set; } = Guid.NewGuid();

    public void IncrementPromptCount(int count = 1)
    {
        promptCount += count;
    }

    public IDictionary<string, object> GetPromptAnalytics(string promptType, bool promptTriggersContentGeneration = false) =>
        new Dictionary<string, object>()
            .SetItem(StandardAiAnalyticsProperties.PromptType, promptType)
            .SetItem(StandardAiAnalyticsProperties.PromptNumber, promptCount)
            .SetItem(StandardAiAnalyticsProperties.PromptTriggersContentGeneration, promptTriggersContentGeneration);

    public IDictionary<string, object> GetResponseAnalytics(string responseType, int generationResourceCount, string taskType) =>
        new Dictionary<string, object>()
            .SetItem(StandardAiAnalyticsProperties.ResponseType, responseType)
            .SetItem(StandardAiAnalyticsProperties.ResponseNumber, promptCount)
            .SetItem(StandardAiAnalyticsProperties.GenerationResourceCount, generationResourceCount)
            .SetItem(StandardAiAnalyticsProperties.InteractionSetTaskType, taskType);

    /// <summary>
    /// Only filters set to something other than "all" are listed as applied.
    /// </summary>
    public IDictionary<string, object> GetSearchAnalytics(string locationKey, string searchLocation, IEnumerable<FilterAnalyticData>? filters) =>
        new Dictionary<string, object>()
            .SetItem(locationKey, searchLocation)
            .SetItem(StandardAiAnalyticsProperties.FiltersApplied,
                (filters ?? []).Where(f => f.Value != AllValue).Select(f => $"{f.Name}:{f.Value}").ToArray());

    public IDictionary<string, object> GetPromptSummaryAnalytics() =>
        new Dictionary<string, object>()
            .SetItem(StandardAiAnalyticsProperties.PromptCount, promptCount)
            .SetItem(StandardAiAnalyticsProperties.GenerationAttempts, promptCount);

    public IDictionary<string, object> GetInsertionAnalytics() =>
        GetPromptSummaryAnalytics()
            .SetItem(StandardAiAnalyticsProperties.InteractionSetId, InteractionSetId.ToString());

    public void TrackAnalytics(string eventName, IDictionary<string, object> properties)
    {
        standardAnalytics.Track(eventName, properties);
    }

    public void Reset()
    {
        InteractionSetId = Guid.NewGuid();
        promptCount = 0;
    }
}
