/*
 * Maps event keys sent by the AI panel page to analytics events, and tracks cancellations and
 * media-button clicks. A static session GUID is created when dialog mode starts and cleared when
 * it ends. Most panel events carry that GUID together with the project id, which ties them to one
 * dialog session. Workflow-started events carry only the project id and the workflow name.
 */
using ElbeLia.Ai.Import;
using System.Text.Json;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using static Zaldaren.Instances;
using ElbeLia.Ai.Export.Json;
using static Zaldaren.Design.Properties.Resources;
using System;
using System.Collections.Generic;

namespace ElbeLia.Ai;

/// <summary>
/// Some analytics for the ai panel.
/// </summary>
internal static class LegacyChatAiAnalyticsHelper
{
    private const string AdditionalInstructionsEventKey = "additional-instructions";
    private const string BrainstormPillClickedEventKey = "brainstorm-pill-clicked";
    private const string BrainstormTopicEventKey = "brainstorm-topic";
    private const string DraftChangeRequestedEventKey = "draft-change-requested";
    private const string GenerateButtonClickedEventKey = "generate-button-clicked";
    private const string ReferenceSelectedEventKey = "reference-selected";
    private const string SkipClickedEventKey = "skip-clicked";
    private const string TopicTypeSelectedEventKey = "topic-type-selected";
    private const string WorkflowStartedEventKey = "workflow-started-from-panel";

    /// <summary>
    /// Shared by all dialog-session events; holds the empty GUID whenever no dialog is open.
    /// </summary>
    private static Guid sessionGuid = Guid.Empty;

    public static void NotifyAnalytics(string eventKey, string metaData)
    {
        // There is no default case, so an unrecognized event key is dropped without tracking
        // anything.
        switch (eventKey)
        {
            case AdditionalInstructionsEventKey:
                {
                    NotifyAdditionalInstructions(metaData);
                    break;
                }
            case BrainstormPillClickedEventKey:
                {
                    NotifyBrainstormPillClicked(metaData);
                    break;
                }
            case BrainstormTopicEventKey:
                {
                    NotifyBrainstormTopic(metaData);
                    break;
                }
            case DraftChangeRequestedEventKey:
                {
                    NotifyDraftChangeRequested(metaData);
                    break;
                }
            case GenerateButtonClickedEventKey:
                {
                    NotifyGenerateButtonClicked();
                    break;
                }
            case ReferenceSelectedEventKey:
                {
                    NotifyReferenceSelected(metaData);
                    break;
                }
            case SkipClickedEventKey:
                {
                    NotifySkipClicked();
                    break;
                }
            case TopicTypeSelectedEventKey:
                {
                    NotifyTopicTypeSelected(metaData);
                    break;
                }
            case WorkflowStartedEventKey:
                {
                    NotifyWorkflowStarted(metaData);
                    break;
                }
        }
    }

    public static void NotifyDialogModeChanged(bool dialogMode)
    {
        // Each dialog opening gets a new id, so events from two openings are never grouped
        // together.
        sessionGuid = dialogMode ? Guid.NewGuid() : Guid.Empty;
    }

    public static void NotifyCancelled(string resultType, string contextJson)
    {
        AiImportContext? exportContext = AiImportContext.FromJson(contextJson);
        DateTime endExportTime = DateTime.Now;
        // Example: an export context whose ExportTime is 12.5 seconds before now tracks an
        // operation duration of 12.5.
        TimeSpan duration = endExportTime - exportContext.ExportTime;
        Dictionary<string, object> properties = new()
        {
            { "ai-operation-duration-seconds", duration.TotalSeconds },
            { "ai-operation-type", resultType },
            { "ai-export-option", exportContext.ExportOption }
        };
        // The slide count is only meaningful for the selected-slides export option, so it is added
        // only in that case.
        if (exportContext.ExportOption == "SelectedSlides")
        {
            properties.Add("ai-selected-slide-count", exportContext.StorylineState.SelectedSlideCount);
        }
        Analytics.Track("ai-operation-cancelled", properties);
    }

