/*
 * Holds the master items and the tool response as a grouped result under a fixed group id, with
 * slide grouping turned off.
 */
using System.Collections.Generic;
using Zaldaren.Design.Properties;
using ElbeLia.AI.Chat.Tools;

namespace ElbeLia.AI.Chat.Tools.Navigation.Results;

internal sealed class NavigationLinksTestToolGroupedResult : ToolGroupedResultBase
{
    public const string GroupSlideId = "__navigation_links_test__";

    private readonly IReadOnlyList<IToolGroupedResultItem> items;

    public override IEnumerable<IToolGroupedResultItem> Results => items;

    public override ActionType ActionType => ActionType.Modifying;

    public override bool UseSlideGrouping => false;

    public override int CollapsedItemLimit => 10;

    public NavigationLinksTestToolGroupedResult(IReadOnlyList<IToolGroupedResultItem> items, object response)
        : base(GroupSlideId)
    {
        this.items = items;
        // Success is set without any check because Execute returns its failure result before this
        // type is ever built.
        IsSuccessful = true;
        ToolResponse = response;
        ShowSuccessCount = false;
    }

    /// <summary>
    /// Every block gets the same title, whatever the item count.
    /// </summary>
    public override string GetToolBlockTitle(int itemCount)
    {
        return Resources.SlideMaster;
    }
}
