/*
 * Wraps the per-slide rows into the grouped tool result for the given slide ID and exposes the
 * same list as its displayed items. It turns off slide grouping, collapses after ten items and
 * uses one fixed title whatever the item count.
 */
using ElbeLia.AI.Chat.Tools;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.QuestionSettings.Results;

internal class QuestionSettingsToolGroupedResult : ToolGroupedResultBase
{
    public QuestionSettingsToolGroupedResult(
        bool isSuccessful,
        object toolResponse,
        string? slideId,
        IList<QuestionSettingsResultItem> settingsResults)
        : base(slideId)
    {
        IsSuccessful = isSuccessful;
        ToolResponse = toolResponse;
        SettingsResults = settingsResults;
    }

    public IList<QuestionSettingsResultItem> SettingsResults { get; }

    public override IEnumerable<IToolGroupedResultItem> Results => SettingsResults;

    public override ActionType ActionType => ActionType.Modifying;
    public override bool UseSlideGrouping => false;
    public override int CollapsedItemLimit => 10;

    public override string GetToolBlockTitle(int itemCount)
    {
        return Properties.Resources.QuestionSettingsTitle;
    }
}
