/*
 * Turns raw per-slide outcomes into result items and then into the tool result the chat reports.
 * ToModificationItems folds the successes for one slide into a single item and lists failures and
 * no-ops after them. BuildGroupedResult wraps those items in a summary payload, and its
 * count-based overload first picks a title through GetGroupedResultTitle and ConsiderBucket.
 * Callers are expected to run ToModificationItems first and pass its list on.
 */
using System.Linq;
using System;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Slides.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Slides;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

internal static class SlideBatchResultBuilder
{
	public static IList<SlideModificationResultItem> ToModificationItems(IEnumerable<SlideOperationOutcome> outcomes, ResponseType responseType)
	{
		// The input is materialised once because it is walked twice: once for successes and once
		// for failures.
		var list = outcomes.ToList();
		var modificationItems = new List<SlideModificationResultItem>();

		// Successes are grouped by SlideId, ignoring case, so several edits to one slide become
		// one item. Groups keep the order in which each slide first appears.
		foreach (var group in list.Where(o => o.IsSuccess)
			.GroupBy(o => o.SlideId, StringComparer.OrdinalIgnoreCase))
		{
			var successList = group.ToList();
			// The title comes from the last success in the group, so a slide renamed and then
			// edited shows its newest name.
			var lastTitle = successList[successList.Count - 1].DisplayName;
			var descriptions = successList.Select(o => o.Description)
				.Where(d => !string.IsNullOrWhiteSpace(d))
				.ToList();
			// Two or more non-blank descriptions become a bulleted list, so "A" and "B" give "-
			// A\n- B". One description is used as it is, and none gives null.
			var mergedDescription = descriptions.Count > 1
				? string.Join("\n", descriptions.Select(d => $"- {d}"))
				: descriptions.FirstOrDefault();

			modificationItems.Add(new SlideModificationResultItem(
				true,
				group.Key,
				lastTitle,
				mergedDescription,
				responseType,
				null));
		}

		// No-op outcomes also have IsSuccess false, so they land here, carrying their message as
		// ErrorMessage. Failures keep their input order, after all merged successes.
		foreach (var outcome in list.Where(o => !o.IsSuccess))
		{
			modificationItems.Add(new SlideModificationResultItem(
				false,
				outcome.SlideId,
				outcome.DisplayName,
				null,
				responseType,
				outcome.ErrorMessage));
		}

		return modificationItems;
	}

	public static IToolResult BuildGroupedResult(
		IList<SlideModificationResultItem> items,
		ActionType actionType,
		int createCount,
		int renameCount,
		int reorderCount,
		int duplicateCount,
		int copyCount,
		int moveCount,
		int deleteCount,
		int layoutCount,
		int feedbackMasterCount,
		string summaryMessage)
	{
		return BuildGroupedResult(
			items,
			actionType,
			GetGroupedResultTitle(createCount, renameCount, reorderCount, duplicateCount, copyCount, moveCount, deleteCount, layoutCount, feedbackMasterCount),
			summaryMessage);
	}

	public static IToolResult BuildGroupedResult(
		IList<SlideModificationResultItem> items,
		ActionType actionType,
		string title,
		string summaryMessage)
	{
		// An empty list is a plain failure with no payload.
		if (items.Count == 0)
		{
			return ToolResult.Failure("No changes requested");
		}

		// With at least one success, the whole batch counts as successful, and the payload still
		// lists every failed item next to it.
		var hasAnySuccess = items.Any(i => i.IsSuccess);
		if (!hasAnySuccess)
		{
			return ToolResult.FailureWithResponse(new { summary = summaryMessage, items = items.Select(ToModificationPayload).ToList() });
		}

		return new SlideManagementGroupedResult(
			true,
			new { summary = summaryMessage, items = items.Select(ToModificationPayload).ToList() },
			actionType,
			title,
			items);
	}

	private static object ToModificationPayload(SlideModificationResultItem item)
	{
		// The message field shows Description for successes and ErrorMessage for failures, so each
		// entry carries exactly one of them.
		return new
		{
			id = item.ShapeId,
			title = item.Title,
			success = item.IsSuccess,
			message = item.IsSuccess ? item.Description : item.ErrorMessage
		};
	}

	private static string GetGroupedResultTitle(
		int createCount,
		int renameCount,
		int reorderCount,
		int duplicateCount,
		int copyCount,
		int moveCount,
		int deleteCount,
		int layoutCount,
		int feedbackMasterCount)
	{
		// A specific title is used only when exactly one count is positive. For example,
		// createCount 2 with all others 0 gives the created-slides title, while create 1 plus
		// delete 1, or all zeros, falls back to the generic modified title.
		int activeBucketCount = 0;
		string? singleBucketTitle = null;

		ConsiderBucket(createCount, Properties.Resources.CreateSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
		ConsiderBucket(renameCount, Properties.Resources.RenamedSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
		ConsiderBucket(reorderCount, Properties.Resources.ReorderedSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
		ConsiderBucket(duplicateCount, Properties.Resources.DuplicatedSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
		ConsiderBucket(copyCount, Properties.Resources.CopiedSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
		ConsiderBucket(moveCount, Properties.Resources.MovedSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
		ConsiderBucket(deleteCount, Properties.Resources.DeletedSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
		ConsiderBucket(layoutCount, Properties.Resources.AppliedLayoutSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
		ConsiderBucket(feedbackMasterCount, Properties.Resources.ModifiedSlidesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);

		if (activeBucketCount != 1 || singleBucketTitle is null)
		{
			return Properties.Resources.ModifiedSlidesGroupedResultTitle;
		}

		return singleBucketTitle;
	}

	private static void ConsiderBucket(int count, string title, ref int activeBucketCount, ref string? singleBucketTitle)
	{
		// Zero or negative counts do not count as active. Each positive count overwrites
		// singleBucketTitle, and that value is only used when it was the only one.
		if (count <= 0)
		{
			return;
		}

		activeBucketCount++;
		singleBucketTitle = title;
	}
}
