/*
 * Turns per-item master layout operation outcomes into one tool result. ToModificationItems first
 * maps outcomes to result items, and BuildGroupedResult then wraps those items with a summary.
 * That result is a plain failure for an empty list, a failure carrying the per-item payloads when
 * every item failed, and otherwise a successful grouped result. The counts overload picks the
 * title from how many operation kinds actually ran, and then hands off to the custom-title
 * overload.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Tools.MasterLayouts;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

internal static class MasterLayoutBatchResultBuilder
{
    /// <summary>
    /// A null Title falls back to ItemId, so an outcome with Title null and ItemId "L1" shows as
    /// "L1"; the same responseType is stamped on every item.
    /// </summary>
    public static IList<MasterLayoutModificationResultItem> ToModificationItems(
        IEnumerable<MasterLayoutOperationOutcome> outcomes, ResponseType responseType)
    {
        // Projects each internal outcome to the public per-item result DTO.
        return outcomes.Select(o => new MasterLayoutModificationResultItem(
            o.IsSuccess, o.ItemId, o.Title ?? o.ItemId, o.Description, responseType, o.ErrorMessage))
            .ToList();
    }

    public static IToolResult BuildGroupedResult(
        IList<MasterLayoutModificationResultItem> items,
        ActionType actionType,
        int createCount,
        int deleteCount,
        int duplicateCount,
        int copyCount,
        int moveCount,
        int renameCount,
        string summaryMessage)
    {
        string groupedTitle = GetGroupedResultTitle(createCount, deleteCount, duplicateCount, copyCount, moveCount, renameCount);

        return BuildGroupedResult(items, actionType, groupedTitle, summaryMessage);
    }

    public static IToolResult BuildGroupedResult(
        IList<MasterLayoutModificationResultItem> items,
        ActionType actionType,
        string customTitle,
        string summaryMessage)
    {
        // An empty list yields a fixed failure message and no payload at all.
        if (items.Count == 0)
        {
            return ToolResult.Failure("No changes requested");
        }

        // Only a batch where every item failed is reported as a failure; a mix of successes and
        // failures still takes the success path below, with the failed entries in the payload.
        if (items.All(i => !i.IsSuccess))
        {
            return ToolResult.FailureWithResponse(new
            {
                summary = summaryMessage,
                changes = items.Select(ToModificationPayload).ToList()
            });
        }

        return new MasterLayoutManagementGroupedResult(
            isSuccess: true,
            new
            {
                summary = summaryMessage,
                changes = items.Select(ToModificationPayload).ToList()
            },
            actionType,
            customTitle,
            items);
    }

    /// <summary>
    /// The details field holds Description for successful items and ErrorMessage for failed ones,
    /// and layoutId is taken from ShapeId.
    /// </summary>
    private static object ToModificationPayload(MasterLayoutModificationResultItem item)
        => new
        {
            layoutId = item.ShapeId,
            layoutName = item.Title,
            isSuccess = item.IsSuccess,
            details = item.IsSuccess ? item.Description : item.ErrorMessage
        };

    private static string GetGroupedResultTitle(
        int createCount,
        int deleteCount,
        int duplicateCount,
        int copyCount,
        int moveCount,
        int renameCount)
    {
        // With createCount 2 and every other count 0, one kind is active and the create title is
        // used; with create 1 and delete 3, two kinds are active and the generic modified title is
        // used, as it also is when all counts are zero.
        int activeBucketCount = 0;
        string? singleBucketTitle = null;

        ConsiderBucket(createCount, Resources.CreateMasterLayoutsGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
        ConsiderBucket(deleteCount, Resources.DeleteMasterLayoutsGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
        ConsiderBucket(duplicateCount, Resources.DuplicatedMasterLayoutsGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
        ConsiderBucket(copyCount, Resources.CopiedMasterLayoutsGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
        ConsiderBucket(moveCount, Resources.MovedMasterLayoutsGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
        ConsiderBucket(renameCount, Resources.RenamedMasterLayoutsGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);

        // The null-forgiving operator holds because a count of exactly one means ConsiderBucket
        // assigned singleBucketTitle once.
        return activeBucketCount == 1 ? singleBucketTitle! : Resources.ModifiedMasterLayoutsGroupedResultTitle;
    }

    private static void ConsiderBucket(int count, string title, ref int activeBucketCount, ref string? singleBucketTitle)
    {
        // Zero and negative counts are both ignored, so they never make a kind count as active.
        if (count <= 0)
        {
            return;
        }

        activeBucketCount++;
        singleBucketTitle = title;
    }
}
