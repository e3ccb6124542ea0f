using System.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Frame;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Model.Player;

namespace Zaldaren.Design.Publish.Player
{
    /// <summary>Provides navigation commands to zaldaren output pages.</summary>
    /// <seealso cref="PlayerFileCreationHelper" />
    public static class PlayerNavigationHandlers
    {
        public static bwAction CreateNextAction(IPlayerData playerData, bwAction nextAction, bwSlideBase bwSlide, bwContent bwContent, bool disableUiOnly, string reviewModeVar = "")
        {
            // Only the Simple and SimpleOnline menu flows gate navigation; other flows get the
            // action back unchanged.
            return playerData.MenuFlow == MenuFlow.Simple || playerData.MenuFlow == MenuFlow.SimpleOnline
                ? CreateNextAction(nextAction, bwSlide, bwContent, disableUiOnly, playerData.RestrictPlayerButtons, reviewModeVar)
                : nextAction;
        }

        private static bwAction CreateNextAction(bwAction nextAction, bwSlideBase bwSlide, bwContent bwContent, bool disableUiOnly, bool disablePlayerButtons, string reviewModeVar)
        {
            // need to restrict next and swipe left (if available).
            var timelineCompletedVarName = CreateTimelineCompletedFramework(bwSlide, bwContent);

            if (disablePlayerButtons) 
            {
                // if the slide has triggers that enable/disable the Next button, then we don't trigger
                // the this action on TimelineComplete as this will conflict with intended behavior.
                var simpleRestrictNextButton = !HasTriggerThatChangesNextButtonEnabled(bwSlide);

                // Need to turn off the "next" button while the slide is playing
                var group = new bwAnd();
                // Next stays disabled only while this slide's timeline has not completed, so
                // revisiting a finished slide leaves it enabled.
                group.AddCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", timelineCompletedVarName), eValueType.var, BridgeWaterValueHelper.GetBooleanString(false), eValueType.boolean);
                // With a review-mode variable, the lock also requires review mode to be off.
                if (!string.IsNullOrEmpty(reviewModeVar)) 
                {
                    group.AddCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", reviewModeVar), eValueType.var, BridgeWaterValueHelper.GetBooleanString(false), eValueType.boolean);
                }
                var disableContinuesAction = new bwActIfThen(group);
                disableContinuesAction.AddThenAction(new bwActEnableWindowControl("next", false, false));
                disableContinuesAction.AddThenAction(new bwActEnableWindowControl("swiperight", false, false));

                var transitionInEvent = bwSlide.FindEvent(typeof(bwEvtTransitionIn), true);

                // position after the existing that sets up the control layout to avoid this getting removed by the player.
                var index = transitionInEvent.Actions?.Actions?.Select((a, i) => (int?)(a is bwActSetWindowControlLayout ? i + 1 : 0)).Max() ?? 0;

                transitionInEvent.InsertAction(index, disableContinuesAction);

                if (simpleRestrictNextButton) 
                {
                    // Re-enables Next and swipe on TimelineComplete only when no slide trigger
                    // manages the Next button itself.
                    bwSlide.FindEvent(typeof(bwEvtTimelineComplete), true).AddAction(new bwActEnableWindowControl("next", true, false));
                    bwSlide.FindEvent(typeof(bwEvtTimelineComplete), true).AddAction(new bwActEnableWindowControl("swiperight", true, false));
                }
            }

            if (disableUiOnly) 
            {
                return nextAction; // don't add the TimelineComplete wrapper when only disabling the UI.
            }

            // Navigation proceeds when either the framework's timeline-complete flag or this
            // slide's own completion variable is true.
            var orCondition = new bwOr();
            orCondition.AddCompare(eCompareOp.eq, eFrameworkVars.TIMELINE_COMPLETE.Name, eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean);
            orCondition.AddCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", timelineCompletedVarName), eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean);
            var continuesAction = new bwActIfThen(orCondition);
            continuesAction.AddThenAction(nextAction);

            return continuesAction;
        }

