/*
 * Analytics contract for the chat, with one method per tracked event plus Reset and a
 * generated-resource counter. Chat events are keyed by chat id, and most task events by task type
 * and task resource type.
 */
using Zaldaren.ThreeSixty.Model.AI;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat;

internal interface IChatAnalyticsReporter
{
    void Reset();
    /// <summary>
    /// Callers that produce several resources at once can pass the total; omitting count records
    /// one.
    /// </summary>
    void RecordGeneratedResources(int count = 1);

    /// <summary>
    /// customPromptAnalytics is optional and defaults to null, so callers with no extra properties
    /// can leave it out; the same holds for the response event.
    /// </summary>
    void TrackPromptSubmittedEvent(string chatId, int promptLength, string taskType, string taskResourceType, IDictionary<string, object> customPromptAnalytics = null);
    void TrackResponseCancelledEvent(string chatId);
    void TrackResponseGeneratedEvent(string chatId, int contentLength, int toolCallCount, string taskType, string taskResourceType, string responseType, bool triggersContentGeneration, string generationType, IDictionary<string, object> customPromptAnalytics = null);
    void TrackPreviewContentEvent(string taskType, string taskResourceType, string contentType);
    void TrackContentCopiedEvent(string taskType, string taskResourceType);

    /// <summary>
    /// Takes a property dictionary first, with task type and resource type optional and null by
    /// default, unlike the other task events, where they are required.
    /// </summary>
    void TrackContentInserted(IDictionary<string, object> properties, string taskType = null,
        string taskResourceType = null);
    /// <summary>
    /// Feedback carries the rated input and output text with the agency and agent names, the
    /// reason, and the contact-consent flag.
    /// </summary>
    void TrackFeedback(string chatId, string agencyName, string agentName, string feedbackReason, FeedbackRating rating, string feedbackText, bool hasContactConsent, string input, string output);

    void TrackAiTaskLaunched(string taskType, string taskResourceType, string triggeredFrom);

    /// <summary>Fired when the fallback agent's help answer is presented with at least one documentation link.</summary>
    void TrackFallbackDocumentationSourcesPresented(IReadOnlyList<string> urls);

    /// <summary>Fired when a ShowMe <c>set_highlight</c> result is presented (good or bad highlight).</summary>
    void TrackShowMeHighlightPresented(string highlightDescription);

    void TrackTriggerChanged(string changeType, string triggerAction, string triggerEvent);
}
