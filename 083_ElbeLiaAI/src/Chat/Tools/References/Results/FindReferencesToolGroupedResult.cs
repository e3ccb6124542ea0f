using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.References.Results;

/// <summary>
/// A grouped result for find_references holding one list of project references.
/// </summary>
internal sealed class FindReferencesToolGroupedResult : ToolGroupedResultBase
{
    /// <summary>
    /// This is a fixed group key, not a real slide id. All find_references output falls into this
    /// one group.
    /// </summary>
    public const string GroupSlideId = "__find_references__";

    private readonly IReadOnlyList<IToolGroupedResultItem> items;

    public FindReferencesToolGroupedResult(FindReferencesToolResponse response, IToolGroupedResultItem item)
        : base(GroupSlideId)
    {
        // Set as successful at construction. This result is built only from a completed response.
        IsSuccessful = true;
        ToolResponse = response;
        // Every result item already knows how to report its own number of matches, for example
        // "12 slides" or "5 objects". The outer "1 match" count would nearly always be wrong.
        ShowSuccessCount = false;
        // Always exactly one item: the reference list, which reports its own counts.
        items = [item];
    }

    public override IEnumerable<IToolGroupedResultItem> Results => items;
    public override ActionType ActionType => ActionType.Reading;

    /// <summary>
    /// References can span the whole project, so they are not split by slide.
    /// </summary>
    public override bool UseSlideGrouping => false;

    public override string GetToolBlockTitle(int itemCount) => Resources.FindReferencesToolViewTitle;
}
