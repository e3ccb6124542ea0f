/*
 * Base for quiz tool results shown as one flat list: it stores the given items as they are, never
 * groups them by slide, and starts every result as successful with an empty message and the
 * supplied tool response.
 */
using System.Collections;
using System.Collections.Generic;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

namespace ElbeLia.AI.Chat.Tools.Quiz
{
    /// <summary>
    /// Base class for tool grouped results that are not grouped by slide.
    /// </summary>
    internal abstract class QuizToolGroupedResultBase : ToolGroupedResultBase
    {
        private readonly IReadOnlyList<IToolGroupedResultItem> results;

        public override IEnumerable<IToolGroupedResultItem> Results => this.results;

        public override bool UseSlideGrouping => false;

        protected QuizToolGroupedResultBase(
            string slideId,
            IReadOnlyList<IToolGroupedResultItem> results,
            object toolResponse)
            : base(slideId)
        {
            this.results = results;
            this.IsSuccessful = true;
            this.ToolResponse = toolResponse;
            this.Message = string.Empty;
        }

        /// <summary>
        /// The title count is simply the number of items passed in, or 0 when the list is null.
        /// </summary>
        public override int GetTitleItemCount(IReadOnlyList<IToolGroupedResultItem> items) => items?.Count ?? 0;
    }
}
