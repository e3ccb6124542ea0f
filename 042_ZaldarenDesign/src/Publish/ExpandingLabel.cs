/*
 * Builds the player events that drive an expanding label. Rollover and rollout show or hide the
 * title or the full content, a release toggles the content, and a click outside collapses it.
 * Rollover and release first bring the triggering object to the front.
 */
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Reusable Expanding Label interactions
    /// </summary>
    public static class ExpandingLabel
    {
        public static bwEvtRollover CreateRolloverEvent(string expandingLabelId, bool showContentOnHover)
        {
            var rollover = new bwEvtRollover();
            BringToFront(rollover);
            // When showContentOnHover is true, hovering shows the full content; otherwise it shows
            // only the title. Rollout uses the matching hide action, so both events must be
            // created with the same flag.
            rollover.AddAction(new bwActObjectAction(showContentOnHover ? "showcomplete" : "showtitle", expandingLabelId, eValueType.str));
            return rollover;
        }

        public static bwEvtRollout CreateRolloutEvent(string expandingLabelId, bool showContentOnHover)
        {
            var rollout = new bwEvtRollout();
            rollout.AddAction(new bwActObjectAction(showContentOnHover ? "hidecomplete" : "hidetitle", expandingLabelId, eValueType.str));
            return rollout;
        }

        public static bwEvtRelease CreateReleaseEvent(string expandingLabelId)
        {
            var release = new bwEvtRelease();
            CreateToggleContentActions(release, expandingLabelId);
            return release;
        }

        public static bwEvtClickOutside CreateClickOutsideEvent()
        {
            var clickOutside = new bwEvtClickOutside();
            // The label hides only when its Expanded variable equals true, and the action targets
            // "_this" rather than an id, so it acts on whatever object carries the event.
            var ifThen = new bwActIfThen(new bwCompare(eCompareOp.eq, "Expanded", eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean));
            ifThen.AddThenAction(new bwActObjectAction("hidecomplete", "_this", eValueType.str));
            clickOutside.AddAction(ifThen);
            return clickOutside;
        }

        public static void CreateToggleContentActions(IActionList actionList, string expandingLabelId)
        {
            // Bring-to-front is added ahead of the toggle, so it comes first in the action list.
            BringToFront(actionList);
            actionList.AddAction(new bwActObjectAction("togglecontent", expandingLabelId, eValueType.str));
        }

        private static void BringToFront(IActionList actionList)
        {
            actionList.AddAction(new bwActBringToFront("_this", eValueType.str));
        }
    }
}
