/*
 * Turns the per-trigger outcomes of one tool call into a grouped result block. The constructor
 * stores the trigger rows and decides once whether the whole call counts as creating or modifying.
 * That flag then picks both the action type and the singular or plural block title.
 * ConfigureGroupHeader resolves the group key to a slide through ProjectModelHelper, and adds a
 * navigation link only when exactly one successful trigger can be found on that slide.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Tools.Variables;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.Tools.Triggers
{
    internal sealed class TriggersToolGroupedResult : ToolGroupedResultBase
    {
        /// <summary>
        /// Set only in the constructor from IsCreatingOnly. Later changes to the TriggerResults
        /// list do not update it.
        /// </summary>
        private readonly bool creatingTriggers;

        public IList<TriggerToolResult> TriggerResults { get; }

        public override IEnumerable<IToolGroupedResultItem> Results => this.TriggerResults;

        public override ActionType ActionType => this.creatingTriggers ? ActionType.Creating : ActionType.Modifying;

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggersToolGroupedResult"/> class.
        /// </summary>
        /// <param name="isSuccessful">Indicates if the result is successful.</param>
        /// <param name="toolResponse">The tool response.</param>
        /// <param name="slideId">The slide ID.</param>
        /// <param name="triggerToolResults">The trigger results.</param>
        public TriggersToolGroupedResult(bool isSuccessful, object toolResponse, string? slideId, IList<TriggerToolResult> triggerToolResults)
            : base(slideId)
        {
            this.IsSuccessful = isSuccessful;
            this.ToolResponse = toolResponse;
            // The list is stored as the same reference the caller passed in, not a copy.
            this.TriggerResults = triggerToolResults;
            this.creatingTriggers = IsCreatingOnly(triggerToolResults);
        }

        public override string GetToolBlockTitle(int itemCount)
        {
            if (this.creatingTriggers)
            {
                // Any count other than 1 uses the plural title, including 0.
                return itemCount == 1 ? Resources.CreatingTriggerTitle : Resources.CreatingTriggersTitle;
            }

            return itemCount == 1 ? Resources.EditingTriggerTitle : Resources.EditingTriggersTitle;
        }

        public override int GetTitleItemCount(IReadOnlyList<IToolGroupedResultItem> items)
        {
            if (items is null)
            {
                return 0;
            }

            return items.Count;
        }

        public override GroupHeaderLinkModel? ConfigureGroupHeader(string groupKey, IReadOnlyList<IToolGroupedResultItem> items, ProjectModelHelper projectModelHelper)
        {
            // A null items list gives a count of 0 rather than throwing.
            string action = this.GetGroupHeaderActionText(this.GetTitleItemCount(items));
            var successfulTriggers = items.OfType<TriggerToolResult>()
                .Where(r => r.IsSuccess)
                .ToList();

            // Zero or several successful rows get plain header text, because a single link could
            // not stand for all of them. Failed rows are ignored here even when they are the only
            // ones.
            if (successfulTriggers.Count != 1)
            {
                return GroupHeaderLinkModel.WithoutLink(action);
            }

            ISlideBase? slide = projectModelHelper.GetSlideBaseFromId(groupKey);
            // The trigger is looked up on the slide named by the group key, so a stale or unknown
            // key, or a trigger that no longer exists, drops back to plain text.
            ITriggerBase? trigger = slide is null ? null : projectModelHelper.GetTriggerFromId(successfulTriggers[0].ShapeId, slide);
            if (trigger is null)
            {
                return GroupHeaderLinkModel.WithoutLink(action);
            }

            return GroupHeaderLinkModel.ForTrigger(
                action,
                TriggerDisplayTextFormatter.GetShortTitle(trigger) ?? successfulTriggers[0].Title,
                trigger.Guid,
                TriggerNavigationMarkdownBuilder.GetNavigationContextId(trigger));
        }

        private static bool IsCreatingOnly(IList<TriggerToolResult> triggerToolResults)
        {
            // A null list is treated as empty, and null entries are skipped before any check.
            var results = (triggerToolResults ?? [])
                .Where(r => r is not null)
                .ToList();

            // True only when at least one row is left and every row is a Generation response. For
            // example, [Generation, Update] yields false, so the block reads as editing. An empty
            // list also yields false.
            return results.Count > 0 && results.All(r => r.ResponseType == ResponseType.Generation);
        }
    }
}
