/*
 * Turns a seek-timeline trigger into player actions. CreateAction wraps the design trigger, finds
 * the target slide and a player key relative to the owning object, then picks a private builder by
 * seek time type to make one seek action. If any of these steps yields nothing, it returns without
 * publishing. Otherwise an optional play or pause action follows the seek, and the list goes to
 * TriggerPublish.PublishConditions. The builders log and return null when a cue point or variable
 * is missing, and return null silently for the sentinel values they check.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Player;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Serilog;
using Zaldaren;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;

namespace ElbeLia.Triggers.Internal.Publish
{
    internal sealed class SeekTriggerActionPublisher : IActionPublisher
    {
        /// <summary>
        /// Builds the ITrigger wrapper that SeekTimelineHelper reads the target, time type, cue
        /// point and variable from.
        /// </summary>
        private readonly ViewModel.ITriggerWrapperFactory triggerWrapperFactory;
        private readonly ILogger logger;

        public SeekTriggerActionPublisher(ViewModel.ITriggerWrapperFactory triggerWrapperFactory, ILogger logger)
        {
            this.triggerWrapperFactory = triggerWrapperFactory;
            this.logger = logger;
        }

        public void CreateAction(IActionList actionList, IPlayerService service, ITriggerBase trigger, bwObject bwObject, object context)
        {
            // The second argument is a delegate that returns null for every input.
            ITrigger triggerWrapper = triggerWrapperFactory.Create(trigger, _ => null);
            var targetSlide = SeekTimelineHelper.GetTargetSlide(triggerWrapper);
            // A missing slide and a slide with no LegacySlide both count as an invalid target: the
            // error is logged and nothing is published.
            if (targetSlide?.LegacySlide is null)
            {
                logger.Error("Failed to publish SeekTimelineAction for trigger {TriggerGuid} because invalid target {Target} was detected.", triggerWrapper.Guid, triggerWrapper.SeekTimelineData.Target);
                return;
            }

            // Will return null if the timelines are not siblings and cant easily be referenced.
            string targetPlayerKey = TriggerPublish.GetRelativeKey(bwObject, trigger, context, targetSlide.LegacySlide);
            // Nothing is logged here, so a target that cannot be referenced is skipped silently.
            if (targetPlayerKey is null)
            {
                return;
            }

            SeekTimeType seekTimeType = SeekTimelineHelper.GetTimeType(triggerWrapper);
            // Time and Relative share CreateTimeAction, which picks the absolute, relative or
            // variable form from the seek data flags rather than from this case. Start seeks to 0
            // and End to int.MaxValue, both absolute. An unknown type throws
            // ArgumentOutOfRangeException out of CreateAction.
            bwActSeekTimeline seekAction = seekTimeType switch
            {
                SeekTimeType.Time => CreateTimeAction(triggerWrapper, service, targetPlayerKey),
                SeekTimeType.Relative => CreateTimeAction(triggerWrapper, service, targetPlayerKey),
                SeekTimeType.Cuepoint => CreateCuePointAction(triggerWrapper, targetPlayerKey),
                SeekTimeType.StartOfTimeline => new bwActSeekTimeline(eValueType.str, targetPlayerKey, 0, false),
                SeekTimeType.EndOfTimeline => new bwActSeekTimeline(eValueType.str, targetPlayerKey, int.MaxValue, false),
                var _ => throw new ArgumentOutOfRangeException(),
            };
            
            // A builder returns null after logging or on a sentinel value; the trigger then
            // publishes no actions, and PublishConditions is not called.
            if (seekAction is null)
            {
                return;
            }

            // The seek action goes first, so any play or pause action added below comes after it
            // in the list.
            var actions = new List<bwAction>
            {
                seekAction
            };

            // Check PressPlayButton condition.
            if (trigger.Data.SeekTimelineData.ModifyPlaybackState)
            {
                // Play and Pause use the same player key as the seek; any other state throws and
                // nothing is published.
                bwAction playerStateAction = trigger.Data.SeekTimelineData.PlaybackState switch
                {
                    SeekPlaybackState.Play => new bwActPlayTimeline(targetPlayerKey, eValueType.str),
                    SeekPlaybackState.Pause => new bwActPauseAnimations(targetPlayerKey, eValueType.str),
                    var _ => throw new ArgumentOutOfRangeException(),
                };
                actions.Add(playerStateAction);
            }

            // The whole list, seek first, is handed to TriggerPublish.PublishConditions together
            // with actionList, the object, the trigger and the context.
            TriggerPublish.PublishConditions(
                actions,
                service,
                bwObject,
                actionList,
                trigger,
                context);
        }

        private bwActSeekTimeline CreateCuePointAction(ITrigger triggerWrapper, string id)
        {
            // This sentinel value yields null without logging, unlike a cue point that cannot be
            // found.
            if (triggerWrapper.SeekTimelineData.CuePoint == -2147483647)
            {
                return null;
            }

            if (!SeekTimelineHelper.TryGetCuePoint(triggerWrapper, out ViewModel.ITimelineCuePoint cuePoint))
            {
                logger.Error("Failed to publish SeekTimelineAction for trigger {TriggerGuid} when Cuepoint was specified. Cuepoint {CuePoint} was not found.", triggerWrapper.Guid, triggerWrapper.SeekTimelineData.CuePoint);
                return null;
            }

            // The cue point's double Time is rounded straight to the integer position with no unit
            // conversion, unlike the absolute path, which converts seconds to milliseconds.
            int timelinePosition = cuePoint.Time.RoundToInt();
            return new bwActSeekTimeline(eValueType.str, id, timelinePosition, false);
        }

        private bwActSeekTimeline CreateTimeAction(ITrigger triggerWrapper, IPlayerService service, string id)
        {
            // A variable reference wins over relative time: with both flags set, the variable path
            // is used and the relative flag is passed into that action instead.
            if (triggerWrapper.SeekTimelineData.UseVariableReference)
            {
                return CreateVariableAction(triggerWrapper, service, id);
            }

            if (triggerWrapper.SeekTimelineData.UseRelativeTime)
            {
                return CreateRelativeTimeAction(triggerWrapper.LegacyTrigger, id);
            }

            return CreateAbsoluteTimeAction(triggerWrapper.LegacyTrigger, id);
        }

        private bwActSeekTimeline CreateVariableAction(ITrigger triggerWrapper, IPlayerService service, string id)
        {
            IVariable variable = SeekTimelineHelper.GetTargetVariable(triggerWrapper)?.LegacyVariable;
            if (variable is null)
            {
                logger.Error("Failed to publish SeekTimelineAction for trigger {TriggerGuid} when UseVariableReference was true. Variable {DataVariableGuid} was not found.", triggerWrapper.Guid, triggerWrapper.Data.VariableGuid);
                return null;
            }

            // A null or empty PropertyPath falls back to a path looked up by the variable's name
            // through the service.
            string variablePath = string.IsNullOrEmpty(variable.PropertyPath)
                ? TriggerPublish.FindVariablePath(variable.Name, service, null)
                : variable.PropertyPath;

            // The last argument comes from UseRelativeTime, so one variable action serves both
            // absolute and relative seeks, matching the false and true flags the fixed-time
            // builders pass.
            return new bwActSeekTimeline(eValueType.str, id, variablePath, triggerWrapper.SeekTimelineData.UseRelativeTime);
        }

        private static bwActSeekTimeline CreateAbsoluteTimeAction(ITriggerBase trigger, string id)
        {
            // The wizard set the PlayFrom to unassigned.
            if (trigger.Data.SeekTimelineData.TimeSeconds == -2147483646d)
            {
                return null;
            }

            // Seconds become whole milliseconds: 2.5 s gives 2500, passed with the relative flag
            // false.
            int value = TimeSpan.FromSeconds(trigger.Data.SeekTimelineData.TimeSeconds).TotalMilliseconds.RoundToInt();
            return new bwActSeekTimeline(eValueType.str, id, value, false);
        }

        private static bwActSeekTimeline CreateRelativeTimeAction(ITriggerBase trigger, string id)
        {
            // Uses the same seconds-to-milliseconds conversion as the absolute case, so 1.5 s
            // gives 1500, but flagged relative. No sentinel is checked here, so every RelativeTime
            // value publishes an action.
            int value = TimeSpan.FromSeconds(trigger.Data.SeekTimelineData.RelativeTime).TotalMilliseconds.RoundToInt();
            return new bwActSeekTimeline(eValueType.str, id, value, true);
        }
    }
}
