/*
 * Turns AI panel actions into analytics events. Each event is a name plus a property dictionary
 * passed to Zaldaren.Instances.Analytics.Track. String keys from the panel go through
 * NotifyAnalytics, which picks a private Notify method. Most of those methods build their
 * properties with GetDialogSessionProperties, which adds a session id that NotifyDialogModeChanged
 * renews, so that call must come first for events to share one session. Button clicks and workflow
 * starts carry only the project id, and cancellations are timed from an export context decoded
 * from JSON.
 */
using System;
using System.Collections.Generic;
using ElbeLia.Ai.Export.Json;

namespace ElbeLia.Ai;

/// <summary>
/// Sends AI panel usage events to Zaldaren.Instances.Analytics. Every event carries the current
/// project's Guid, so a project must be open when any Notify method runs.
/// </summary>
internal static class AiAnalyticsHelper
{
	/// <summary>
	/// These are the keys NotifyAnalytics accepts from the panel. Each maps to one private Notify
	/// method, and each differs from the analytics event name that method sends.
	/// </summary>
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
	/// Shared by all session events until the next NotifyDialogModeChanged call; it stays
	/// Guid.Empty until dialog mode is first turned on.
	/// </summary>
	private static Guid sessionGuid = Guid.Empty;

	public static void NotifyDialogModeChanged(bool dialogMode)
	{
		// Entering dialog mode starts a fresh id, so events from two dialog sessions get different
		// ids; leaving dialog mode clears the id.
		sessionGuid = (dialogMode ? Guid.NewGuid() : Guid.Empty);
	}

	/// <summary>
	/// Needs no open project. The duration is the current time minus the ExportTime in the context,
	/// so an export started 12.5 seconds earlier reports 12.5.
	/// </summary>
	public static void NotifyCancelled(string resultType, string contextJson)
	{
		var aiExportContext = AiExportContext.FromJson(contextJson);
		var dictionary = new Dictionary<string, object>
		{
			{
				"ai-operation-duration-seconds",
				(DateTime.Now - aiExportContext.ExportTime).TotalSeconds
			},
			{ "ai-operation-type", resultType },
			{ "ai-export-option", aiExportContext.ExportOption }
		};
		// The slide count only matters when just some slides were exported, so other export
		// options omit the key.
		if (aiExportContext.ExportOption == "SelectedSlides")
		{
			dictionary.Add("ai-selected-slide-count", aiExportContext.StorylineState.SelectedSlideCount);
		}
		Zaldaren.Instances.Analytics.Track("ai-operation-cancelled", dictionary);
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

	/// <summary>
	/// Unlike dialog events, these carry no session id, only the current project's Guid.
	/// </summary>
	private static void NotifyButtonClicked(string eventId)
	{
		Zaldaren.Instances.Analytics.Track(eventId, new Dictionary<string, object>
		{
			{
				"project-id",
				(object)Zaldaren.Design.ProjectFile.Current.Project.Guid.ToString()
			}
		});
	}

	/// <summary>
	/// The optional pair defaults to (null, null), which is skipped, so callers without metadata
	/// get only the project and session ids.
	/// </summary>
	private static Dictionary<string, object> GetDialogSessionProperties((string, object) metaDataProperty = default((string, object)))
	{
		var dictionary = new Dictionary<string, object>
		{
			{
				"project-id",
				(object)Zaldaren.Design.ProjectFile.Current.Project.Guid.ToString()
			},
			{
				"ai-panel-session-id",
				(object)sessionGuid.ToString()
			}
		};
		if (metaDataProperty.Item1 != null || metaDataProperty.Item2 != null)
		{
			dictionary.Add(metaDataProperty.Item1, metaDataProperty.Item2);
		}
		return dictionary;
	}

	/// <summary>
	/// Keys not listed fall through and nothing is tracked; for generate and skip, the metadata is
	/// ignored.
	/// </summary>
	public static void NotifyAnalytics(string eventKey, string metaData)
	{
		switch (eventKey)
		{
		case AdditionalInstructionsEventKey:
			NotifyAdditionalInstructions(metaData);
			break;
		case BrainstormPillClickedEventKey:
			NotifyBrainstormPillClicked(metaData);
			break;
		case BrainstormTopicEventKey:
			NotifyBrainstormTopic(metaData);
			break;
		case DraftChangeRequestedEventKey:
			NotifyDraftChangeRequested(metaData);
			break;
		case GenerateButtonClickedEventKey:
			NotifyGenerateButtonClicked();
			break;
		case ReferenceSelectedEventKey:
			NotifyReferenceSelected(metaData);
			break;
		case SkipClickedEventKey:
			NotifySkipClicked();
			break;
		case TopicTypeSelectedEventKey:
			NotifyTopicTypeSelected(metaData);
			break;
		case WorkflowStartedEventKey:
			NotifyWorkflowStarted(metaData);
			break;
		}
	}

	private static void NotifyAdditionalInstructions(string instructions)
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-additional-instructions", GetDialogSessionProperties(("ai-panel-additional-instructions", instructions)));
	}

	private static void NotifyBrainstormPillClicked(string pillType)
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-brainstorm-pill-clicked", GetDialogSessionProperties(("ai-panel-brainstorm-pill-type", pillType)));
	}

	private static void NotifyBrainstormTopic(string topicName)
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-brainstorm-topic", GetDialogSessionProperties(("ai-panel-brainstorm-topic-name", topicName)));
	}

	private static void NotifyDraftChangeRequested(string userPrompt)
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-draft-change-requested", GetDialogSessionProperties(("ai-panel-draft-change-prompt", userPrompt)));
	}

	private static void NotifyGenerateButtonClicked()
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-generate-button-clicked", GetDialogSessionProperties());
	}

	private static void NotifyReferenceSelected(string referenceName)
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-reference-selected", GetDialogSessionProperties(("ai-panel-reference-name", referenceName)));
	}

	private static void NotifySkipClicked()
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-skip-clicked", GetDialogSessionProperties());
	}

	private static void NotifyTopicTypeSelected(string topicType)
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-topic-type-selected", GetDialogSessionProperties(("ai-panel-topic-type", topicType)));
	}

	/// <summary>
	/// Built by hand rather than through GetDialogSessionProperties, so workflow starts are tied to
	/// the project but not to a panel session.
	/// </summary>
	private static void NotifyWorkflowStarted(string workflowName)
	{
		Zaldaren.Instances.Analytics.Track("ai-panel-workflow-started", new Dictionary<string, object>
		{
			{
				"project-id",
				(object)Zaldaren.Design.ProjectFile.Current.Project.Guid.ToString()
			},
			{ "ai-panel-workflow-name", workflowName }
		});
	}
}
