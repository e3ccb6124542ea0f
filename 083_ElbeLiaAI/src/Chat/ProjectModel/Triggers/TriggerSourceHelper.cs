/*
 * Copies a TriggerModel's source and its per-event shape lists onto a trigger's Data.
 * ApplySourceId sends player-button ids to ApplyPlayerButtonSource, which sets a frame action
 * guid, a navigation state and a slide-key extended source. Any other id clears the frame action
 * and is stored as an extended source. Each event applier reads the event already held in
 * trigger.Data.OnStringEvent, so that event must be set before the call for its list to be kept.
 * The appliers resolve shape ids to guids on the given slide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Model.Player;
using ElbeLia.AI.Chat.Tools.Triggers;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers
{
    /// <summary>
    /// Applies trigger source identity — native frame actions or extended sources — and the shape lists of trigger events.
    /// </summary>
    internal static class TriggerSourceHelper
    {
        internal static void ApplySourceId(TriggerModel triggerModel, ITriggerBase trigger, ISlideBase slideBase, ProjectModelHelper projectModelHelper)
        {
            // A null or empty SourceId leaves the trigger's current source as it is.
            if (string.IsNullOrEmpty(triggerModel.SourceId))
            {
                return;
            }

            if (EditTriggerConventions.PlayerButtons.IsSourceId(triggerModel.SourceId))
            {
                ApplyPlayerButtonSource(trigger, slideBase, triggerModel.SourceId, projectModelHelper);
                return;
            }

            // A non-button source clears the frame action guid so the trigger no longer points at
            // a player button. The raw id then becomes the extended source.
            trigger.Data.FrameActionGuid = Guid.Empty;
            projectModelHelper.SetTriggerSourceExtended(trigger, triggerModel.SourceId, null);
        }

        internal static void ApplyClickOutside(TriggerModel triggerModel, ITriggerBase trigger, ISlideBase slideBase, ProjectModelHelper projectModelHelper)
        {
            if (slideBase == null)
            {
                return;
            }

            // If the event is not the case-insensitive click-outside event, stale guids from an
            // earlier event type are cleared.
            if (!string.Equals(trigger.Data.OnStringEvent, "OnClicksOutSide", StringComparison.OrdinalIgnoreCase))
            {
                trigger.Data.ClickOutSideObjectGuids.Clear();
                return;
            }

            // A null list means the model said nothing, so the current guids are kept. An empty
            // array, handled next, explicitly clears them.
            if (triggerModel.ClickOutsideShapeIds == null)
            {
                return;
            }

            if (triggerModel.ClickOutsideShapeIds.Length == 0)
            {
                trigger.Data.ClickOutSideObjectGuids.Clear();
                return;
            }

            // Blank ids are skipped and the rest are trimmed. An id that doesn't resolve on the
            // slide becomes Guid.Empty and is filtered out. For example, ["  a ", "", "x"] where
            // only "a" exists yields just a's guid.
            var guidList = triggerModel.ClickOutsideShapeIds
                .Where(id => !string.IsNullOrWhiteSpace(id))
                .Select(id => projectModelHelper.TryGetShapeOnSlide(slideBase, id.Trim(), out var shape, out var _)
                    ? shape.Guid
                    : Guid.Empty)
                .Where(guid => guid != Guid.Empty)
                .ToList();

            // The existing list is replaced, not merged.
            trigger.Data.ClickOutSideObjectGuids.Clear();
            trigger.Data.ClickOutSideObjectGuids.AddRange(guidList);
        }

        internal static void ApplyIntersectObjects(TriggerModel triggerModel, ITriggerBase trigger, ISlideBase slideBase, ProjectModelHelper projectModelHelper)
        {
            if (slideBase == null)
            {
                return;
            }

            if (!string.Equals(trigger.Data.OnStringEvent, "OnIntersect", StringComparison.OrdinalIgnoreCase))
            {
                trigger.Data.IntersectObjectGuids.Clear();
                return;
            }

            // Uses the same null, empty and resolve rules as the click-outside list, through the
            // shared helper.
            ApplyShapeGuidList(triggerModel.IntersectObjectIds, slideBase, projectModelHelper,
                trigger.Data.IntersectObjectGuids);
        }

        internal static void ApplyStopIntersectObjects(TriggerModel triggerModel, ITriggerBase trigger, ISlideBase slideBase, ProjectModelHelper projectModelHelper)
        {
            if (slideBase == null)
            {
                return;
            }

            if (!string.Equals(trigger.Data.OnStringEvent, "OnStopIntersect", StringComparison.OrdinalIgnoreCase))
            {
                trigger.Data.StopIntersectObjectGuids.Clear();
                return;
            }

            ApplyShapeGuidList(triggerModel.StopIntersectObjectIds, slideBase, projectModelHelper,
                trigger.Data.StopIntersectObjectGuids);
        }

        internal static void ApplyHoverObjects(TriggerModel triggerModel, ITriggerBase trigger, ISlideBase slideBase, ProjectModelHelper projectModelHelper)
        {
            if (slideBase == null)
            {
                return;
            }

            if (!string.Equals(trigger.Data.OnStringEvent, "OnHover", StringComparison.OrdinalIgnoreCase))
            {
                trigger.Data.HoverObjectGuids.Clear();
                return;
            }

            ApplyShapeGuidList(triggerModel.HoverObjectIds, slideBase, projectModelHelper,
                trigger.Data.HoverObjectGuids);
        }

        internal static void ApplyDropObjects(TriggerModel triggerModel, ITriggerBase trigger, ISlideBase slideBase, ProjectModelHelper projectModelHelper)
        {
            if (slideBase == null)
            {
                return;
            }

            if (!string.Equals(trigger.Data.OnStringEvent, "OnDrop", StringComparison.OrdinalIgnoreCase))
            {
                trigger.Data.DropObjectGuids.Clear();
                return;
            }

            ApplyShapeGuidList(triggerModel.DropObjectIds, slideBase, projectModelHelper,
                trigger.Data.DropObjectGuids);
        }

        /// <summary>
        /// Null leaves targetGuids untouched and empty clears it. Otherwise the list is replaced
        /// with the guids that resolve, in input order, with duplicates kept.
        /// </summary>
        private static void ApplyShapeGuidList(
            string[] shapeIds,
            ISlideBase slideBase,
            ProjectModelHelper projectModelHelper,
            List<Guid> targetGuids)
        {
            if (shapeIds == null)
            {
                return;
            }

            if (shapeIds.Length == 0)
            {
                targetGuids.Clear();
                return;
            }

            var guidList = shapeIds
                .Where(id => !string.IsNullOrWhiteSpace(id))
                .Select(id => projectModelHelper.TryGetShapeOnSlide(slideBase, id.Trim(), out var shape, out var _)
                    ? shape.Guid
                    : Guid.Empty)
                .Where(guid => guid != Guid.Empty)
                .ToList();

            targetGuids.Clear();
            targetGuids.AddRange(guidList);
        }

        private static void ApplyPlayerButtonSource(
            ITriggerBase trigger,
            ISlideBase slideBase,
            string sourceId,
            ProjectModelHelper projectModelHelper)
        {
            // Every id other than a case-insensitive "NextButton" maps to the previous-button
            // guid. ApplySourceId calls this only for ids that PlayerButtons.IsSourceId accepts.
            Guid frameActionGuid = string.Equals(
                sourceId,
                "NextButton",
                StringComparison.OrdinalIgnoreCase)
                ? TriggerCollection.nextbuttonTriggerGuid
                : TriggerCollection.PrevButtonTriggerGuid;

            trigger.Data.FrameActionGuid = frameActionGuid;

            // Navigation state is set only when the root slide implements
            // INavigationConfiguration. It takes the first item of the next or previous tuple to
            // match the chosen button.
            if (slideBase?.RootSlide is INavigationConfiguration navigationConfiguration)
            {
                trigger.Data.NavigationState = frameActionGuid == TriggerCollection.nextbuttonTriggerGuid
                    ? navigationConfiguration.GetNextNav().Item1
                    : navigationConfiguration.GetPreviousNav().Item1;
            }

            // The root slide's key is preferred, falling back to the slide's own key. If neither
            // exists, no extended source is written, but the frame action guid set above still
            // stands.
            var slideKey = slideBase?.RootSlide?.UniqueKey ?? slideBase?.UniqueKey;
            if (!string.IsNullOrEmpty(slideKey))
            {
                projectModelHelper.SetTriggerSourceExtended(trigger, slideKey, null);
            }
        }
    }
}
