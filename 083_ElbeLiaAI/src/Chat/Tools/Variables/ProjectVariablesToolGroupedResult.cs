/*
 * Wraps the project-variables rows in a single grouped block. That block has a fixed title and no
 * grouping by slide.
 */
using System.Collections.Generic;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Triggers;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Tools.Variables;

/// <summary>
/// Grouped UI for <see cref="ProjectVariablesTool"/>: List and Create return one block with a shared title (no per-row header).
/// </summary>
internal sealed class ProjectVariablesToolGroupedResult : ToolGroupedResultBase
{
    /// <summary>
    /// This constant is used as the group key in place of a slide id, so all rows of the tool share
    /// one group.
    /// </summary>
    public const string GroupSlideId = "__project_variables__";

    public IList<IToolGroupedResultItem> VariableResults { get; }

    public override IEnumerable<IToolGroupedResultItem> Results => this.VariableResults;

    public override ActionType ActionType => ActionType.Modifying;

    public override bool UseSlideGrouping => false;

    public override int CollapsedItemLimit => 10;

    public ProjectVariablesToolGroupedResult(
        ProjectVariablesToolPayload payload,
        IReadOnlyList<IToolGroupedResultItem> items,
        bool showSuccessCount = true)
        : base(GroupSlideId)
    {
        // The block is always marked successful. Per-row outcomes live in the items themselves.
        this.IsSuccessful = true;
        this.ToolResponse = payload;
        this.ShowSuccessCount = showSuccessCount;
        // An items list that is already a List is kept as it is. Any other read-only list is
        // copied into a new List.
        this.VariableResults = items as List<IToolGroupedResultItem> ?? [.. items];
    }

    public override string GetToolBlockTitle(int itemCount)
    {
        // The title ignores itemCount, so one row and many rows read the same.
        return Resources.ProjectVariablesToolViewTitle;
    }
}
