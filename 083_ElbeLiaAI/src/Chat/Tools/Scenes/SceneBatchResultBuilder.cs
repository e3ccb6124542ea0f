namespace ElbeLia.AI.Chat.Tools.Scenes
{
    using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;
    using System.Collections.Generic;
    using System.Linq;
    using Analytics;
    using ToolResults;

    /// <summary>
    /// Maps scene batch outcomes to tool results.
    /// </summary>
    internal static class SceneBatchResultBuilder
    {
        /// <summary>
        /// Converts outcomes to structured result items.
        /// </summary>
        /// <param name="outcomes">
        /// The batch outcomes.
        /// </param>
        /// <param name="responseType">
        /// The response type for analytics.
        /// </param>
        /// <returns>
        /// The result items.
        /// </returns>
        public static IList<SceneModificationResultItem> ToModificationItems(
            IEnumerable<SceneOperationOutcome> outcomes,
            ResponseType responseType)
        {
            // The scene id stands in as the title when the outcome has none, so every item carries
            // a readable label.
            return outcomes
                .Select(o => new SceneModificationResultItem(
                    o.IsSuccess,
                    o.SceneId,
                    o.Title ?? o.SceneId,
                    o.Description,
                    responseType,
                    o.ErrorMessage))
                .ToList();
        }

        /// <summary>
        /// Builds a grouped tool result for scene management batches.
        /// </summary>
        /// <param name="items">
        /// The result items.
        /// </param>
        /// <param name="actionType">
        /// The dominant operation type.
        /// </param>
        /// <param name="createCount">
        /// The number of created scenes.
        /// </param>
        /// <param name="deleteCount">
        /// The number of deleted scenes.
        /// </param>
        /// <param name="duplicateCount">
        /// The number of duplicated scenes.
        /// </param>
        /// <param name="reorderCount">
        /// The number of reordered scenes.
        /// </param>
        /// <param name="startingSceneCount">
        /// The number of start-scene changes.
        /// </param>
        /// <param name="renameCount">
        /// The number of rename operations.
        /// </param>
        /// <param name="collapseCount">
        /// The number of collapse operations.
        /// </param>
        /// <param name="summaryMessage">
        /// The final summary message.
        /// </param>
        /// <returns>
        /// The grouped result.
        /// </returns>
        public static IToolResult BuildGroupedResult(
            IList<SceneModificationResultItem> items,
            ActionType actionType,
            int createCount,
            int deleteCount,
            int duplicateCount,
            int reorderCount,
            int startingSceneCount,
            int renameCount,
            int collapseCount,
            string summaryMessage)
        {
            return BuildGroupedResult(
                items,
                actionType,
                GetGroupedResultTitle(
                    createCount,
                    deleteCount,
                    duplicateCount,
                    reorderCount,
                    startingSceneCount,
                    renameCount,
                    collapseCount),
                summaryMessage);
        }

        /// <summary>
        /// Builds a grouped tool result for scene management batches.
        /// </summary>
        /// <param name="items">
        /// The result items.
        /// </param>
        /// <param name="actionType">
        /// The dominant operation type.
        /// </param>
        /// <param name="customTitle">
        /// Optional title override.
        /// </param>
        /// <param name="summaryMessage">
        /// The final summary message.
        /// </param>
        /// <returns>
        /// The grouped result.
        /// </returns>
        public static IToolResult BuildGroupedResult(
            IList<SceneModificationResultItem> items,
            ActionType actionType,
            string customTitle,
            string summaryMessage)
        {
            // An empty batch is reported as a plain failure before any grouping, since there is
            // nothing to summarise.
            if (items.Count == 0)
            {
                return ToolResult.Failure("No changes requested");
            }

            // The batch counts as failed only when every item failed; one success is enough to
            // return the grouped success result, with failed items kept in its payload.
            if (items.All(i => !i.IsSuccess))
            {
                return ToolResult.FailureWithResponse(new
                {
                    summary = summaryMessage,
                    results = items.Select(ToModificationPayload).ToList(),
                });
            }

            return new SceneManagementGroupedResult(
                isSuccessful: true,
                toolResponse: new
                {
                    summary = summaryMessage,
                    results = items.Select(ToModificationPayload).ToList(),
                },
                actionType,
                customTitle,
                items);
        }

        /// <summary>
        /// Projects a result item to the wire format expected by the model.
        /// </summary>
        /// <param name="item">
        /// The result item.
        /// </param>
        /// <returns>
        /// The projected payload.
        /// </returns>
        private static object ToModificationPayload(SceneModificationResultItem item)
        {
            // Success items report their description and failed items their error text, both under
            // the single "message" field.
            return new
            {
                sceneId = item.ShapeId,
                title = item.Title,
                success = item.IsSuccess,
                message = item.IsSuccess ? item.Description : item.ErrorMessage,
            };
        }

        /// <summary>
        /// Selects the grouped result title from operation counts.
        /// </summary>
        private static string GetGroupedResultTitle(
            int createCount,
            int deleteCount,
            int duplicateCount,
            int reorderCount,
            int startingSceneCount,
            int renameCount,
            int collapseCount)
        {
            // The specific title is used only when exactly one operation kind has a positive
            // count; for example, create 2 and delete 1 gives two buckets and falls back to the
            // generic modified title.
            int activeBucketCount = 0;
            string singleBucketTitle = null;
            ConsiderBucket(createCount, Properties.Resources.CreateScenesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
            ConsiderBucket(deleteCount, Properties.Resources.DeleteScenesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
            ConsiderBucket(duplicateCount, Properties.Resources.DuplicatedScenesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
            ConsiderBucket(renameCount, Properties.Resources.RenamedScenesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
            ConsiderBucket(reorderCount, Properties.Resources.ReorderedScenesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
            // Start-scene changes and collapses have no title of their own and share the generic
            // modified title, though each still counts as its own bucket.
            ConsiderBucket(startingSceneCount, Properties.Resources.ModifiedScenesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);
            ConsiderBucket(collapseCount, Properties.Resources.ModifiedScenesGroupedResultTitle, ref activeBucketCount, ref singleBucketTitle);

            // Zero active buckets, or more than one, yield the generic modified title.
            if (activeBucketCount != 1 || singleBucketTitle is null)
            {
                return Properties.Resources.ModifiedScenesGroupedResultTitle;
            }

            return singleBucketTitle;
        }

        /// <summary>
        /// Updates bucket title selection state from one operation count.
        /// </summary>
        private static void ConsiderBucket(
            int count,
            string title,
            ref int activeBucketCount,
            ref string singleBucketTitle)
        {
            // Zero and negative counts are ignored, so they never activate a bucket.
            if (count <= 0)
            {
                return;
            }

            activeBucketCount++;
            // The last positive bucket overwrites the title, which only matters when exactly one
            // bucket is active.
            singleBucketTitle = title;
        }
    }
}