    public static void NotifyImageRequested()
    {
        NotifyButtonClicked("ai-panel-image-button-clicked");
    }

    public static void NotifyTtsRequested()
    {
        NotifyButtonClicked("ai-panel-tts-button-clicked");
    }

    public static void NotifySfxRequested()
    {
        NotifyButtonClicked("ai-panel-sfx-button-clicked");
    }

    private static void NotifyButtonClicked(string eventId)
    {
        Dictionary<string, object> properties = new()
        {
            { "project-id", ProjectFile.Current.Project.Guid.ToString() }
        };
        Analytics.Track(eventId, properties);
    }

    /// <summary>
    /// Builds the common project-id and session-id properties and optionally adds one extra pair. A
    /// default tuple adds nothing.
    /// </summary>
    private static Dictionary<string, object> GetDialogSessionProperties((string, object?) metaDataProperty = default)
    {
        Dictionary<string, object> properties = new Dictionary<string, object>
        {
            { "project-id", ProjectFile.Current.Project.Guid.ToString() },
            { "ai-panel-session-id", sessionGuid.ToString() }
        };
        // Only the all-null default tuple is skipped; a key paired with a null value is still
        // added.
        if (metaDataProperty is not (null, null))
        {
            properties.Add(metaDataProperty.Item1, metaDataProperty.Item2);
        }
        return properties;
    }

    private static void NotifyAdditionalInstructions(string instructions)
    {
        Dictionary<string, object> properties = GetDialogSessionProperties((
            "ai-panel-additional-instructions", instructions));
        Analytics.Track("ai-panel-additional-instructions", properties);
    }

    private static void NotifyBrainstormPillClicked(string pillType)
    {
        Dictionary<string, object> properties = GetDialogSessionProperties((
            "ai-panel-brainstorm-pill-type", pillType));
        Analytics.Track("ai-panel-brainstorm-pill-clicked", properties);
    }

    private static void NotifyBrainstormTopic(string topicName)
    {
        Dictionary<string, object> properties = GetDialogSessionProperties((
            "ai-panel-brainstorm-topic-name", topicName));
        Analytics.Track("ai-panel-brainstorm-topic", properties);
    }

    private static void NotifyDraftChangeRequested(string userPrompt)
    {
        Dictionary<string, object> properties = GetDialogSessionProperties((
            "ai-panel-draft-change-prompt", userPrompt));
        Analytics.Track("ai-panel-draft-change-requested", properties);
    }

    private static void NotifyGenerateButtonClicked()
    {
        Dictionary<string, object> properties = GetDialogSessionProperties();
        Analytics.Track("ai-panel-generate-button-clicked", properties);
    }

    private static void NotifyReferenceSelected(string referenceName)
    {
        Dictionary<string, object> properties = GetDialogSessionProperties((
            "ai-panel-reference-name", referenceName));
        Analytics.Track("ai-panel-reference-selected", properties);
    }

    private static void NotifySkipClicked()
    {
        Dictionary<string, object> properties = GetDialogSessionProperties();
        Analytics.Track("ai-panel-skip-clicked", properties);
    }

    private static void NotifyTopicTypeSelected(string topicType)
    {
        Dictionary<string, object> properties = GetDialogSessionProperties((
            "ai-panel-topic-type", topicType));
        Analytics.Track("ai-panel-topic-type-selected", properties);
    }

    private static void NotifyWorkflowStarted(string workflowName)
    {
        // Unlike the other panel events, this one has no session id, because it is built directly
        // instead of through GetDialogSessionProperties.
        Dictionary<string, object> properties = new()
        {
            { "project-id", ProjectFile.Current.Project.Guid.ToString() },
            { "ai-panel-workflow-name", workflowName }
        };
        Analytics.Track("ai-panel-workflow-started", properties);
    }
}
