/*
 * Wraps a list of project references as one item of a grouped tool result. The summary title, the
 * references and the inline-details flag are stored at construction. Each call to
 * CreateRowViewModel passes them, along with the Storyline context and project model helper from
 * the row context, to ProjectReferenceListItemViewModel.FromDescriptions.
 */
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.References.Results;

/// <summary>
/// Renders a list of project references inside a grouped tool result.
/// </summary>
internal sealed class ProjectReferenceListResultItem : ToolGroupedResultItem
{
    /// <summary>
    /// The base always receives true, the summary title, an empty string and
    /// ResponseType.Generation.
    /// </summary>
    public ProjectReferenceListResultItem(string summaryTitle, IReadOnlyList<ProjectReference> references,
        bool showDetailsInline = false) :
        base(true, null, summaryTitle, string.Empty, ResponseType.Generation, null)
    {
        References = references;
        ShowDetailsInline = showDetailsInline;
    }

    public IReadOnlyList<ProjectReference> References { get; }
    public bool ShowDetailsInline { get; }

    public override bool UsesAnchoredShapeTitleFormatting => false;

    public override NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context)
    {
        // A new view model is built on every call; nothing is cached between rows.
        return ProjectReferenceListItemViewModel.FromDescriptions(Title, References, context.StorylineContext,
            context.ProjectModelHelper, ShowDetailsInline);
    }
}