        /// <summary>
        /// Determines if a bwSlideBase has a trigger that changes Player's Next button enabled state.
        /// When this is the case, targeted changes are likely made to the Next button enabled state and
        /// default behavior to enable the button on TimelineComplete would be overridden in inappropriate ways.
        /// </summary>
        /// <param name="bwSlide">The object to check for a trigger that changes Player's Next button enabled state.</param>
        private static bool HasTriggerThatChangesNextButtonEnabled(bwSlideBase bwSlide)
        {
            // Stage objects, the slide itself and, for full slides, its layers are all searched.
            if (bwSlide.AllStageObjects.Any(HasTriggerThatChangesNextButtonEnabled))
            {
                return true;
            }

            if (HasTriggerThatChangesNextButtonEnabled((bwObject)bwSlide))
            {
                return true;
            }

            if (bwSlide is bwSlide slide && (slide.SlideLayers?.Any(HasTriggerThatChangesNextButtonEnabled) ?? false))
            {
                // check for any slide layer having enable/disable on next button.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines if a bwObject has a trigger that changes Player's Next button enabled state.
        /// When this is the case, targeted changes are likely made to the Next button enabled state and
        /// default behavior to enable the button on TimelineComplete would be overridden in inappropriate ways.
        /// </summary>
        /// <param name="bwObject">The object to check for a trigger that changes Player's Next button enabled state.</param>
        private static bool HasTriggerThatChangesNextButtonEnabled(bwObject bwObject)
        {
            // Collects actions from both events and action groups; Union also drops duplicate
            // references.
            var actions = (bwObject?.Events?.SelectMany(e => e?.Actions?.Actions ?? Enumerable.Empty<bwAction>()) ?? Enumerable.Empty<bwAction>())
                .Union(bwObject?.ActionGroups?.SelectMany(a => a?.Actions?.Actions ?? Enumerable.Empty<bwAction>()) ?? Enumerable.Empty<bwAction>())
                .ToList();

            return HasTriggerThatChangesNextButtonEnabled(actions);
        }

        /// <summary>
        /// Determines if a list of bwActions has a trigger that changes Player's Next button enabled state.
        /// When this is the case, targeted changes are likely made to the Next button enabled state and
        /// default behavior to enable the button on TimelineComplete would be overridden in inappropriate ways.
        /// </summary>
        /// <param name="actions">The actions to check for a trigger that changes Player's Next button enabled state.</param>
        private static bool HasTriggerThatChangesNextButtonEnabled(System.Collections.Generic.IList<bwAction> actions)
        {
            if (actions == null)
            {
                return false;
            }

            // Both frame and window control actions named "next" count, matched by exact name.
            if (actions.OfType<bwActEnableFrameControl>().Any(a => a.Name == "next")) { return true; }
            if (actions.OfType<bwActEnableWindowControl>().Any(a => a.Name == "next")) { return true; }

            // Searches nested If/Then branches and ForEach bodies recursively, so a Next change at
            // any depth is found.
            return actions.OfType<bwActIfThen>().Any(a => HasTriggerThatChangesNextButtonEnabled(a.ElseActions?.Actions) || HasTriggerThatChangesNextButtonEnabled(a.ThenActions?.Actions))
                || actions.OfType<bwActForEach>().Any(a => HasTriggerThatChangesNextButtonEnabled(a.Actions?.Actions));
        }

        public static bwAction CreatePreviousAction(IPlayerData playerData, bwObject bwObject, bwAction previousAction, bool disableUiOnly)
        {
            if (playerData.MenuFlow == MenuFlow.Simple)
            {
                if (playerData.RestrictPlayerButtons) 
                {
                    // Previous is disabled on entering the slide and is not re-enabled here.
                    bwObject.FindEvent(typeof(bwEvtTransitionIn), true).AddAction(new bwActEnableWindowControl("previous", false, false));
                }

                // With restriction active, null is returned, meaning no previous action is
                // emitted.
                if (!disableUiOnly) 
                {
                    return null;
                }

                return previousAction; // don't restrict playback
            }
            return previousAction;
        }

        private static string CreateTimelineCompletedFramework(bwObject bwObject, bwContent bwContent)
        {
            // The variable name is keyed by object Id, so each slide gets one shared variable that
            // repeated calls reuse.
            var timelineCompletedVarName = $"TimelineCompleted_{bwObject.Id}";
            if (bwContent.FindVariable(timelineCompletedVarName) == null)
            {
                bwContent.AddVariable(new bwVariable(timelineCompletedVarName, eVarType.str, BridgeWaterValueHelper.GetBooleanString(false), true));
            }

            var adjustVarAction = new bwActAdjustVar(PlayerUtils.BuildPath("_player", timelineCompletedVarName), eVarOperator.assign, eValueType.str, BridgeWaterValueHelper.GetBooleanString(true));
            var completeEvent = bwObject.FindEvent<bwEvtTimelineComplete>();

            if (completeEvent == null)
            {
                completeEvent = new bwEvtTimelineComplete
                {
                    Actions = new bwActionList
                    {
                        Actions = new System.Collections.Generic.List<bwAction>
                        {
                            adjustVarAction
                        }
                    }
                };
                bwObject.AddEvent(completeEvent);
            }
            else if (!completeEvent.Actions.Actions.OfType<bwActAdjustVar>().Any(action => action.Equals(adjustVarAction)))
            {
                completeEvent.AddAction(adjustVarAction);
            }

            return timelineCompletedVarName;
        }
    }
}
