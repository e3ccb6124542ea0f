using System;
using System.Collections.Generic;
using System.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Analytics;

/// <summary>
/// The program session's counters (error dialogs, the comments and AI browser pages, the layout
/// issue finder, display language changes), tracked as one event with the session's id and length
/// when the session ends.
/// </summary>
public sealed class AnalyticsSession : IAnalyticsSession
{
	public const string SessionEndedEvent = "session-ended";

	private readonly ILegacyAnalytics analytics;
	private readonly Stopwatch duration = Stopwatch.StartNew();
	private readonly Dictionary<string, int> counts = new();
	private readonly string sessionGuid = Guid.NewGuid().ToString();
	private bool ended;

	public AnalyticsSession(ILegacyAnalytics analytics)
	{
		this.analytics = analytics;
	}

	public ToggleTracker ToggleTracker { get; } = new ToggleTracker();

	public void IncrementErrorDialogCount() => Increment(AnalyticsProperties.SessionErrorDialogCount);

	public void IncrementCommentsBrowserPageLoadFailedCount() => Increment(AnalyticsProperties.CommentsBrowserPageLoadFailedCount);

	public void IncrementCommentsBrowserPageLoadCount() => Increment(AnalyticsProperties.CommentsBrowserPageLoadCount);

	public void IncrementAiBrowserPageLoadFailedCount() => Increment("ai-browser-page-load-failed-count");

	public void IncrementAiBrowserPageLoadCount() => Increment("ai-browser-page-load-count");

	public void IncrementLayoutIssueFinderLoadCount() => Increment(AnalyticsProperties.LayoutIssueFinderLoadCount);

	public void IncrementLayoutIssueFinderWithActionsLoadCount() => Increment(AnalyticsProperties.LayoutIssueFinderWithActionsLoadCount);

	public void IncrementLayoutIssueFinderResolvedCount(int incrementBy = 1) => Increment(AnalyticsProperties.LayoutIssueFinderResolvedCount, incrementBy);

	public void IncrementLayoutIssueFinderNoActionTakenCount() => Increment(AnalyticsProperties.LayoutIssueFinderNoActionTakenCount);

	public void IncrementLayoutIssueFinderNoActionSavedCount() => Increment(AnalyticsProperties.LayoutIssueFinderNoActionSavedCount);

	public void IncrementLayoutActionTypeChangeCount(string layoutAction) =>
		Increment(AnalyticsProperties.LayoutIssueFinderActionTypeCount + "-" + layoutAction);

	/// <summary>The author's own choice counts apart from the changes the program makes.</summary>
	public void IncrementDisplayLanguageChangeCount(DisplayLanguageChangeReason reason) =>
		Increment(reason == DisplayLanguageChangeReason.AuthorSelected
			? AnalyticsProperties.DisplayLanguageChangeCount
			: "display-language-auto-change-count");

	public void Dispose()
	{
		Dictionary<string, object> eventData;
		lock (counts)
		{
			if (ended)
			{
				return;
			}

			ended = true;
			eventData = new Dictionary<string, object>
			{
				[AnalyticsProperties.SessionGuid] = sessionGuid,
				[AnalyticsProperties.SessionDurationMs] = (long)duration.Elapsed.TotalMilliseconds
			};
			foreach (var count in counts)
			{
				eventData[count.Key] = count.Value;
			}
		}

		analytics.Track(SessionEndedEvent, eventData);
	}

	private void Increment(string key, int incrementBy = 1)
	{
		lock (counts)
		{
			counts.TryGetValue(key, out var count);
			counts[key] = count + incrementBy;
		}
	}
}
