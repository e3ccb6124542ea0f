using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Variables;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

namespace ElbeLia.AI.Chat.Tools.Triggers
{
    internal sealed class TriggerToolResult : ToolGroupedResultItem
    {
        public override bool UsesAnchoredShapeTitleFormatting => false;
        public bool IsDeletion { get; }
        public TriggerChangeAnalytics? Analytics { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerToolResult"/> class.
        /// </summary>
        /// <param name="isSuccess">Indicates if the tool result is successful.</param>
        /// <param name="triggerId">The id of the trigger.</param>
        /// <param name="title">The title of the trigger.</param>
        /// <param name="description">The description of the trigger.</param>
        /// <param name="errorMessage">Error message if the tool result is not successful.</param>
        /// <param name="isDeletion">Indicates if the trigger was deleted.</param>
        public TriggerToolResult(bool isSuccess, string? triggerId, string title, string description, ResponseType responseType, string? errorMessage = null, bool isDeletion = false, TriggerChangeAnalytics? analytics = null)
            : base(isSuccess, triggerId, title, description, responseType, errorMessage)
        {
            this.IsDeletion = isDeletion;
            this.Analytics = analytics;
        }

        /// <summary>
        /// The live trigger is looked up only for successful results, so failed rows keep their
        /// stored title and show ErrorMessage.
        /// </summary>
        public override NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context)
        {
            // Assumes a non-null GroupKey, since trigger results are grouped by slide id.
            ISlideBase? slide = context.ProjectModelHelper.GetSlideBaseFromId(context.GroupKey!);
            ITriggerBase? trigger = slide is not null && IsSuccess
                ? context.ProjectModelHelper.GetTriggerFromId(ShapeId, slide)
                : null;

            string label = trigger is not null
                ? TriggerDisplayTextFormatter.GetShortTitle(trigger) ?? Title
                : Title;

            // A markdown link is used only when the trigger exists and the context allows row
            // links; otherwise the plain label goes in TitlePrefix.
            string? titleMarkdown = trigger is not null && context.IncludeRowNavigationLink
                ? TriggerNavigationMarkdownBuilder.BuildTriggerLinkMarkdown(trigger)
                : null;

            bool useMarkdownTitle = !string.IsNullOrEmpty(titleMarkdown);

            return new GroupedResultItemViewModel
            {
                Title = label,
                TitleMarkdown = titleMarkdown,
                UseMarkdownTitle = useMarkdownTitle,
                TitlePrefix = useMarkdownTitle ? string.Empty : label,
                ShapeName = string.Empty,
                TitleSuffix = string.Empty,
                Description = IsSuccess ? Description : ErrorMessage!,
                IsFailure = DisplayStatus == GroupedResultDisplayStatus.Failure
            };
        }
    }
}
