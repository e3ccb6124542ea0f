using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Utility;
using ElbeLia.Ai.AiAnalytics;
using AnalyticsHelper = ElbeLia.AI.Analytics.AnalyticsHelper;

namespace ElbeLia.Ai;

/// <summary>
/// Sends the AI assistant's generation events (images, avatars) through the standard analytics,
/// and builds the property sets that go with them.
/// </summary>
internal sealed class AiAnalyticsHelper(IStandardAnalytics standardAnalytics)
{
    public IDictionary<string, object> GetBasicPromptAnalyticData(int iteration)
    {
        return new Dictionary<string, object>()
            .SetItem("prompt_count", iteration)
            .SetItem("generation_attempts", iteration);
    }

    public IDictionary<string, object> GetInteractionSetAnalyticsData(InteractionSetData interactionSetData)
    {
        return AnalyticsHelper.GetInteractionSetAnalyticsData(interactionSetData);
    }

    public IDictionary<string, object> GenerateSlideAnalyticsData(ISlide slide)
    {
        return AnalyticsHelper.GenerateSlideAnalyticsData(slide);
    }

    /// <summary>
    /// The event carries its properties and the project feature (for example "image:generate").
    /// </summary>
    public void TrackImageEvent(string eventName, IDictionary<string, object> properties, string projectFeature)
    {
        Track(eventName, properties, projectFeature, null);
    }

    /// <summary>
    /// A sweep id, when given, links the event to the other events of one sweep.
    /// </summary>
    public void TrackAvatarEvent(string eventName, IDictionary<string, object> properties, string projectFeature, Guid? analyticsSweepId = null)
    {
        Track(eventName, properties, projectFeature, analyticsSweepId);
    }

    private void Track(string eventName, IDictionary<string, object> properties, string projectFeature, Guid? analyticsSweepId)
    {
        var data = properties.SetItem("project_feature", projectFeature);
        if (analyticsSweepId is { } sweepId)
        {
            data = data.SetItem("analytics_sweep_id", sweepId.ToString());
        }
        standardAnalytics.Track(eventName, data);
    }
}
