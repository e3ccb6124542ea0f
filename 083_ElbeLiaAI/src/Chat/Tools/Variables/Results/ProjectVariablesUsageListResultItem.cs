/*
 * Grouped tool result that lists the project references where variables are used, under a summary
 * title; its row view model is built from the title and those usages, together with the row
 * context's storyline context and project model helper.
 */
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.References;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Variables.Results;

internal sealed class ProjectVariablesUsageListResultItem : ToolGroupedResultItem
{
    public IReadOnlyList<ProjectReference> Usages { get; }

    /// <summary>
    /// Passes a fixed Generation response type to the base, so every instance reports that same
    /// type.
    /// </summary>
    public ProjectVariablesUsageListResultItem(string summaryTitle, IReadOnlyList<ProjectReference> usages)
        : base(true, null, summaryTitle, string.Empty, ResponseType.Generation)
    {
        Usages = usages;
    }

    public override bool UsesAnchoredShapeTitleFormatting => false;

    public override NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context)
    {
        return ProjectReferenceListItemViewModel.FromDescriptions(
            Title,
            Usages,
            context.StorylineContext,
            context.ProjectModelHelper);
    }
}
