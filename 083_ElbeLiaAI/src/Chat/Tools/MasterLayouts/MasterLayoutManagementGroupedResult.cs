using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.MasterLayouts;

/// <summary>
/// Groups the master and layout changes of one batch for the chat as one block under the batch's
/// title, not grouped per slide.
/// </summary>
internal sealed class MasterLayoutManagementGroupedResult : ToolGroupedResultBase
{
    private readonly string groupTitle;

    public MasterLayoutManagementGroupedResult(
        bool isSuccess,
        object toolResponse,
        ActionType actionType,
        string groupTitle,
        IList<MasterLayoutModificationResultItem> modificationResults)
        : base(null)
    {
        IsSuccessful = isSuccess;
        ToolResponse = toolResponse;
        ActionType = actionType;
        this.groupTitle = groupTitle;
        ModificationResults = modificationResults;
    }

    public IList<MasterLayoutModificationResultItem> ModificationResults { get; }

    public override IEnumerable<IToolGroupedResultItem> Results => ModificationResults;

    public override ActionType ActionType { get; }

    public override bool UseSlideGrouping => false;

    public override string? GetToolBlockTitle(int itemCount) => groupTitle;

    public override string? GetGroupHeaderActionText(int itemCount) => groupTitle;
}
