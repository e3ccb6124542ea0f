/*
 * A single result row that holds a summary title and a list of variable usages. Its view model is
 * built by VariableUsageListItemViewModel.FromDescriptions, using the storyline and project
 * helpers from the row context.
 */
using System.Collections.Generic;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class ProjectVariablesUsageListResultItem : ToolGroupedResultItem
{
    public IReadOnlyList<VariableUsageDescription> Usages { get; }

    public ProjectVariablesUsageListResultItem(string summaryTitle, IReadOnlyList<VariableUsageDescription> usages)
        : base(isSuccess: true, shapeId: null, title: summaryTitle, description: string.Empty, ResponseType.Generation, errorMessage: null)
    {
        this.Usages = usages;
    }

    public override bool UsesAnchoredShapeTitleFormatting => false;

    public override NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context)
    {
        return VariableUsageListItemViewModel.FromDescriptions(
            this.Title,
            this.Usages,
            context.StorylineContext,
            context.ProjectModelHelper);
    }
}
