using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Tools.Slides.Results
{
    /// <summary>
    /// Grouped-result model specialized for slide-management tool actions.
    /// </summary>
    internal sealed class SlideManagementGroupedResult : ToolGroupedResultBase
    {
        /// <summary>
        /// Virtual group identifier used for slide-management results.
        /// </summary>
        public const string GroupSlideId = "__slides__";
        /// <summary>
        /// One title serves as both the block title and the group header text.
        /// </summary>
        private readonly string groupTitle;

        /// <summary>
        /// Gets or sets list of slide updates made during tool execution.
        /// </summary>
        public IList<SlideModificationResultItem> ModificationResults { get; }

        /// <summary>
        /// Get items to be displayed for this grouped result
        /// that should be grouped together by slide
        /// </summary>
        public override IEnumerable<IToolGroupedResultItem> Results => ModificationResults;

        /// <summary>
        /// Get the specific action this tool response represents
        /// </summary>
        public override ActionType ActionType { get; }

        /// <summary>
        /// Get whether the UI should group this result by the associated slide
        /// </summary>
        public override bool UseSlideGrouping => false;

        /// <summary>
        /// Get the number of displayed result items that should be shown when the block is collapsed.
        /// </summary>
        public override int CollapsedItemLimit => 10;

        /// <summary>
        /// Get block title for slide-tool results using a tool-specific friendly group title.
        /// </summary>
        public override string GetToolBlockTitle(int itemCount)
        {
            // The item count is ignored, so the title reads the same for one row or many.
            return groupTitle;
        }

        /// <summary>
        /// Build localized header action prefix for slide-tool results.
        /// </summary>
        public override string GetGroupHeaderActionText(int itemCount)
        {
            return groupTitle;
        }

        /// <summary>
        /// Every instance is registered under the shared virtual group Id rather than a real slide,
        /// which matches UseSlideGrouping being false.
        /// </summary>
        public SlideManagementGroupedResult(bool isSuccessful, object toolResponse, ActionType actionType, string title, IList<SlideModificationResultItem> modificationResults)
            : base(GroupSlideId)
        {
            IsSuccessful = isSuccessful;
            ToolResponse = toolResponse;
            ActionType = actionType;
            this.groupTitle = title;
            // The list is kept as given, not copied, so Results reflects any later change the
            // caller makes to it.
            ModificationResults = modificationResults;
        }
    }
}
