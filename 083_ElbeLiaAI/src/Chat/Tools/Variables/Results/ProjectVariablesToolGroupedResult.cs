/*
 * Groups per-variable result items under one fixed group id and shows them as a single modifying
 * tool block. The block is not grouped by slide and collapses after ten items. The title comes
 * from a resource string and is the same for any item count.
 */
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Properties;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Variables.Results;

internal sealed class ProjectVariablesToolGroupedResult : ToolGroupedResultBase
{
    /// <summary>
    /// A fixed id passed to the base in place of a real slide id, so every variables result shares
    /// this one group.
    /// </summary>
    public const string GroupSlideId = "__project_variables__";

    public IList<IToolGroupedResultItem> VariableResults { get; }

    public override IEnumerable<IToolGroupedResultItem> Results => VariableResults;

    public override ActionType ActionType => ActionType.Modifying;

    public override bool UseSlideGrouping => false;

    public override int CollapsedItemLimit => 10;

    public override string? GetToolBlockTitle(int itemCount) => Resources.ProjectVariablesToolViewTitle;

    public ProjectVariablesToolGroupedResult(
        ProjectVariablesToolResponse response,
        IReadOnlyList<IToolGroupedResultItem> items,
        bool showSuccessCount = true)
        : base(GroupSlideId)
    {
        IsSuccessful = true;
        ToolResponse = response;
        ShowSuccessCount = showSuccessCount;
        // An input that is already a List is used as is, and so stays shared with the caller; any
        // other list is copied into a new List.
        VariableResults = items as List<IToolGroupedResultItem> ?? [.. items];
    }
}
