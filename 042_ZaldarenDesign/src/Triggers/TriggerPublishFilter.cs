/*
 * Filters a trigger list for two playback modes and leaves it alone otherwise. FilterTriggers
 * returns at once unless the service is Scrubbing, or is MP4 without HonorNextButtonNavigation. In
 * those cases it copies the list, removes the triggers that ShouldRemoveTrigger picks, and hands
 * the copy back through the ref parameter. ShouldRemoveTrigger looks only at jump-to-slide and
 * jump-to-scene actions fired by timeline-driven events: while scrubbing, only those triggers are
 * kept, and in the MP4 case, only those are dropped.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design.Triggers
{
	internal static class TriggerPublishFilter
    {
        /// <summary>
        /// The caller's list object is never modified. When filtering applies, the ref argument is
        /// replaced by a new List, so anything else holding the old list still sees every trigger.
        /// </summary>
        public static void FilterTriggers(IPlayerService service, ref IReadOnlyList<ITriggerBase> triggerList)
        {
            if (!service.Scrubbing )
            {
                if (!service.MP4 || service.HonorNextButtonNavigation )
                {
                    return;
                }
            }

            // The copy is needed because IReadOnlyList offers no RemoveAll.
            var filteredTriggers = new List<ITriggerBase>(triggerList);

            filteredTriggers.RemoveAll(trigger => ShouldRemoveTrigger(service, trigger));


            triggerList = filteredTriggers;
        }

        private static bool ShouldRemoveTrigger(IPlayerService service, ITriggerBase trigger)
        {
            // Six events count as timeline-driven. A trigger on any event outside these six never
            // counts as a timeline jump.
            var triggerIsTimelineEvent = trigger.Data.OnStringEvent == TriggerEvents.OnTimelineEvent ||
                                         trigger.Data.OnStringEvent == TriggerEvents.OnEnd ||
                                         trigger.Data.OnStringEvent == TriggerEvents.OnStart ||
                                         trigger.Data.OnStringEvent == TriggerEvents.OnAnimationComplete ||
                                         trigger.Data.OnStringEvent == TriggerEvents.OnIntersect ||
                                         trigger.Data.OnStringEvent == TriggerEvents.OnStopIntersect;
            // Scrubbing is tested first, so it takes precedence even when MP4 is also set.
            if (service.Scrubbing)
            {
                return !(trigger.Data.Action is Action.jumpToSlide or Action.jumpToScene &&
                         triggerIsTimelineEvent);
            }

            return (trigger.Data.Action is Action.jumpToScene or Action.jumpToSlide  &&
                    triggerIsTimelineEvent);
        }

    }
}
