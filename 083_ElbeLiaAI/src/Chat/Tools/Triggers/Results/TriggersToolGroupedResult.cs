/*
 * Wraps the trigger tool results for one slide and decides how chat shows them as a group. The
 * constructor settles once whether the group counts as creating or modifying. That choice then
 * selects the ActionType and the singular or plural block title. ConfigureGroupHeader adds a
 * navigation link to the trigger only when the group has exactly one successful result whose
 * trigger still resolves on the slide named by the group key.
 */
using Design = Zaldaren.Design;
using System.Linq;
using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Tools.Triggers.Results;

/// <summary>
/// Groups trigger tool results by slide and tailors group headers to trigger create vs edit.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal sealed class TriggersToolGroupedResult : ToolGroupedResultBase
{
    /// <summary>
    /// True only for a non-empty list whose non-null results are all Generation responses; a single
    /// result of another type, or an empty list, makes the group modifying.
    /// </summary>
    private readonly bool creatingTriggers;

    public IList<TriggerToolResult> TriggerResults { get; }

    public override IEnumerable<IToolGroupedResultItem> Results => TriggerResults;

    public override ActionType ActionType => creatingTriggers
        ? ActionType.Creating
        : ActionType.Modifying;

    public TriggersToolGroupedResult(
        bool isSuccessful,
        object? toolResponse,
        string slideId,
        IList<TriggerToolResult> triggerToolResults)
        : base(slideId)
    {
        IsSuccessful = isSuccessful;
        ToolResponse = toolResponse;
        TriggerResults = triggerToolResults;
        creatingTriggers = IsCreatingOnly(triggerToolResults);
    }

    public override string GetToolBlockTitle(int itemCount)
    {
        if (creatingTriggers)
        {
            return itemCount == 1
                ? Properties.Resources.CreatingTriggerTitle
                : Properties.Resources.CreatingTriggersTitle;
        }

        return itemCount == 1
            ? Properties.Resources.EditingTriggerTitle
            : Properties.Resources.EditingTriggersTitle;
    }

    public override int GetTitleItemCount(IReadOnlyList<IToolGroupedResultItem> items)
    {
        // A null list counts as zero items, which then selects the plural title.
        return items?.Count ?? 0;
    }

    public override GroupHeaderLinkModel ConfigureGroupHeader(
        string groupKey,
        IReadOnlyList<IToolGroupedResultItem> items,
        Chat.ProjectModel.ProjectModelHelper projectModelHelper)
    {
        int titleItemCount = GetTitleItemCount(items);
        string actionText = GetGroupHeaderActionText(titleItemCount);
        List<TriggerToolResult> successfulResults = items.OfType<TriggerToolResult>()
            .Where(r => r.IsSuccess)
            .ToList();

        // With zero or several successes there is no single trigger to link, so only the action
        // text is shown.
        if (successfulResults.Count != 1)
        {
            return GroupHeaderLinkModel.WithoutLink(actionText);
        }

        Zaldaren.Design.ISlideBase slideBase = projectModelHelper.GetSlideBaseFromId(groupKey, includeSlideMaster: false);
        Zaldaren.Design.Triggers.ITriggerBase trigger = slideBase != null
            ? projectModelHelper.GetTriggerFromId(successfulResults[0].ShapeId, slideBase)
            : null;

        if (trigger == null)
        {
            return GroupHeaderLinkModel.WithoutLink(actionText);
        }

        // Falls back to the result's own title when the formatter returns null, for example for a
        // trigger host it does not handle.
        string triggerTitle = TriggerDisplayTextFormatter.GetShortTitle(trigger, includeLayerName: true)
            ?? successfulResults[0].Title;

        return GroupHeaderLinkModel.ForTrigger(
            actionText,
            triggerTitle,
            trigger.Guid,
            Variables.TriggerNavigationMarkdownBuilder.GetNavigationContextId(trigger));
    }

    private static bool IsCreatingOnly(IList<TriggerToolResult> triggerToolResults)
    {
        List<TriggerToolResult> results = (triggerToolResults ?? new List<TriggerToolResult>())
            .Where(r => r != null)
            .ToList();

        return results.Count > 0 && results.All(r => r.ResponseType == Analytics.ResponseType.Generation);
    }
}
