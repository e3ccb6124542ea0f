/*
 * Reports quiz question creation as a grouped tool result, with a title that depends on how many
 * items there are. When a destination display name is given, results are grouped by slide and the
 * group header links to that destination. When the name is null or empty, slide grouping is off
 * and the header shows only the action text.
 */
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Properties;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Quiz;

sealed class CreateQuizToolGroupedResult : QuizToolGroupedResultBase
{
    /// <summary>
    /// Optional. Null and empty are treated the same and turn off both slide grouping and the
    /// header link.
    /// </summary>
    private readonly string? destinationDisplayName;

    public CreateQuizToolGroupedResult(string? slideId, IReadOnlyList<IToolGroupedResultItem> results,
        object toolResponse, string? destinationDisplayName = null) : base(slideId, results, toolResponse)
    {
        this.destinationDisplayName = destinationDisplayName;
    }

    public override ActionType ActionType => ActionType.Creating;
    /// <summary>
    /// Uses the same test as HasDestinationName, so grouping and the header link always switch on
    /// and off together.
    /// </summary>
    public override bool UseSlideGrouping => !string.IsNullOrEmpty(destinationDisplayName);

    private bool HasDestinationName => !string.IsNullOrEmpty(destinationDisplayName);

    public override string GetToolBlockTitle(int itemCount)
    {
        // Exactly one item gets the singular title; zero or several get the plural.
        return itemCount == 1 ? Resources.QuizCreateQuestionTitle : Resources.QuizCreateQuestionsTitle;
    }

    /// <summary>
    /// The count is ignored, so every group gets the same prefix.
    /// </summary>
    public override string GetGroupHeaderActionText(int itemCount) =>
        Resources.QuizAddedToDestinationPrefix;

    public override GroupHeaderLinkModel ConfigureGroupHeader(string groupKey,
        IReadOnlyList<IToolGroupedResultItem> items, ProjectModelHelper projectModelHelper)
    {
        var action = GetGroupHeaderActionText(GetTitleItemCount(items));
        if (!HasDestinationName)
        {
            return GroupHeaderLinkModel.WithoutLink(action);
        }

        // Reached only when destinationDisplayName is non-empty, because of the check above.
        return GroupHeaderLinkModel.ForSlide(action, destinationDisplayName);
    }
}
