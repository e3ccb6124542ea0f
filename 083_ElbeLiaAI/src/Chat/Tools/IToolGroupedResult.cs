using ElbeLia.AI.Chat.ProjectModel;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// A tool result shown as a block of rows, optionally grouped by slide, with a header and a
/// collapsible list.
/// </summary>
internal interface IToolGroupedResult : IToolResult
{
    string SlideId { get; }
    IEnumerable<IToolGroupedResultItem> Results { get; }
    ActionType ActionType { get; }

    /// <summary>
    /// When false, rows are not split into per-slide groups.
    /// </summary>
    bool UseSlideGrouping { get; }

    /// <summary>Max rows when group is long and not expanded (default 10; created-slides blocks use 5).</summary>
    int CollapsedItemLimit { get; }

    /// <summary>
    /// Controls whether the block shows how many items succeeded.
    /// </summary>
    bool ShowSuccessCount { get; }
    bool ShowStagePreview { get; }

    /// <summary>
    /// Title text for the tool block with <paramref name="itemCount"/> items (full block title, not group header).
    /// </summary>
    string GetToolBlockTitle(int itemCount);

    /// <summary>
    /// Text after "View Stage" / "Close Stage" on the group header (singular/plural mapping).
    /// Tools return feedback-specific strings here; the view appends any " for [link]" segment.
    /// </summary>
    string GetGroupHeaderActionText(int itemCount);

    /// <summary>
    /// Number of items represented by the tool block title (e.g. both summary features count as one for CreateSummaryContent).
    /// </summary>
    int GetTitleItemCount(IReadOnlyList<IToolGroupedResultItem> items);

    /// <summary>
    /// Configures the ViewModel for group header link display — the inline segment ("for [link]")
    /// appended after "View Stage" / "Create Stage" / "Close Stage" in the action link.
    /// Tools return their specific link model here (e.g. question positions for feedback).
    /// Called immediately prior to fetching row ViewModels for any given group.
    /// </summary>
    GroupHeaderLinkModel ConfigureGroupHeader(string groupKey, IReadOnlyList<IToolGroupedResultItem> items, ProjectModelHelper projectModelHelper);
}
