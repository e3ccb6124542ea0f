using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.AI.Chat.Tools.Triggers;

/// <summary>
/// Centralized rules for safe trigger editing.
/// Defines which UI targets and trigger actions are valid in simple mode.
/// </summary>
internal static class EditTriggerConventions
{
    // ───────────────────────────────────────────────────
    //  Readable aliases for player buttons resolved by GUID.
    // ───────────────────────────────────────────────────
    internal static class PlayerButtons
    {
        public const string Next = "NextButton";
        public const string Previous = "PreviousButton";
        public const string Submit = "SubmitButton";

        /// <summary>
        /// Lookup ignores case, so "nextbutton" and "NextButton" resolve to the same GUID.
        /// </summary>
        private static readonly Dictionary<string, Guid> TargetIdToGuid = new(StringComparer.OrdinalIgnoreCase)
        {
            [Next] = Zaldaren.Design.Triggers.TriggerCollection.nextbuttonTriggerGuid,
            [Previous] = Zaldaren.Design.Triggers.TriggerCollection.PrevButtonTriggerGuid,
            [Submit] = Zaldaren.Design.Triggers.TriggerCollection.submitbuttonTriggerGuid
        };

        /// <summary>
        /// Built by inverting TargetIdToGuid, so ToDictionary throws at type initialization if two
        /// aliases ever share a GUID.
        /// </summary>
        private static readonly Dictionary<Guid, string> GuidToTargetId = TargetIdToGuid
            .ToDictionary(pair => pair.Value, pair => pair.Key);

        /// <summary>
        /// Only Next and Previous count as sources; Submit resolves as a target but is rejected
        /// here.
        /// </summary>
        internal static bool IsSourceId(string sourceId) =>
            string.Equals(sourceId, Next, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(sourceId, Previous, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// A null targetId makes ContainsKey throw ArgumentNullException, unlike the string.Equals
        /// checks elsewhere, which just return false.
        /// </summary>
        internal static bool IsTargetId(string targetId) =>
            TargetIdToGuid.ContainsKey(targetId);

        internal static bool TryGetPlayerButtonGuid(string targetId, out Guid playerButtonGuid) =>
            TargetIdToGuid.TryGetValue(targetId, out playerButtonGuid);

        /// <summary>
        /// Returns null for any GUID that is not one of the three player buttons, including
        /// Guid.Empty.
        /// </summary>
        internal static string GetTargetIdFromPlayerButtonGuid(Guid playerButtonGuid) =>
            GuidToTargetId.TryGetValue(playerButtonGuid, out var targetId) ? targetId : null;
    }

    // ───────────────────────────────────────────────────
    //  Relative navigation helpers reused by trigger entries and triggerable actions.
    // ───────────────────────────────────────────────────
    internal static class SlideNavigation
    {
        public const string Next = "NextSlide";
        public const string Previous = "PreviousSlide";

        internal static bool IsRelativeTargetId(string targetId) =>
            string.Equals(targetId, Next, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(targetId, Previous, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Returns false with ActionSubType.Specific for anything other than the two aliases, including
        /// null.
        /// </summary>
        internal static bool TryGetActionSubType(string targetId, out ActionSubType actionSubType)
        {
            if (string.Equals(targetId, Next, StringComparison.OrdinalIgnoreCase))
            {
                actionSubType = ActionSubType.JumpToNext;
                return true;
            }

            if (string.Equals(targetId, Previous, StringComparison.OrdinalIgnoreCase))
            {
                actionSubType = ActionSubType.JumpToPrevious;
                return true;
            }

            actionSubType = ActionSubType.Specific;
            return false;
        }
    }

    // ───────────────────────────────────────────────────
    //  Print actions expose readable aliases for "this" and "current" slide
    //  while still storing the literal Me / CurrentSlide values.
    // ───────────────────────────────────────────────────
    internal static class PrintSlideTargets
    {
        public const string ThisSlide = "ThisSlide";
        public const string CurrentSlide = "CurrentSlide";

        internal static bool IsSpecialTargetId(string targetId) =>
            string.Equals(targetId, ThisSlide, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(targetId, CurrentSlide, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// ThisSlide gives ActionSubType.Me and an unknown alias Specific; callers must use the
        /// return value, not the out value, to tell a match apart.
        /// </summary>
        internal static bool TryGetActionSubType(string targetId, out ActionSubType actionSubType)
        {
            if (string.Equals(targetId, ThisSlide, StringComparison.OrdinalIgnoreCase))
            {
                // "ThisSlide" is stored as the literal Me value, not as a dedicated subtype.
                actionSubType = ActionSubType.Me;
                return true;
            }

            if (string.Equals(targetId, CurrentSlide, StringComparison.OrdinalIgnoreCase))
            {
                actionSubType = ActionSubType.CurrentSlide;
                return true;
            }

            actionSubType = ActionSubType.Specific;
            return false;
        }
    }

    // ───────────────────────────────────────────────────
    //  Relative scene navigation mirrors the existing slide-navigation pattern.
    // ───────────────────────────────────────────────────
    internal static class SceneNavigation
    {
        public const string Next = "NextScene";
        public const string Previous = "PreviousScene";

        internal static bool IsRelativeTargetId(string targetId) =>
            string.Equals(targetId, Next, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(targetId, Previous, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Maps to the same Next/Previous subtypes as slide navigation, so the action itself, not
        /// the subtype, separates scene jumps from slide jumps.
        /// </summary>
        internal static bool TryGetActionSubType(string targetId, out ActionSubType actionSubType)
        {
            if (string.Equals(targetId, Next, StringComparison.OrdinalIgnoreCase))
            {
                actionSubType = ActionSubType.JumpToNext;
                return true;
            }

            if (string.Equals(targetId, Previous, StringComparison.OrdinalIgnoreCase))
            {
                actionSubType = ActionSubType.JumpToPrevious;
                return true;
            }

            actionSubType = ActionSubType.Specific;
            return false;
        }
    }

    // ───────────────────────────────────────────────────
    //  Writer-friendly special detections.
    // ───────────────────────────────────────────────────
    internal static class RestoreOnMouseLeave
    {
        /// <summary>
        /// The actions a hover can undo when the pointer leaves (as the trigger model describes the
        /// option); other actions never get the restore option.
        /// </summary>
        private static readonly HashSet<Action> SupportedActions =
        [
            Action.changeShapeState,
            Action.showSubSlide,
            Action.hideSubSlide,
            Action.playMedia,
            Action.pauseMedia,
            Action.stopMedia,
            Action.PauseTimeline,
            Action.ResumeTimeline
        ];

        internal static bool SupportsAction(Action action) => SupportedActions.Contains(action);

        /// <summary>
        /// The event name is compared ordinally and case-sensitively, unlike the target aliases, so
        /// "onmousehover" is not exposed.
        /// </summary>
        internal static bool ShouldExpose(string onStringEvent, Action action) =>
            onStringEvent == "OnMouseHover" && SupportsAction(action);
    }

    internal static class LightBoxShowNavigation
    {
        /// <summary>
        /// Show-navigation is offered only for ShowLightBox; every other action, including other
        /// lightbox actions, returns false.
        /// </summary>
        internal static bool ShouldExpose(Action action) =>
            action == Action.LightboxSlide;
    }
}
