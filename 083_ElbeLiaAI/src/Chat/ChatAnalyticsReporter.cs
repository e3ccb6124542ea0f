using System.Collections.Generic;
using ElbeLia.AI.Analytics;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Utility;

namespace ElbeLia.AI.Chat;

/// <summary>
/// Sends the chat's usage events through the program's analytics, each with the open project's
/// properties. The resources generated since the last <see cref="Reset"/> go with the next
/// response event.
/// </summary>
internal sealed class ChatAnalyticsReporter : IChatAnalyticsReporter
{
    private int generatedResources;

    public void Reset() => generatedResources = 0;

    public void RecordGeneratedResources(int count = 1) => generatedResources += count;

    public void TrackPromptSubmittedEvent(string chatId, int promptLength, string taskType, string taskResourceType, IDictionary<string, object> customPromptAnalytics = null) =>
        Track("ai-chat-prompt-submitted", Task(taskType, taskResourceType, customPromptAnalytics)
            .SetItem("chat_id", chatId)
            .SetItem("prompt_length", promptLength));

    public void TrackResponseCancelledEvent(string chatId) =>
        Track("ai-chat-response-cancelled", Properties().SetItem("chat_id", chatId));

    public void TrackResponseGeneratedEvent(string chatId, int contentLength, int toolCallCount, string taskType, string taskResourceType, string responseType, bool triggersContentGeneration, string generationType, IDictionary<string, object> customPromptAnalytics = null) =>
        Track("ai-chat-response-generated", Task(taskType, taskResourceType, customPromptAnalytics)
            .SetItem("chat_id", chatId)
            .SetItem("content_length", contentLength)
            .SetItem("tool_call_count", toolCallCount)
            .SetItem("response_type", responseType)
            .SetItem("triggers_content_generation", triggersContentGeneration)
            .SetItem("generation_type", generationType)
            .SetItem("generated_resources", generatedResources));

    public void TrackPreviewContentEvent(string taskType, string taskResourceType, string contentType) =>
        Track("ai-chat-content-previewed", Task(taskType, taskResourceType).SetItem("content_type", contentType));

    public void TrackContentCopiedEvent(string taskType, string taskResourceType) =>
        Track("ai-chat-content-copied", Task(taskType, taskResourceType));

    public void TrackContentInserted(IDictionary<string, object> properties, string taskType = null, string taskResourceType = null) =>
        Track("ai-chat-content-inserted", Task(taskType, taskResourceType, properties));

    public void TrackFeedback(string chatId, string agencyName, string agentName, string feedbackReason, FeedbackRating rating, string feedbackText, bool hasContactConsent, string input, string output) =>
        Track("ai-chat-feedback", Properties()
            .SetItem("chat_id", chatId)
            .SetItem("agency_name", agencyName)
            .SetItem("agent_name", agentName)
            .SetItem("feedback_reason", feedbackReason)
            .SetItem("rating", rating.ToString())
            .SetItem("feedback_text", feedbackText)
            .SetItem("has_contact_consent", hasContactConsent)
            .SetItem("input", input)
            .SetItem("output", output));

    public void TrackAiTaskLaunched(string taskType, string taskResourceType, string triggeredFrom) =>
        Track("ai-task-launched", Task(taskType, taskResourceType).SetItem("triggered_from", triggeredFrom));

    public void TrackFallbackDocumentationSourcesPresented(IReadOnlyList<string> urls) =>
        Track("ai-chat-documentation-sources-presented", Properties()
            .SetItem("url_count", urls?.Count ?? 0)
            .SetItem("urls", urls == null ? null : string.Join(",", urls)));

    public void TrackShowMeHighlightPresented(string highlightDescription) =>
        Track("ai-chat-show-me-highlight-presented", Properties().SetItem("highlight_description", highlightDescription));

    public void TrackTriggerChanged(string changeType, string triggerAction, string triggerEvent) =>
        Track("ai-chat-trigger-changed", Properties()
            .SetItem("change_type", changeType)
            .SetItem("trigger_action", triggerAction)
            .SetItem("trigger_event", triggerEvent));

    private static IDictionary<string, object> Properties() =>
        AnalyticsHelper.GenerateSlideAnalyticsData(ProjectProvider.CurrentSlide);

    private static IDictionary<string, object> Task(string taskType, string taskResourceType, IDictionary<string, object> custom = null)
    {
        var data = Properties()
            .SetItem("task_type", taskType)
            .SetItem("task_resource_type", taskResourceType);
        if (custom != null)
        {
            foreach (var pair in custom)
            {
                data = data.SetItem(pair.Key, pair.Value);
            }
        }

        return data;
    }

    private static void Track(string eventName, IDictionary<string, object> data) =>
        Zaldaren.Instances.Analytics.Track(eventName, data);
}
