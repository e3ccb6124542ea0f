/*
 * Checks a requested trigger create or edit, given as a TriggerUpdateModel, against the slide or
 * layer that owns it and, for edits, against the trigger being changed, and reports the first
 * problem as a message. TryValidateEventDetails is the single entry point: it resolves the
 * effective event and rejects event-only shape lists, then runs a fixed chain of per-field
 * validators and stops at the first false. Each validator merges update values over stored values
 * in the same way: a non-empty update value wins, otherwise the existing trigger's value is used.
 * Most validators are strict only when isCreate is true or when the update switches to a new
 * action or event, because only then must required fields be supplied. Slide, shape, layer,
 * variable and timeline lookups go through ProjectModelHelper, and its error text is passed back
 * to the caller unchanged.
 */
using TriggerTargetHelper = ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerTargetHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using ElbeLia.AI.Chat.Tools.Triggers.Args;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.ProjectModel.Triggers;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.AI.Chat.Tools.Triggers;

/// <summary>
/// Every member is static, and the sets below are built once and only read, so the validators share
/// no mutable state between calls and may run in any order the entry point chooses.
/// </summary>
internal static class EditTriggerEventValidation
{
    /// <summary>
    /// Event ids accepted in update.OnStringEvent. Matching ignores case, so "onclick" passes
    /// IsSupportedEvent just as "OnClick" does. Only an event named by the update is checked
    /// against this set; an event kept from the existing trigger is never tested here.
    /// </summary>
    private static readonly HashSet<string> SupportedEventIds = new(StringComparer.OrdinalIgnoreCase)
    {
        "OnLostFocus",
        "OnNextButtonClick",
        "OnPrevButtonClick",
        "OnClickFailure",
        "OnClick",
        "OnDoubleClick",
        "OnRightClick",
        "OnMouseHover",
        "OnKeyPress",
        "OnStart",
        "OnEnd",
        "OnStateChange",
        "OnVariableValueChange",
        "OnMediaComplete",
        "OnClicksOutSide",
        "OnAnimationComplete",
        "OnSliderMoves",
        "OnDialTurns",
        "OnTimelineEvent",
        "OnIntersect",
        "OnStopIntersect",
        "OnLeavesSlide",
        "OnEntersSlide",
        "OnHover",
        "OnDrop"
    };

    /// <summary>
    /// Click-family events that may not use a player button as their source.
    /// TryValidateClickFamilySource tests this set before its wider player-button check, which
    /// gives the same message for any non-OnClick event.
    /// </summary>
    private static readonly HashSet<string> ShapeOnlyClickEvents = new(StringComparer.OrdinalIgnoreCase)
    {
        "OnDoubleClick",
        "OnRightClick",
        "OnMouseHover"
    };

    /// <summary>
    /// Events tied to the slide or layer timeline. TryValidateSlideTimelineSource requires their
    /// source to be the owning slide/layer; OnEnd alone may also come from a shape that reports
    /// support for it.
    /// </summary>
    private static readonly HashSet<string> SlideTimelineEvents = new(StringComparer.OrdinalIgnoreCase)
    {
        "OnStart",
        "OnEnd",
        "OnTimelineEvent"
    };

    /// <summary>
    /// Events whose source must be a shape on the slide and never the slide id itself, enforced by
    /// TryValidateControlShapeSource with an event-specific message.
    /// </summary>
    private static readonly HashSet<string> ControlShapeEvents = new(StringComparer.OrdinalIgnoreCase)
    {
        "OnSliderMoves",
        "OnDialTurns",
        "OnMediaComplete",
        "OnLostFocus"
    };

    /// <summary>
    /// Events handled by TryValidateObjectMotionEventData. All need a shape source, and
    /// OnIntersect, OnStopIntersect, OnHover and OnDrop also carry their own list of other shapes,
    /// each checked through TryValidateShapeIdListForEvent.
    /// </summary>
    private static readonly HashSet<string> ObjectMotionShapeEvents = new(StringComparer.OrdinalIgnoreCase)
    {
        "OnIntersect",
        "OnStopIntersect",
        "OnEntersSlide",
        "OnLeavesSlide",
        "OnHover",
        "OnDrop"
    };

    /// <summary>
    /// The action sets below feed RequiresNonNavigationTarget and let
    /// TryValidateRequiredActionTarget pick the lookup for targetId. For these two actions,
    /// targetId must resolve through TryGetLayerOnSlide.
    /// </summary>
    private static readonly HashSet<Action> LayerTargetActions = new()
    {
        Action.showSubSlide,
        Action.hideSubSlide
    };

    /// <summary>
    /// Actions whose targetId must resolve through TryGetTimelineTargetOnSlide;
    /// ResolveTimelineTargetFromTrigger reads the stored guid for these same three actions.
    /// </summary>
    private static readonly HashSet<Action> TimelineTargetActions = new()
    {
        Action.PauseTimeline,
        Action.ResumeTimeline,
        Action.SeekTimeline
    };

    /// <summary>
    /// Actions whose targetId must resolve through TryGetMediaTarget on the owning slide.
    /// </summary>
    private static readonly HashSet<Action> MediaTargetActions = new()
    {
        Action.playMedia,
        Action.pauseMedia,
        Action.stopMedia
    };

    /// <summary>
    /// Actions whose targetId names a shape. changeShapeState may name a player button instead, and
    /// submitInteraction must resolve through TryGetInteractionTarget rather than the plain shape
    /// lookup.
    /// </summary>
    private static readonly HashSet<Action> ShapeTargetActions = new()
    {
        Action.changeShapeState,
        Action.Move,
        Action.submitInteraction
    };

    /// <summary>
    /// Taken from TriggerTargetHelper instead of being declared here, so both classes read the same
    /// set of results-slide actions; targetId for these must pass TryGetResultsSlide.
    /// </summary>
    private static readonly HashSet<Action> ResultsSlideTargetActions = TriggerTargetHelper.ResultsSlideTargetActions;

    /// <summary>
    /// adjustVar targets a variable, which TryValidateRequiredActionTarget and
    /// TryValidateAdjustVariableData both require to be read-write.
    /// </summary>
    private static readonly HashSet<Action> VariableTargetActions = new()
    {
        Action.adjustVar
    };

    /// <summary>
    /// Null or empty ids return false before the set is consulted, so a missing event is never
    /// reported as supported.
    /// </summary>
    internal static bool IsSupportedEvent(string eventId) =>
        !string.IsNullOrEmpty(eventId) && SupportedEventIds.Contains(eventId);

    /// <summary>
    /// None is the only action rejected. Every other Action value counts as supported.
    /// </summary>
    internal static bool IsSupportedAction(Action action) =>
        action != Action.noAction;

    /// <summary>
    /// A fixed chain of case-insensitive comparisons rather than a set lookup. A null eventId
    /// matches none of them and yields false, which makes TryValidateEventDetails skip the final
    /// click-family source check. OnClicksOutSide belongs to this family but is routed on to
    /// TryValidateClickOutside.
    /// </summary>
    internal static bool IsClickFamilyEvent(string eventId) =>
        string.Equals(eventId, "OnClick", StringComparison.OrdinalIgnoreCase) ||
        string.Equals(eventId, "OnDoubleClick", StringComparison.OrdinalIgnoreCase) ||
        string.Equals(eventId, "OnRightClick", StringComparison.OrdinalIgnoreCase) ||
        string.Equals(eventId, "OnMouseHover", StringComparison.OrdinalIgnoreCase) ||
        string.Equals(eventId, "OnClicksOutSide", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// These three null-guarded lookups let callers pass a possibly null effective event straight
    /// in; each returns false for null or empty ids.
    /// </summary>
    private static bool IsControlShapeEvent(string eventId) =>
        !string.IsNullOrEmpty(eventId) && ControlShapeEvents.Contains(eventId);

    private static bool IsObjectMotionShapeEvent(string eventId) =>
        !string.IsNullOrEmpty(eventId) && ObjectMotionShapeEvents.Contains(eventId);

    private static bool IsSlideTimelineEvent(string eventId) =>
        !string.IsNullOrEmpty(eventId) && SlideTimelineEvents.Contains(eventId);

    /// <summary>
    /// Runs every check in a fixed order and returns on the first failure, so error is meaningful
    /// only when the result is false. slideBase is the slide or layer that owns the trigger;
    /// existingTrigger may be null, in which case every helper works from update values alone.
    /// </summary>
    internal static bool TryValidateEventDetails(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;
        // The effective event is the update's event when one is given, else the stored one; it is
        // null when neither exists, and every comparison below treats null as matching no event.
        // Example: an edit that only changes the action keeps OnClick from the stored trigger, so
        // the click-family source check still runs.
        var effectiveEvent = !string.IsNullOrEmpty(update.OnStringEvent)
            ? update.OnStringEvent
            : existingTrigger?.Data.OnStringEvent;

        // Only an event newly named by the update is tested against SupportedEventIds, so a stored
        // trigger whose event lies outside that set can still be edited in other ways.
        if (!string.IsNullOrEmpty(update.OnStringEvent) && !IsSupportedEvent(update.OnStringEvent))
        {
            error = string.Format(CultureInfo.InvariantCulture, "Invalid onStringEvent '{0}'.", update.OnStringEvent);
            return false;
        }

        // Each shape-list field belongs to exactly one event; a non-empty list sent with any other
        // effective event fails here before any lookup. An empty array passes this gate, and the
        // later list checks treat an empty array on an edit as acceptable.
        if (update.ClickOutsideShapeIds is { Length: > 0 } &&
            !string.Equals(effectiveEvent, "OnClicksOutSide", StringComparison.OrdinalIgnoreCase))
        {
            error = "clickOutsideShapeIds is only valid when onStringEvent is OnClicksOutSide.";
            return false;
        }

        // Same gate as above for the intersect list: it is accepted only with OnIntersect as the
        // effective event.
        if (update.IntersectObjectIds is { Length: > 0 } &&
            !string.Equals(effectiveEvent, "OnIntersect", StringComparison.OrdinalIgnoreCase))
        {
            error = "intersectObjectIds is only valid when onStringEvent is OnIntersect.";
            return false;
        }

        if (update.StopIntersectObjectIds is { Length: > 0 } &&
            !string.Equals(effectiveEvent, "OnStopIntersect", StringComparison.OrdinalIgnoreCase))
        {
            error = "stopIntersectObjectIds is only valid when onStringEvent is OnStopIntersect.";
            return false;
        }

        if (update.HoverObjectIds is { Length: > 0 } &&
            !string.Equals(effectiveEvent, "OnHover", StringComparison.OrdinalIgnoreCase))
        {
            error = "hoverObjectIds is only valid when onStringEvent is OnHover.";
            return false;
        }

        if (update.DropObjectIds is { Length: > 0 } &&
            !string.Equals(effectiveEvent, "OnDrop", StringComparison.OrdinalIgnoreCase))
        {
            error = "dropObjectIds is only valid when onStringEvent is OnDrop.";
            return false;
        }

        // From here the order of calls decides which message the caller sees when several fields
        // are wrong: action targets are checked first, then action-specific data, then event data
        // and event sources last.
        if (!TryValidateRestoreOnMouseLeave(update, existingTrigger, effectiveEvent, out error))
            return false;

        if (!TryValidateNavigationTarget(update, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidatePrintSlideTarget(update, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        // Runs after the navigation and print checks and before the action-data checks, so a bad
        // targetId is reported before, for example, a bad shapeStateName or motionPathId.
        if (!TryValidateRequiredActionTarget(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateLightBoxShowNavigation(update, existingTrigger, out error))
            return false;

        if (!TryValidateSeekTimelineData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateChangeShapeStateData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateMoveData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateCompleteCourseData(update, existingTrigger, out error))
            return false;

        if (!TryValidateJumpToFileUrlData(update, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateSendEmailData(update, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateSendXApiStatementData(update, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateQuizActionData(update, projectModelHelper, existingTrigger, out error))
            return false;

        // The event-data checks resolve the effective event again from update and existingTrigger
        // using the same rule as the entry point, so they agree with it.
        if (!TryValidateStateChangeData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateAnimationCompleteData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateVariableValueChangeData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateAdjustVariableData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateKeyPressData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (!TryValidateControlShapeEventData(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        // The last three source checks receive the effectiveEvent already resolved above instead
        // of resolving it themselves.
        if (!TryValidateSlideTimelineSource(update, slideBase, projectModelHelper, existingTrigger,
                effectiveEvent, isCreate, out error))
            return false;

        if (!TryValidateOnTimelineEventTime(update, slideBase, projectModelHelper, existingTrigger,
                effectiveEvent, isCreate, out error))
            return false;

        if (!TryValidateObjectMotionEventData(update, slideBase, projectModelHelper, existingTrigger,
                effectiveEvent!, isCreate, out error))
            return false;

        // Events outside the click family return true here; their sources, where they have rules,
        // were already checked by the event-specific helpers above.
        if (!IsClickFamilyEvent(effectiveEvent))
            return true;

        return TryValidateClickFamilySource(update, slideBase, projectModelHelper, existingTrigger, effectiveEvent!, isCreate,
            out error);
    }

    /// <summary>
    /// Same fallback as the event: a non-empty update.SourceId wins, else the stored source id from
    /// ProjectModelHelper, else null. An empty string in the update counts as not given, so an edit
    /// cannot clear the source through this path.
    /// </summary>
    private static string? GetEffectiveSourceId(TriggerUpdateModel update, ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger) =>
        !string.IsNullOrEmpty(update.SourceId)
            ? update.SourceId
            : existingTrigger == null
                ? null
                : projectModelHelper.GetTriggerSourceId(existingTrigger);

    /// <summary>
    /// Handles OnStart, OnEnd and OnTimelineEvent. The source may be the owning slide/layer itself,
    /// or, for OnEnd only, a shape on it whose SupportsEvent accepts the event; any other id fails.
    /// </summary>
    private static bool TryValidateSlideTimelineSource(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, string effectiveEvent,
        bool isCreate, out string? error)
    {
        error = null;

        if (!IsSlideTimelineEvent(effectiveEvent))
            return true;

        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);

        // A create must name a source, while an edit with no resolvable source is accepted without
        // further checks.
        if (isCreate && string.IsNullOrEmpty(effectiveSourceId))
        {
            error = "New triggers must include sourceId (the slide or shape id where the event fires).";
            return false;
        }

        if (string.IsNullOrEmpty(effectiveSourceId))
            return true;

        // The owning slide/layer key is compared ignoring case, and a match ends the check with
        // success.
        if (effectiveSourceId.Equals(slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
            return true;

        // When the id resolves as a shape, OnStart and OnTimelineEvent are rejected with a message
        // naming the slide id to use instead; for OnEnd the shape's own SupportsEvent decides.
        if (projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveSourceId, out var shape, out error))
        {
            if (!string.Equals(effectiveEvent, "OnEnd", StringComparison.OrdinalIgnoreCase))
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "Timeline event '{0}' requires sourceId to be the target slide/layer id '{1}', not a shape id.",
                    effectiveEvent, slideBase.UniqueKey);
                return false;
            }

            if (!shape!.SupportsEvent(effectiveEvent))
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "Shape '{0}' does not support event '{1}'.",
                    effectiveSourceId, effectiveEvent);
                return false;
            }

            // Cleared because the out value from TryGetShapeOnSlide is reused as this method's
            // error, and a successful result must carry no message.
            error = null;
            return true;
        }

        // Reached when the id is neither the slide key nor a shape found by TryGetShapeOnSlide;
        // the lookup's own error is replaced with this broader message that names both accepted
        // kinds.
        error = string.Format(CultureInfo.InvariantCulture,
            "sourceId '{0}' is not the target slide/layer id '{1}' or a shape on that slide/layer.",
            effectiveSourceId, slideBase.UniqueKey);
        return false;
    }

    /// <summary>
    /// Validates the source of OnClick, OnDoubleClick, OnRightClick, OnMouseHover and
    /// OnClicksOutSide. A create without a source fails before anything else, whichever of these
    /// events it uses.
    /// </summary>
    private static bool TryValidateClickFamilySource(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, string effectiveEvent,
        bool isCreate, out string? error)
    {
        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);

        if (isCreate && string.IsNullOrEmpty(effectiveSourceId))
        {
            error = "New triggers must include sourceId (the slide or shape id where the event fires).";
            return false;
        }

        // OnClicksOutSide is delegated before the empty-source shortcut because its shape list
        // must be validated even when no source id can be resolved.
        if (string.Equals(effectiveEvent, "OnClicksOutSide", StringComparison.OrdinalIgnoreCase))
            return TryValidateClickOutside(update, slideBase, projectModelHelper, effectiveSourceId, isCreate, existingTrigger,
                out error);

        // Any other click event on an edit with no resolvable source passes without checks.
        if (string.IsNullOrEmpty(effectiveSourceId))
        {
            error = null;
            return true;
        }

        // Player-button sources with OnDoubleClick, OnRightClick or OnMouseHover are caught here;
        // the branch below rejects any other non-OnClick event with the same message.
        if (ShapeOnlyClickEvents.Contains(effectiveEvent) &&
            EditTriggerConventions.PlayerButtons.IsSourceId(effectiveSourceId))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "sourceId NextButton or PreviousButton is only valid for OnClick, not '{0}'.",
                effectiveEvent);
            return false;
        }

        // A player-button source is valid only for OnClick and must be available on the slide's
        // root slide according to TryValidatePlayerButton; such ids never reach the shape lookup.
        if (EditTriggerConventions.PlayerButtons.IsSourceId(effectiveSourceId))
        {
            if (!string.Equals(effectiveEvent, "OnClick", StringComparison.OrdinalIgnoreCase))
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "sourceId NextButton or PreviousButton is only valid for OnClick, not '{0}'.",
                    effectiveEvent);
                return false;
            }

            return TryValidatePlayerButton(slideBase, effectiveSourceId, out error);
        }

        // Every other source must be a shape on slideBase whose SupportsEvent accepts the event; a
        // failed lookup passes its own error back unchanged.
        if (!projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveSourceId, out var shape, out error))
            return false;

        if (!shape!.SupportsEvent(effectiveEvent))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Shape '{0}' does not support event '{1}'.",
                effectiveSourceId, effectiveEvent);
            return false;
        }

        error = null;
        return true;
    }

    /// <summary>
    /// restoreOnMouseLeave applies only to OnMouseHover and to actions that
    /// RestoreOnMouseLeave.SupportsAction accepts. A null value means the field is not being set
    /// and passes at once.
    /// </summary>
    private static bool TryValidateRestoreOnMouseLeave(TriggerUpdateModel update, ITriggerBase? existingTrigger,
        string effectiveEvent, out string? error)
    {
        if (update.RestoreOnMouseLeave is null)
        {
            error = null;
            return true;
        }

        if (!string.Equals(effectiveEvent, "OnMouseHover", StringComparison.OrdinalIgnoreCase))
        {
            error = "restoreOnMouseLeave is only valid when onStringEvent is OnMouseHover.";
            return false;
        }

        // Effective action: the update's action first, then the stored action, then
        // default(Action) when neither exists. Each action-based check below uses this same
        // fallback, so they all judge the same action.
        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (!EditTriggerConventions.RestoreOnMouseLeave.SupportsAction(action))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "restoreOnMouseLeave is not supported for action '{0}'.", action);
            return false;
        }

        error = null;
        return true;
    }

    /// <summary>
    /// lightBoxShowNavigation is accepted only when the effective action is LightboxSlide; the
    /// value itself is not inspected.
    /// </summary>
    private static bool TryValidateLightBoxShowNavigation(TriggerUpdateModel update, ITriggerBase? existingTrigger,
        out string? error)
    {
        if (update.LightBoxShowNavigation is null)
        {
            error = null;
            return true;
        }

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (action != Action.LightboxSlide)
        {
            error = "lightBoxShowNavigation is only valid when action is LightboxSlide.";
            return false;
        }

        error = null;
        return true;
    }

    /// <summary>
    /// jumpToSlide, LightboxSlide and jumpToScene share the target rules in
    /// TryValidateNavigationTarget.
    /// </summary>
    private static bool IsNavigationAction(Action action) =>
        action is Action.jumpToSlide or Action.LightboxSlide or Action.jumpToScene;

    /// <summary>
    /// True when the action appears in any of the six target-action sets;
    /// TryValidateRequiredActionTarget then picks the matching lookup by testing those sets in its
    /// own fixed order.
    /// </summary>
    private static bool RequiresNonNavigationTarget(Action action) =>
        LayerTargetActions.Contains(action) ||
        ShapeTargetActions.Contains(action) ||
        ResultsSlideTargetActions.Contains(action) ||
        TimelineTargetActions.Contains(action) ||
        MediaTargetActions.Contains(action) ||
        VariableTargetActions.Contains(action);

    /// <summary>
    /// targetId follows the same precedence as the source id: a non-empty update value, else the
    /// stored target id via ProjectModelHelper, else null.
    /// </summary>
    private static string? GetEffectiveTargetId(TriggerUpdateModel update, ProjectModelHelper projectModelHelper,
        ITriggerBase? existingTrigger) =>
        !string.IsNullOrEmpty(update.TargetId)
            ? update.TargetId
            : existingTrigger == null
                ? null
                : projectModelHelper.GetTriggerTargetId(existingTrigger);

    /// <summary>
    /// Validates targetId for the navigation actions. Scene jumps accept relative scene ids or a
    /// scene that GetSceneFromId finds; slide jumps and lightboxes accept relative slide ids or a
    /// slide that GetSlideFromId finds.
    /// </summary>
    private static bool TryValidateNavigationTarget(TriggerUpdateModel update, ProjectModelHelper projectModelHelper,
        ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (!IsNavigationAction(action))
            return true;

        var effectiveTargetId = GetEffectiveTargetId(update, projectModelHelper, existingTrigger);
        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        // An edit counts as switching when the update names a navigation action that differs from
        // the stored one. Example: stored jumpToSlide with update LightboxSlide is switching;
        // update jumpToSlide on a stored jumpToSlide is not. Because the effective target falls
        // back to the stored one, switching fails only when neither side yields a targetId.
        var switchingToNavigationWithNewAction = update.Action.HasValue && IsNavigationAction(update.Action.Value) &&
                                                 (!IsNavigationAction(existingAction) ||
                                                  update.Action.GetValueOrDefault() != existingAction);

        // With no target at all, creates and switching edits fail, each with its own message;
        // other edits pass and keep what they have.
        if (string.IsNullOrEmpty(effectiveTargetId))
        {
            if (isCreate || switchingToNavigationWithNewAction)
            {
                error = isCreate
                    ? "New triggers with action jumpToSlide, LightboxSlide, or jumpToScene must include targetId (NextSlide, PreviousSlide, NextScene, PreviousScene, or a slide/scene id)."
                    : "When changing a trigger to jumpToSlide, LightboxSlide, or jumpToScene, include targetId unless the existing target applies to the new action.";
                return false;
            }

            return true;
        }

        if (action == Action.jumpToScene)
        {
            if (EditTriggerConventions.SceneNavigation.IsRelativeTargetId(effectiveTargetId))
                return true;

            if (projectModelHelper.GetSceneFromId(effectiveTargetId) == null)
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "targetId '{0}' is not a valid scene target for action '{1}'. Use NextScene, PreviousScene, or a scene id from project context.",
                    effectiveTargetId, action);
                return false;
            }

            return true;
        }

        // For slide navigation the id is tested against slides, not scenes, and relative slide ids
        // skip the lookup entirely.
        if (EditTriggerConventions.SlideNavigation.IsRelativeTargetId(effectiveTargetId))
            return true;

        if (projectModelHelper.GetSlideFromId(effectiveTargetId) == null)
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "targetId '{0}' is not a valid slide target for action '{1}'. Use NextSlide, PreviousSlide, or a slide id from project context.",
                effectiveTargetId, action);
            return false;
        }

        return true;
    }

    /// <summary>
    /// PrintSlide needs a target: ids that PrintSlideTargets.IsSpecialTargetId accepts skip the
    /// lookup, and any other id must be found by GetSlideFromId.
    /// </summary>
    private static bool TryValidatePrintSlideTarget(TriggerUpdateModel update, ProjectModelHelper projectModelHelper,
        ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (action != Action.PrintSlide)
            return true;

        var effectiveTargetId = GetEffectiveTargetId(update, projectModelHelper, existingTrigger);
        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        // Switching here means the update names PrintSlide while the stored action is anything
        // else, including default(Action) when nothing is stored.
        var switchingToPrintSlide = update.Action == Action.PrintSlide && existingAction != Action.PrintSlide;

        if (string.IsNullOrEmpty(effectiveTargetId))
        {
            if (isCreate || switchingToPrintSlide)
            {
                error = isCreate
                    ? "printSlide triggers require targetId (ThisSlide, CurrentSlide, or a root slide id)."
                    : "When changing a trigger to an action that requires a target, include targetId unless the existing target applies to the new action.";
                return false;
            }

            return true;
        }

        if (EditTriggerConventions.PrintSlideTargets.IsSpecialTargetId(effectiveTargetId))
            return true;

        if (projectModelHelper.GetSlideFromId(effectiveTargetId) == null)
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "targetId '{0}' is not a valid slide target for action '{1}'. Use NextSlide, PreviousSlide, or a slide id from project context.",
                effectiveTargetId, action);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Validates targetId for actions in the layer, shape, results-slide, timeline, media and
    /// variable sets, choosing a lookup by testing those sets in a fixed order.
    /// </summary>
    private static bool TryValidateRequiredActionTarget(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (!RequiresNonNavigationTarget(action))
            return true;

        var effectiveTargetId = GetEffectiveTargetId(update, projectModelHelper, existingTrigger);
        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        // Any action named in the update that differs from the stored one counts as switching,
        // including when nothing is stored and the stored action is taken as default(Action).
        var switchingToTargetedAction = update.Action.HasValue && update.Action.GetValueOrDefault() != existingAction;

        if (string.IsNullOrEmpty(effectiveTargetId))
        {
            if (isCreate || switchingToTargetedAction)
            {
                // The missing-target message depends on the action: submitInteraction and
                // results-slide actions get specific hints about where the id comes from, all
                // others a generic create or edit message.
                string requiredMessage;
                if (action == Action.submitInteraction)
                    requiredMessage = "submitInteraction triggers require targetId (interaction shape id from interactionTargets[]).";
                else if (ResultsSlideTargetActions.Contains(action))
                    requiredMessage = "SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL triggers require targetId (results slide id from resultsSlides[]).";
                else
                    requiredMessage = isCreate
                        ? "New triggers with this action must include targetId (layer id, shape id, or other target required by the action)."
                        : "When changing a trigger to an action that requires a target, include targetId unless the existing target applies to the new action.";
                error = requiredMessage;
                return false;
            }

            return true;
        }

        // An edit that keeps its action and sends no new targetId returns here without
        // re-resolving the stored target, so a stored target that no longer resolves does not
        // block unrelated edits.
        if (!isCreate && !switchingToTargetedAction && string.IsNullOrEmpty(update.TargetId))
            return true;

        if (ResultsSlideTargetActions.Contains(action))
            return projectModelHelper.TryGetResultsSlide(effectiveTargetId, out _, out error);

        // Layer lookups also receive the action itself as an argument, unlike the other lookups in
        // this method.
        if (LayerTargetActions.Contains(action))
        {
            if (!projectModelHelper.TryGetLayerOnSlide(slideBase, effectiveTargetId, action, out _, out error))
                return false;

            return true;
        }

        if (TimelineTargetActions.Contains(action))
            return projectModelHelper.TryGetTimelineTargetOnSlide(slideBase, effectiveTargetId, out _, out error);

        if (MediaTargetActions.Contains(action))
            return projectModelHelper.TryGetMediaTarget(slideBase, effectiveTargetId, out _, out error);

        // Variable targets must resolve and have VariableAccess.readwrite;
        // TryValidateAdjustVariableData applies the same read-write rule and then adds its value
        // rules.
        if (VariableTargetActions.Contains(action))
        {
            if (!projectModelHelper.TryGetVariable(slideBase, effectiveTargetId, out var variable, out error))
                return false;

            if (variable!.VariableAccess != VariableAccess.readwrite)
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "Variable '{0}' cannot be adjusted (read-only).",
                    effectiveTargetId);
                return false;
            }

            return true;
        }

        // Within the shape set, changeShapeState may target a player button, submitInteraction
        // must be an interaction target, and Move uses the plain shape lookup.
        if (ShapeTargetActions.Contains(action))
        {
            if (action == Action.changeShapeState && EditTriggerConventions.PlayerButtons.IsTargetId(effectiveTargetId))
                return TryValidatePlayerButton(slideBase, effectiveTargetId, out error);

            if (action == Action.submitInteraction)
                return projectModelHelper.TryGetInteractionTarget(slideBase, effectiveTargetId, out _, out error);

            return projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveTargetId, out _, out error);
        }

        return true;
    }

    /// <summary>
    /// Validates OnClicksOutSide. The source must be the owning slide/layer, every listed shape
    /// must be on it, and an edit may omit the list when the stored trigger already holds
    /// click-outside shapes.
    /// </summary>
    private static bool TryValidateClickOutside(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, string? effectiveSourceId, bool isCreate, ITriggerBase? existingTrigger, out string? error)
    {
        // An explicit empty array on an edit passes at once, before either the source or the shape
        // checks.
        if (update.ClickOutsideShapeIds != null && update.ClickOutsideShapeIds.Length == 0 && !isCreate)
        {
            error = null;
            return true;
        }

        if (update.ClickOutsideShapeIds is { Length: > 0 })
        {
            // Blank entries are dropped before counting, so a list holding only whitespace ids
            // counts as empty and fails. Example: [" ", "s1"] keeps only "s1", which is then
            // looked up.
            var shapeIds = update.ClickOutsideShapeIds.Where(id => !string.IsNullOrWhiteSpace(id)).ToArray();
            if (shapeIds.Length == 0)
            {
                error = "OnClicksOutSide triggers require clickOutsideShapeIds with at least one shape id from the slide.";
                return false;
            }

            // The source check runs only when a non-empty list is sent; edits that rely on the
            // stored list never reach it.
            if (string.IsNullOrEmpty(effectiveSourceId) ||
                !effectiveSourceId.Equals(slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "OnClicksOutSide triggers require sourceId to be the target slide/layer id '{0}'.",
                    slideBase.UniqueKey);
                return false;
            }

            foreach (var shapeId in shapeIds)
            {
                // Each id is trimmed before lookup, and the first id that fails stops the loop
                // with the lookup's error.
                if (!projectModelHelper.TryGetShapeOnSlide(slideBase, shapeId.Trim(), out _, out error))
                    return false;
            }

            error = null;
            return true;
        }

        // With no usable list in the update, an edit passes only if the stored trigger already has
        // click-outside shape guids; a create always fails here.
        if (!isCreate && existingTrigger?.Data.ClickOutSideObjectGuids is { Count: > 0 })
        {
            error = null;
            return true;
        }

        error = "OnClicksOutSide triggers require clickOutsideShapeIds with at least one shape id from the slide.";
        return false;
    }

    /// <summary>
    /// Handles the six object-motion events: the event's own shape list is checked first (for the
    /// four that have one), then the source must be a shape that supports the event.
    /// </summary>
    private static bool TryValidateObjectMotionEventData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, string effectiveEvent,
        bool isCreate, out string? error)
    {
        error = null;

        if (!IsObjectMotionShapeEvent(effectiveEvent))
            return true;

        // A create must name a source whichever of the six events it uses.
        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);

        if (isCreate && string.IsNullOrEmpty(effectiveSourceId))
        {
            error = "New triggers must include sourceId (the slide or shape id where the event fires).";
            return false;
        }

        if (string.Equals(effectiveEvent, "OnIntersect", StringComparison.OrdinalIgnoreCase) &&
            !TryValidateIntersectObjects(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (string.Equals(effectiveEvent, "OnStopIntersect", StringComparison.OrdinalIgnoreCase) &&
            !TryValidateStopIntersectObjects(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (string.Equals(effectiveEvent, "OnHover", StringComparison.OrdinalIgnoreCase) &&
            !TryValidateHoverObjects(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        if (string.Equals(effectiveEvent, "OnDrop", StringComparison.OrdinalIgnoreCase) &&
            !TryValidateDropObjects(update, slideBase, projectModelHelper, existingTrigger, isCreate, out error))
            return false;

        // An edit with no resolvable source ends after the list checks.
        if (string.IsNullOrEmpty(effectiveSourceId))
            return true;

        return TryValidateObjectMotionShapeSource(slideBase, projectModelHelper, effectiveEvent, effectiveSourceId,
            out error);
    }

    /// <summary>
    /// The slide/layer key is rejected explicitly so that case gets a clear message rather than a
    /// failed shape lookup.
    /// </summary>
    private static bool TryValidateObjectMotionShapeSource(ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, string effectiveEvent, string effectiveSourceId, out string? error)
    {
        if (effectiveSourceId.Equals(slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Event '{0}' requires sourceId to be a shape id on the slide, not the slide or layer id.",
                effectiveEvent);
            return false;
        }

        if (!projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveSourceId, out var shape, out error))
        {
            // When TryGetShapeOnSlide fails without setting an error, the slide-id message is used
            // so the caller always receives text.
            if (error == null)
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "Event '{0}' requires sourceId to be a shape id on the slide, not the slide or layer id.",
                    effectiveEvent);
            }

            return false;
        }

        if (!shape!.SupportsEvent(effectiveEvent))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Shape '{0}' does not support event '{1}'.",
                effectiveSourceId, effectiveEvent);
            return false;
        }

        error = null;
        return true;
    }

    /// <summary>
    /// The four list validators differ only in which update field, stored guid list and message
    /// they hand to TryValidateShapeIdListForEvent.
    /// </summary>
    private static bool TryValidateIntersectObjects(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        return TryValidateShapeIdListForEvent(update.IntersectObjectIds, slideBase, projectModelHelper, existingTrigger,
            isCreate, existingTrigger?.Data.IntersectObjectGuids,
            "OnIntersect triggers require intersectObjectIds with at least one shape id from the slide.", out error);
    }

    private static bool TryValidateStopIntersectObjects(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        return TryValidateShapeIdListForEvent(update.StopIntersectObjectIds, slideBase, projectModelHelper, existingTrigger,
            isCreate, existingTrigger?.Data.StopIntersectObjectGuids,
            "OnStopIntersect triggers require stopIntersectObjectIds with at least one shape id from the slide.", out error);
    }

    private static bool TryValidateHoverObjects(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        return TryValidateShapeIdListForEvent(update.HoverObjectIds, slideBase, projectModelHelper, existingTrigger,
            isCreate, existingTrigger?.Data.HoverObjectGuids,
            "OnHover triggers require hoverObjectIds with at least one shape id from the slide.", out error);
    }

    private static bool TryValidateDropObjects(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        return TryValidateShapeIdListForEvent(update.DropObjectIds, slideBase, projectModelHelper, existingTrigger,
            isCreate, existingTrigger?.Data.DropObjectGuids,
            "OnDrop triggers require dropObjectIds with at least one shape id from the slide.", out error);
    }

    /// <summary>
    /// Shared rule for per-event shape lists: an explicit empty array on an edit passes; a
    /// non-empty array needs at least one non-blank id, and every non-blank id, trimmed, must be a
    /// shape on slideBase; a null array on an edit passes only if the stored guid list has entries.
    /// Creates must always supply ids.
    /// </summary>
    private static bool TryValidateShapeIdListForEvent(string[]? shapeIds, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate,
        List<Guid>? existingGuids, string requiredOnCreateMessage, out string? error)
    {
        if (shapeIds != null && shapeIds.Length == 0 && !isCreate)
        {
            error = null;
            return true;
        }

        if (shapeIds is { Length: > 0 })
        {
            // Whitespace ids are filtered out first. Example: ["", "  "] leaves nothing, so the
            // required message is returned even though the array was not empty.
            var resolvedIds = shapeIds.Where(id => !string.IsNullOrWhiteSpace(id)).ToArray();
            if (resolvedIds.Length == 0)
            {
                error = requiredOnCreateMessage;
                return false;
            }

            foreach (var shapeId in resolvedIds)
            {
                if (!projectModelHelper.TryGetShapeOnSlide(slideBase, shapeId.Trim(), out _, out error))
                    return false;
            }

            error = null;
            return true;
        }

        // existingTrigger is checked as well as the guid list, so a null stored trigger never
        // satisfies this fallback.
        if (!isCreate && existingTrigger != null && existingGuids is { Count: > 0 })
        {
            error = null;
            return true;
        }

        error = requiredOnCreateMessage;
        return false;
    }

    /// <summary>
    /// Validates SeekTimeline options: seekTimelineData only with SeekTimeline, playback-state
    /// rules, an optional cue point, and per seek type a required value plus a range check against
    /// the resolved timeline.
    /// </summary>
    private static bool TryValidateSeekTimelineData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (update.SeekTimelineData != null && action != Action.SeekTimeline)
        {
            error = "seekTimelineData is only valid when action is SeekTimeline.";
            return false;
        }

        if (action != Action.SeekTimeline)
            return true;

        var seekData = update.SeekTimelineData;
        // An update that keeps SeekTimeline but sends no seek data is not checked further.
        if (seekData == null)
            return true;

        // seekPlaybackState needs ModifyPlaybackState == true in the same update; a null
        // ModifyPlaybackState counts as not true.
        if (seekData.SeekPlaybackState != null && seekData.ModifyPlaybackState != true)
        {
            error = "seekPlaybackState is only valid when modifyPlaybackState is true.";
            return false;
        }

        // The timeline comes from the effective targetId. If that lookup fails on an edit that
        // sent no targetId, the stored trigger's timeline is resolved instead and the error is
        // cleared; a failing targetId sent by the update stops here.
        var timelineTargetId = GetEffectiveTargetId(update, projectModelHelper, existingTrigger);
        ISlideBase? timelineTarget = null;
        if (!string.IsNullOrEmpty(timelineTargetId))
        {
            if (!projectModelHelper.TryGetTimelineTargetOnSlide(slideBase, timelineTargetId, out timelineTarget, out error))
            {
                if (existingTrigger != null && string.IsNullOrEmpty(update.TargetId))
                {
                    timelineTarget = ResolveTimelineTargetFromTrigger(existingTrigger, slideBase, projectModelHelper);
                    error = null;
                }
                else
                    return false;
            }
        }
        else if (existingTrigger != null)
        {
            // With no target id at all, an edit still resolves the stored timeline so the range
            // and cue point checks have something to measure against; without a stored trigger,
            // timelineTarget stays null.
            timelineTarget = ResolveTimelineTargetFromTrigger(existingTrigger, slideBase, projectModelHelper);
        }

        // The seek type merges the new data with the stored seek data through
        // TimelineTriggerHelper, so an edit that sends only a new value is judged by the stored
        // type.
        var effectiveSeekType = TimelineTriggerHelper.GetEffectiveSeekTimeType(seekData, existingTrigger?.Data.SeekTimelineData);

        if (seekData.ModifyPlaybackState == true && effectiveSeekType == SeekTimeType.EndOfTimeline)
        {
            error = "modifyPlaybackState is not supported when seekTimeType is EndOfTimeline.";
            return false;
        }

        // A create with no stored trigger that asks for Time without seconds returns here, before
        // the cue point and range checks.
        if (seekData.SeekTimeType == SeekTimeType.Time && seekData.SeekTimeSeconds == null &&
            isCreate && existingTrigger == null)
            return true;

        // A cue point id sent in the update must exist on the resolved timeline; a null timeline
        // also fails this check.
        if (seekData.SeekCuePointId.HasValue)
        {
            if (!TryValidateCuePointExists(timelineTarget, seekData.SeekCuePointId.Value,
                    "seekCuePointId {0} was not found on the target timeline.", out error))
                return false;
        }

        // A missing value fails only when the update itself sets the matching seek type, which is
        // why each case compares seekData.SeekTimeType again; a type inherited from stored data
        // with no new value passes.
        switch (effectiveSeekType)
        {
            case SeekTimeType.Time:
                if (seekData.SeekTimeSeconds.HasValue)
                {
                    if (timelineTarget != null)
                    {
                        // Duration is divided by 1000 to give seconds. Example: Duration 5000
                        // gives maxSeconds 5, so seekTimeSeconds 5 passes while 5.5 or -1 fails.
                        // With no resolved timeline the range is not checked.
                        var maxSeconds = timelineTarget.Duration / 1000d;
                        if (seekData.SeekTimeSeconds.GetValueOrDefault() < 0 ||
                            seekData.SeekTimeSeconds.GetValueOrDefault() > maxSeconds)
                        {
                            error = string.Format(CultureInfo.InvariantCulture,
                                "seekTimeSeconds {0} is out of range for the target timeline (0 through {1} seconds).",
                                seekData.SeekTimeSeconds, maxSeconds);
                            return false;
                        }
                    }
                }
                else if (seekData.SeekTimeType == SeekTimeType.Time)
                {
                    error = string.Format(CultureInfo.InvariantCulture,
                        "SeekTimeline requires seekTimeType '{0}' to include {1}.",
                        SeekTimeType.Time, "seekTimeSeconds");
                    return false;
                }

                break;
            case SeekTimeType.Relative:
                if (seekData.SeekRelativeTimeSeconds == null && seekData.SeekTimeType == SeekTimeType.Relative)
                {
                    error = string.Format(CultureInfo.InvariantCulture,
                        "SeekTimeline requires seekTimeType '{0}' to include {1}.",
                        SeekTimeType.Relative, "seekRelativeTimeSeconds");
                    return false;
                }

                break;
            case SeekTimeType.Cuepoint:
                if (seekData.SeekCuePointId == null && seekData.SeekTimeType == SeekTimeType.Cuepoint)
                {
                    error = string.Format(CultureInfo.InvariantCulture,
                        "SeekTimeline requires seekTimeType '{0}' to include {1}.",
                        SeekTimeType.Cuepoint, "seekCuePointId");
                    return false;
                }

                break;
        }

        error = null;
        return true;
    }

    /// <summary>
    /// Validates changeShapeState: shapeStateName and setStateOperator only with that action, a
    /// state name on create or switch, the NOTAssignment toggle rule, and the name against the
    /// target shape or player button.
    /// </summary>
    private static bool TryValidateChangeShapeStateData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (!string.IsNullOrEmpty(update.ShapeStateName) || update.SetStateOperator != null)
        {
            if (action != Action.changeShapeState)
            {
                error = "shapeStateName and setStateOperator are only valid when action is changeShapeState.";
                return false;
            }
        }

        if (action != Action.changeShapeState)
            return true;

        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        var switchingToChangeShapeState = update.Action == Action.changeShapeState && existingAction != Action.changeShapeState;

        // State name and operator fall back to the stored trigger, and the operator defaults to
        // Assignment when neither side has one.
        var shapeStateName = !string.IsNullOrEmpty(update.ShapeStateName)
            ? update.ShapeStateName
            : existingTrigger?.Data.SetShapeStateName;
        var setOperator = update.SetStateOperator ?? existingTrigger?.Data.SetStateOperator ?? StateOperators.Assignment;

        if ((isCreate || switchingToChangeShapeState) && string.IsNullOrEmpty(shapeStateName))
        {
            error = "changeShapeState triggers require shapeStateName.";
            return false;
        }

        // An edit with no state name anywhere is left alone.
        if (string.IsNullOrEmpty(shapeStateName))
            return true;

        // NOTAssignment is only accepted for a state name that ShapeStatesHelpers.IsToggleState
        // approves; the message names Hidden and Disabled.
        if (setOperator == StateOperators.NOTAssignment && !ShapeStatesHelpers.IsToggleState(shapeStateName))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "setStateOperator NOTAssignment requires shapeStateName to be Hidden or Disabled, not '{0}'.",
                shapeStateName);
            return false;
        }

        // The target id is resolved again here; an edit without any target skips the name check.
        var effectiveTargetId = GetEffectiveTargetId(update, projectModelHelper, existingTrigger);
        if (string.IsNullOrEmpty(effectiveTargetId))
            return true;

        // Player buttons are checked for availability and limited to player-button state names;
        // all other targets must be shapes that list the state.
        if (EditTriggerConventions.PlayerButtons.IsTargetId(effectiveTargetId))
        {
            if (!TryValidatePlayerButton(slideBase, effectiveTargetId, out error))
                return false;

            if (!ShapeStateTriggerHelper.IsValidPlayerButtonStateName(shapeStateName))
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "shapeStateName '{0}' is not a valid player button state. Use Normal, Hidden, or Disabled.",
                    shapeStateName);
                return false;
            }

            return true;
        }

        if (!projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveTargetId, out var shape, out error))
            return false;

        if (ShapeStateTriggerHelper.IsValidShapeStateName(shape!, shapeStateName))
            return true;

        error = string.Format(CultureInfo.InvariantCulture,
            "shapeStateName '{0}' is not a valid state for the target shape.",
            shapeStateName);
        return false;
    }

    /// <summary>
    /// Move needs a motion path id that resolves on the target shape. The id comes from the update
    /// or from the stored MotionPathGuid converted by MoveTriggerHelper.
    /// </summary>
    private static bool TryValidateMoveData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (!string.IsNullOrEmpty(update.MotionPathId) && action != Action.Move)
        {
            error = "motionPathId is only valid when action is Move.";
            return false;
        }

        if (action != Action.Move)
            return true;

        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        var switchingToMove = update.Action == Action.Move && existingAction != Action.Move;

        var effectiveTargetId = GetEffectiveTargetId(update, projectModelHelper, existingTrigger);
        var effectiveMotionPathId = !string.IsNullOrEmpty(update.MotionPathId)
            ? update.MotionPathId
            : existingTrigger != null
                ? MoveTriggerHelper.GetMotionPathId(existingTrigger.Data.MotionPathGuid)
                : null;

        if ((isCreate || switchingToMove) && string.IsNullOrEmpty(effectiveMotionPathId))
        {
            error = "Move triggers require motionPathId (from shapes[].animationTargets[] where kind is motionPath on the target shape).";
            return false;
        }

        if (string.IsNullOrEmpty(effectiveMotionPathId))
            return true;

        // Without a target shape the path cannot be matched, so this fails even when a path id is
        // present; a lookup error is kept, otherwise a Move-specific message is set.
        if (string.IsNullOrEmpty(effectiveTargetId) ||
            !projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveTargetId, out var targetShape, out error))
        {
            if (error == null)
                error = "Move triggers require targetId to be a shape id that owns the motion path.";

            return false;
        }

        // The path must resolve through TryResolveMotionPathGuid on the target shape itself;
        // otherwise the message points at that shape's motion-path animation targets.
        if (MoveTriggerHelper.TryResolveMotionPathGuid(targetShape!, effectiveMotionPathId, out _))
            return true;

        error = string.Format(CultureInfo.InvariantCulture,
            "motionPathId '{0}' is not a valid motion path for the target shape. Use shapes[].animationTargets[].id where kind is motionPath for that targetId.",
            effectiveMotionPathId);
        return false;
    }

    /// <summary>
    /// positiveCompletionStatus is only checked for belonging to CompleteCourse; its value is not
    /// inspected.
    /// </summary>
    private static bool TryValidateCompleteCourseData(TriggerUpdateModel update, ITriggerBase? existingTrigger, out string? error)
    {
        error = null;

        if (update.PositiveCompletionStatus == null)
            return true;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (action != Action.CompleteCourse)
        {
            error = "positiveCompletionStatus is only valid when action is completeCourse.";
            return false;
        }

        return true;
    }

    /// <summary>
    /// jumpToFileUrl carries its URL or file path in open and must not get targetId. Stored open
    /// values count only when the stored action is also jumpToFileUrl, so a trigger switching from
    /// another action must send open.
    /// </summary>
    private static bool TryValidateJumpToFileUrlData(TriggerUpdateModel update, ITriggerBase? existingTrigger, bool isCreate,
        out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (!string.IsNullOrEmpty(update.Open) && action != Action.jumpToFileUrl)
        {
            error = "open is only valid when action is jumpToFileUrl.";
            return false;
        }

        // Only the update's own targetId is tested, so a target stored from an earlier action does
        // not fail here.
        if (!string.IsNullOrEmpty(update.TargetId) && action == Action.jumpToFileUrl)
        {
            error = "jumpToFileUrl triggers use open for the URL or file path; omit targetId.";
            return false;
        }

        if (action != Action.jumpToFileUrl)
            return true;

        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        var switchingToJumpToFileUrl = update.Action == Action.jumpToFileUrl && existingAction != Action.jumpToFileUrl;

        // Whitespace-only open values count as missing here, although the earlier field gate skips
        // only null or empty ones.
        var effectiveOpen = !string.IsNullOrWhiteSpace(update.Open)
            ? update.Open
            : existingTrigger is { Data.Action: Action.jumpToFileUrl } && !string.IsNullOrWhiteSpace(existingTrigger.Data.Open)
                ? existingTrigger.Data.Open
                : null;

        if ((isCreate || switchingToJumpToFileUrl) && string.IsNullOrWhiteSpace(effectiveOpen))
        {
            error = "jumpToFileUrl triggers require open (URL or file path).";
            return false;
        }

        return true;
    }

    /// <summary>
    /// sendEmail follows the same pattern as jumpToFileUrl, with email in place of open: no
    /// targetId, and a non-blank recipient required on create or switch.
    /// </summary>
    private static bool TryValidateSendEmailData(TriggerUpdateModel update, ITriggerBase? existingTrigger, bool isCreate,
        out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if (!string.IsNullOrEmpty(update.Email) && action != Action.sendEmail)
        {
            error = "email is only valid when action is sendEmail.";
            return false;
        }

        if (!string.IsNullOrEmpty(update.TargetId) && action == Action.sendEmail)
        {
            error = "sendEmail triggers use email for the recipient address; omit targetId.";
            return false;
        }

        if (action != Action.sendEmail)
            return true;

        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        var switchingToSendEmail = update.Action == Action.sendEmail && existingAction != Action.sendEmail;

        // A stored email is reused only when the stored action is also sendEmail and the address
        // is not blank.
        var effectiveEmail = !string.IsNullOrWhiteSpace(update.Email)
            ? update.Email
            : existingTrigger is { Data.Action: Action.sendEmail } && !string.IsNullOrWhiteSpace(existingTrigger.Data.Email)
                ? existingTrigger.Data.Email
                : null;

        if ((isCreate || switchingToSendEmail) && string.IsNullOrWhiteSpace(effectiveEmail))
        {
            error = "sendEmail triggers require email (recipient address).";
            return false;
        }

        return true;
    }

    /// <summary>
    /// sendXApiStatement: its four xApi fields only with this action, no targetId, a verb on create
    /// or switch, and a target that fits the target type. Stored xApi data is used only when the
    /// stored action is also sendXApiStatement.
    /// </summary>
    private static bool TryValidateSendXApiStatementData(TriggerUpdateModel update, ProjectModelHelper projectModelHelper,
        ITriggerBase? existingTrigger, bool isCreate,
        out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        if ((update.XApiVerb != null || update.XApiTargetType != null ||
             !string.IsNullOrEmpty(update.XApiStatementTargetId) || !string.IsNullOrEmpty(update.XApiCustomTarget)) &&
            action != Action.SendXApiStatement)
        {
            error =
                "xApiVerb, xApiTargetType, xApiStatementTargetId, and xApiCustomTarget are only valid when action is sendXApiStatement.";
            return false;
        }

        if (!string.IsNullOrEmpty(update.TargetId) && action == Action.SendXApiStatement)
        {
            error = "sendXApiStatement triggers use xApiStatementTargetId or xApiCustomTarget; omit targetId.";
            return false;
        }

        if (action != Action.SendXApiStatement)
            return true;

        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        var switchingToSendXApi = update.Action == Action.SendXApiStatement && existingAction != Action.SendXApiStatement;
        var existingXApi = existingTrigger is { Data.Action: Action.SendXApiStatement }
            ? existingTrigger.Data.XApiStatementData
            : null;

        // The target type defaults to Slide when neither the update nor the stored data sets one.
        var effectiveTargetType = update.XApiTargetType ?? existingXApi?.TargetType ?? XApiTargetType.Slide;
        // A stored target guid is turned back into a slide or shape unique key by its target type;
        // Custom types and empty guids give null, leaving the id to come from the update.
        var effectiveTargetId = !string.IsNullOrWhiteSpace(update.XApiStatementTargetId)
            ? update.XApiStatementTargetId
            : existingXApi?.TargetType is XApiTargetType.Slide or XApiTargetType.Object &&
              existingXApi.TargetGuid != Guid.Empty
                ? existingXApi.TargetType == XApiTargetType.Slide
                    ? projectModelHelper.GetSlideUniqueKeyFromGuid(existingXApi.TargetGuid)
                    : projectModelHelper.GetShapeUniqueKeyFromGuid(existingXApi.TargetGuid)
                : null;
        // A stored custom target is reused only when the stored type is Custom and the text is not
        // blank.
        var effectiveCustomTarget = !string.IsNullOrWhiteSpace(update.XApiCustomTarget)
            ? update.XApiCustomTarget
            : existingXApi is { TargetType: XApiTargetType.Custom } && !string.IsNullOrWhiteSpace(existingXApi.CustomTarget)
                ? existingXApi.CustomTarget
                : null;

        // A verb is required only when there is no stored xApi data to keep; an edit switching
        // from another action has none, because existingXApi is null then.
        if ((isCreate || switchingToSendXApi) && update.XApiVerb == null && existingXApi == null)
        {
            error = "sendXApiStatement triggers require xApiVerb.";
            return false;
        }

        // Target checks run on create, on switch, or when any xApi field is sent; an edit touching
        // only other fields does not re-check the stored xApi target.
        if (isCreate || switchingToSendXApi || update.XApiVerb != null || update.XApiTargetType != null ||
            !string.IsNullOrEmpty(update.XApiStatementTargetId) ||
            !string.IsNullOrEmpty(update.XApiCustomTarget))
        {
            switch (effectiveTargetType)
            {
                case XApiTargetType.Slide:
                    // Slide targets must pass TryGetRootSlideForXApiTarget; a blank id and an
                    // unresolved id get different messages.
                    if (string.IsNullOrWhiteSpace(effectiveTargetId) ||
                        !projectModelHelper.TryGetRootSlideForXApiTarget(effectiveTargetId, out _))
                    {
                        error = string.IsNullOrWhiteSpace(effectiveTargetId)
                            ? "sendXApiStatement Slide targets require xApiStatementTargetId (root slide id)."
                            : string.Format(CultureInfo.InvariantCulture,
                                "sendXApiStatement slide target '{0}' is not a valid root slide id.",
                                effectiveTargetId);
                        return false;
                    }

                    break;
                case XApiTargetType.Object:
                    // Object targets must be found by GetShapeFromId, which is not limited to
                    // slideBase.
                    if (string.IsNullOrWhiteSpace(effectiveTargetId) ||
                        projectModelHelper.GetShapeFromId(effectiveTargetId) == null)
                    {
                        error = string.IsNullOrWhiteSpace(effectiveTargetId)
                            ? "sendXApiStatement Object targets require xApiStatementTargetId (shape id)."
                            : string.Format(CultureInfo.InvariantCulture,
                                "sendXApiStatement object target '{0}' is not a valid shape id.",
                                effectiveTargetId);
                        return false;
                    }

                    break;
                case XApiTargetType.Custom:
                    if (string.IsNullOrWhiteSpace(effectiveCustomTarget))
                    {
                        error = "sendXApiStatement Custom targets require xApiCustomTarget.";
                        return false;
                    }

                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// Quiz options: each review or print flag belongs to one action, FinishQuizSL takes no
    /// targetId, and review or reset options need a results slide linked to a quiz.
    /// </summary>
    private static bool TryValidateQuizActionData(TriggerUpdateModel update, ProjectModelHelper projectModelHelper,
        ITriggerBase? existingTrigger, out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        // Any of the four option flags counts, even when the flags are set for actions they are
        // later rejected for.
        var hasReviewOptions = update.PromptForUserName is not null ||
                               update.ShowCorrectIncorrectInReview is not null ||
                               update.ReviewIncorrectQuestionsOnly is not null ||
                               update.ResetIncorrectQuestionsOnly is not null;

        if (update.PromptForUserName != null && action != Action.PrintQuizResultsSL)
        {
            error = "promptForUserName is only valid when action is PrintQuizResultsSL.";
            return false;
        }

        if (update.ShowCorrectIncorrectInReview != null && action != Action.ReviewQuizSL)
        {
            error = "showCorrectIncorrectInReview is only valid when action is ReviewQuizSL.";
            return false;
        }

        if (update.ReviewIncorrectQuestionsOnly != null && action != Action.ReviewQuizSL)
        {
            error = "reviewIncorrectQuestionsOnly is only valid when action is ReviewQuizSL.";
            return false;
        }

        if (update.ResetIncorrectQuestionsOnly != null && action != Action.ResetQuizSL)
        {
            error = "resetIncorrectQuestionsOnly is only valid when action is ResetQuizSL.";
            return false;
        }

        if (!string.IsNullOrEmpty(update.TargetId) && action == Action.FinishQuizSL)
        {
            error = "FinishQuizSL triggers omit targetId.";
            return false;
        }

        // Actions outside the quiz group that send no options exit here; FinishQuizSL exits just
        // after with nothing more to check.
        if (action != Action.FinishQuizSL && action != Action.submitInteraction &&
            !ResultsSlideTargetActions.Contains(action) && !hasReviewOptions)
            return true;

        if (action == Action.FinishQuizSL)
            return true;

        // Only ReviewQuizSL and ResetQuizSL with options are checked further: the effective
        // target, with the stored fallback, must be a results slide that
        // TryGetQuizFromResultsSlide links to a quiz.
        if (hasReviewOptions && action is Action.ReviewQuizSL or Action.ResetQuizSL)
        {
            var effectiveTargetId = GetEffectiveTargetId(update, projectModelHelper, existingTrigger);
            if (string.IsNullOrWhiteSpace(effectiveTargetId))
            {
                error =
                    "SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL triggers require targetId (results slide id from resultsSlides[]).";
                return false;
            }

            if (!projectModelHelper.TryGetResultsSlide(effectiveTargetId, out var resultsSlide, out error))
                return false;

            if (projectModelHelper.TryGetQuizFromResultsSlide(resultsSlide) == null)
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "ReviewQuizSL and ResetQuizSL option fields require a results slide linked to a quiz; target '{0}' has no quiz.",
                    effectiveTargetId.Trim());
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// OnStateChange: the state filter fields only with that event, a state name and watched shapes
    /// on create or switch, parseable stateInclude and statesAreNot, and the state name valid on at
    /// least one watched shape.
    /// </summary>
    private static bool TryValidateStateChangeData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var effectiveEvent = !string.IsNullOrEmpty(update.OnStringEvent)
            ? update.OnStringEvent
            : existingTrigger?.Data.OnStringEvent;

        // Sending stateObjectIds, even an empty array, counts as using a filter.
        var hasStateFilters = !string.IsNullOrEmpty(update.StateName) ||
                              update.StateObjectIds != null ||
                              !string.IsNullOrEmpty(update.StateInclude) ||
                              !string.IsNullOrEmpty(update.StatesAreNot);

        if (hasStateFilters && !string.Equals(effectiveEvent, "OnStateChange", StringComparison.OrdinalIgnoreCase))
        {
            error = "stateName, stateObjectIds, stateInclude, and statesAreNot are only valid when onStringEvent is OnStateChange.";
            return false;
        }

        if (!string.Equals(effectiveEvent, "OnStateChange", StringComparison.OrdinalIgnoreCase))
            return true;

        var existingEvent = existingTrigger?.Data.OnStringEvent;
        // Switching means the update names OnStateChange while the stored event is anything else.
        var switchingToStateChange = !string.IsNullOrEmpty(update.OnStringEvent) &&
                                     string.Equals(update.OnStringEvent, "OnStateChange", StringComparison.OrdinalIgnoreCase) &&
                                     !string.Equals(existingEvent, "OnStateChange", StringComparison.OrdinalIgnoreCase);

        var effectiveStateName = !string.IsNullOrEmpty(update.StateName)
            ? update.StateName
            : existingTrigger?.Data.StateName;

        if ((isCreate || switchingToStateChange) && string.IsNullOrEmpty(effectiveStateName))
        {
            error = "OnStateChange triggers require stateName.";
            return false;
        }

        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);

        // Watched shapes come from update.StateObjectIds as sent, empty array included, else from
        // stored guids mapped to unique keys on slideBase with unresolved guids dropped. Example:
        // three stored guids of which one no longer maps yield a two-id array.
        var effectiveStateObjectIds = update.StateObjectIds ??
               (existingTrigger?.Data.StatesObjectsGuids is { Count: > 0 } guids && slideBase != null
                   ? guids
                       .Select(guid => ProjectModelHelper.GetShapeUniqueKeyOnSlide(slideBase, guid))
                       .Where(uniqueKey => !string.IsNullOrEmpty(uniqueKey))
                       .ToArray()
                   : null);

        // The source id counts as a watched shape when no list resolves.
        var hasResolvableWatchedShapes = (effectiveStateObjectIds is { Length: > 0 }) ||
                                         !string.IsNullOrEmpty(effectiveSourceId);

        if ((isCreate || switchingToStateChange) && !hasResolvableWatchedShapes)
        {
            error = "OnStateChange triggers require stateObjectIds or sourceId.";
            return false;
        }

        // stateInclude and statesAreNot are trimmed and must parse through
        // StateChangeTriggerHelper; text that does not parse fails with the accepted words listed.
        if (!string.IsNullOrWhiteSpace(update.StateInclude) &&
            !StateChangeTriggerHelper.TryParseStateInclude(update.StateInclude.Trim(), out _))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Invalid stateInclude '{0}'. Use includeAll, includeAnyOf, or includeNoneOf (aliases: all, any, none).",
                update.StateInclude);
            return false;
        }

        if (!string.IsNullOrWhiteSpace(update.StatesAreNot) &&
            !StateChangeTriggerHelper.TryParseStatesAreNot(update.StatesAreNot.Trim(), out _))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Invalid statesAreNot '{0}'. Use IsAre or IsAreNot (aliases: are, is, not).",
                update.StatesAreNot);
            return false;
        }

        // An edit with no state name anywhere stops before the shape checks.
        if (string.IsNullOrEmpty(effectiveStateName))
            return true;

        // The list wins when it has entries; otherwise the source alone is watched, and an edit
        // with neither passes.
        var watchedShapeIds = effectiveStateObjectIds is { Length: > 0 }
            ? effectiveStateObjectIds
            : !string.IsNullOrEmpty(effectiveSourceId)
                ? new[] { effectiveSourceId }
                : Array.Empty<string>();

        if (watchedShapeIds.Length == 0)
            return true;

        // Every watched id must be a shape on slideBase, but the state name needs to be valid on
        // only one of them. Example: watching two shapes with a state name that only the first one
        // has still passes.
        var hasValidState = false;
        foreach (var watchedShapeId in watchedShapeIds)
        {
            if (!projectModelHelper.TryGetShapeOnSlide(slideBase, watchedShapeId, out var watchedShape, out error))
                return false;

            if (ShapeStateTriggerHelper.IsValidShapeStateName(watchedShape!, effectiveStateName))
                hasValidState = true;
        }

        if (hasValidState)
            return true;

        error = string.Format(CultureInfo.InvariantCulture,
            "stateName '{0}' is not a valid state for the watched shape(s).",
            effectiveStateName);
        return false;
    }

    /// <summary>
    /// OnAnimationComplete: animationId only with that event; on create or switch the source must
    /// be a shape and an animation id must be given or found as the shape's default; then any known
    /// ids must resolve on that shape.
    /// </summary>
    private static bool TryValidateAnimationCompleteData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var effectiveEvent = !string.IsNullOrEmpty(update.OnStringEvent)
            ? update.OnStringEvent
            : existingTrigger?.Data.OnStringEvent;

        if (!string.IsNullOrEmpty(update.AnimationId) &&
            !string.Equals(effectiveEvent, "OnAnimationComplete", StringComparison.OrdinalIgnoreCase))
        {
            error = "animationId is only valid when onStringEvent is OnAnimationComplete.";
            return false;
        }

        if (!string.Equals(effectiveEvent, "OnAnimationComplete", StringComparison.OrdinalIgnoreCase))
            return true;

        var existingEvent = existingTrigger?.Data.OnStringEvent;
        var switchingToAnimationComplete = !string.IsNullOrEmpty(update.OnStringEvent) &&
                                           string.Equals(update.OnStringEvent, "OnAnimationComplete", StringComparison.OrdinalIgnoreCase) &&
                                           !string.Equals(existingEvent, "OnAnimationComplete", StringComparison.OrdinalIgnoreCase);

        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);

        // A stored animation guid is converted back to an id by AnimationCompleteTriggerHelper.
        var effectiveAnimationId = !string.IsNullOrEmpty(update.AnimationId)
            ? update.AnimationId
            : existingTrigger != null
                ? AnimationCompleteTriggerHelper.GetAnimationId(existingTrigger.Data.AnimationGuid)
                : null;

        if (isCreate || switchingToAnimationComplete)
        {
            if (string.IsNullOrEmpty(effectiveSourceId) ||
                !projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveSourceId, out var sourceShapeOnCreate, out error))
            {
                // A lookup error is kept, and a generic shape-id message is used only when the
                // lookup gave none.
                if (error == null)
                    error = "OnAnimationComplete triggers require sourceId to be a shape id.";

                return false;
            }

            // When no id is given, TryGetDefaultAnimationId supplies one from the source shape;
            // only if that also yields nothing does the create fail.
            if (string.IsNullOrEmpty(effectiveAnimationId))
                effectiveAnimationId = AnimationCompleteTriggerHelper.TryGetDefaultAnimationId(sourceShapeOnCreate!);

            if (string.IsNullOrEmpty(effectiveAnimationId))
            {
                error = "OnAnimationComplete triggers require animationId.";
                return false;
            }
        }

        // The remaining checks need both ids; an edit missing either passes here.
        if (string.IsNullOrEmpty(effectiveSourceId) || string.IsNullOrEmpty(effectiveAnimationId))
            return true;

        if (!projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveSourceId, out var sourceShape, out error))
        {
            if (error == null)
                error = "OnAnimationComplete triggers require sourceId to be a shape id.";

            return false;
        }

        // The source shape must support OnAnimationComplete before its animation id is resolved.
        if (!sourceShape!.SupportsEvent("OnAnimationComplete"))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Shape '{0}' does not support event '{1}'.",
                effectiveSourceId, "OnAnimationComplete");
            return false;
        }

        // The id must resolve through TryResolveAnimationGuid on the source shape; otherwise the
        // message lists the id forms that are accepted.
        if (AnimationCompleteTriggerHelper.TryResolveAnimationGuid(sourceShape, effectiveAnimationId, out _))
            return true;

        error = string.Format(CultureInfo.InvariantCulture,
            "animationId '{0}' is not a valid animation target for the source shape. Use shapes[].animationTargets[].id from injected context or EditTriggerTool jq for that sourceId; entrance and exit may use \"entrance\" or \"exit\"; emphasis and motion path require a target id or unambiguous animationTargets[].name.",
            effectiveAnimationId);
        return false;
    }

    /// <summary>
    /// OnKeyPress: keyPressData only with that event; on create or switch a source and a positive
    /// key value are required; any known source must be the slide/layer, a slide with the same key,
    /// or a shape that supports OnKeyPress.
    /// </summary>
    private static bool TryValidateKeyPressData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var effectiveEvent = !string.IsNullOrEmpty(update.OnStringEvent)
            ? update.OnStringEvent
            : existingTrigger?.Data.OnStringEvent;

        if (update.KeyPressData != null && !string.Equals(effectiveEvent, "OnKeyPress", StringComparison.OrdinalIgnoreCase))
        {
            error = "keyPressData is only valid when onStringEvent is OnKeyPress.";
            return false;
        }

        if (!string.Equals(effectiveEvent, "OnKeyPress", StringComparison.OrdinalIgnoreCase))
            return true;

        var existingEvent = existingTrigger?.Data.OnStringEvent;
        var switchingToKeyPress = !string.IsNullOrEmpty(update.OnStringEvent) &&
                                  string.Equals(update.OnStringEvent, "OnKeyPress", StringComparison.OrdinalIgnoreCase) &&
                                  !string.Equals(existingEvent, "OnKeyPress", StringComparison.OrdinalIgnoreCase);

        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);
        // Stored key data is reused only when the stored event is OnKeyPress and its Keys value is
        // not Keys.None; it is cast to int to match the update's type.
        var effectiveKeyData = update.KeyPressData ??
                                (existingTrigger != null &&
                                 string.Equals(existingTrigger.Data.OnStringEvent, "OnKeyPress", StringComparison.OrdinalIgnoreCase) &&
                                 existingTrigger.Data.OnKeyPressData != Keys.None
                                        ? (int?)existingTrigger.Data.OnKeyPressData
                                        : null);

        if (isCreate || switchingToKeyPress)
        {
            if (string.IsNullOrEmpty(effectiveSourceId))
            {
                error = "New triggers must include sourceId (the slide or shape id where the event fires).";
                return false;
            }

            // Zero or negative values fail, and Keys.None is 0, so a None key never satisfies
            // this.
            if (!effectiveKeyData.HasValue || effectiveKeyData.GetValueOrDefault() <= 0)
            {
                error = "OnKeyPress triggers require keyPressData (Windows Forms Keys integer).";
                return false;
            }

            if (!TryValidateKeyPressSource(slideBase, projectModelHelper, effectiveSourceId, out error))
                return false;
        }

        // Any known source is checked on every call, whether or not the trigger is new.
        if (!string.IsNullOrEmpty(effectiveSourceId) &&
            !TryValidateKeyPressSource(slideBase, projectModelHelper, effectiveSourceId, out error))
            return false;

        return true;
    }

    /// <summary>
    /// Accepts the slide/layer key itself, an id whose GetSlideBaseFromId result has the same
    /// unique key, or a shape on slideBase that supports OnKeyPress.
    /// </summary>
    private static bool TryValidateKeyPressSource(ISlideBase slideBase, ProjectModelHelper projectModelHelper,
        string effectiveSourceId, out string? error)
    {
        if (effectiveSourceId.Equals(slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
        {
            error = null;
            return true;
        }

        var rootSlide = projectModelHelper.GetSlideBaseFromId(effectiveSourceId, false);
        if (rootSlide != null && rootSlide.UniqueKey.Equals(slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
        {
            error = null;
            return true;
        }

        if (projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveSourceId, out var shape, out error))
        {
            if (!shape!.SupportsEvent("OnKeyPress"))
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "Shape '{0}' does not support event '{1}'.",
                    effectiveSourceId, "OnKeyPress");
                return false;
            }

            error = null;
            return true;
        }

        // A lookup error is kept; the broader message is used only when the lookup gave none.
        if (error == null)
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "sourceId '{0}' is not the target slide/layer id '{1}' or a shape on that slide/layer.",
                effectiveSourceId, slideBase.UniqueKey);
        }

        return false;
    }

    /// <summary>
    /// Control-shape events: on create, or when the update names a control event different from the
    /// stored event, a source is required; in every case a known source must be a shape that
    /// supports the event.
    /// </summary>
    private static bool TryValidateControlShapeEventData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var effectiveEvent = !string.IsNullOrEmpty(update.OnStringEvent)
            ? update.OnStringEvent
            : existingTrigger?.Data.OnStringEvent;

        if (!IsControlShapeEvent(effectiveEvent))
            return true;

        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);
        var existingEvent = existingTrigger?.Data.OnStringEvent;
        // Switching compares the update's event with the stored one directly, so moving from
        // OnSliderMoves to OnDialTurns counts as switching.
        var switchingToControlEvent = !string.IsNullOrEmpty(update.OnStringEvent) &&
                                    IsControlShapeEvent(update.OnStringEvent) &&
                                    !string.Equals(existingEvent, update.OnStringEvent, StringComparison.OrdinalIgnoreCase);

        var sourceId = effectiveSourceId;
        var evtName = effectiveEvent!;

        if (isCreate || switchingToControlEvent)
        {
            if (string.IsNullOrEmpty(sourceId))
            {
                error = "New triggers must include sourceId (the slide or shape id where the event fires).";
                return false;
            }

            return TryValidateControlShapeSource(slideBase, projectModelHelper, evtName, sourceId, out error);
        }

        // An edit with no resolvable source passes.
        if (string.IsNullOrEmpty(sourceId))
            return true;

        return TryValidateControlShapeSource(slideBase, projectModelHelper, evtName, sourceId, out error);
    }

    /// <summary>
    /// The slide/layer key is rejected outright; any other id must be a shape on slideBase whose
    /// SupportsEvent accepts the event.
    /// </summary>
    private static bool TryValidateControlShapeSource(ISlideBase slideBase, ProjectModelHelper projectModelHelper,
        string effectiveEvent, string effectiveSourceId, out string? error)
    {
        if (effectiveSourceId.Equals(slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "{0} triggers require sourceId to be a shape id.",
                effectiveEvent);
            return false;
        }

        if (!projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveSourceId, out var shape, out error))
        {
            if (error == null)
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "{0} triggers require sourceId to be a shape id.",
                    effectiveEvent);
            }

            return false;
        }

        if (!shape!.SupportsEvent(effectiveEvent))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Shape '{0}' does not support event '{1}'.",
                effectiveSourceId, effectiveEvent);
            return false;
        }

        error = null;
        return true;
    }

    /// <summary>
    /// OnTimelineEvent needs timeSeconds or cuePointId on create, and never both. Cue points must
    /// exist on the source timeline and times must lie within its length.
    /// </summary>
    private static bool TryValidateOnTimelineEventTime(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, string effectiveEvent,
        bool isCreate, out string? error)
    {
        error = null;

        if (!string.Equals(effectiveEvent, "OnTimelineEvent", StringComparison.OrdinalIgnoreCase))
            return true;

        var hasTimeSeconds = update.TimeSeconds.HasValue;
        var hasCuePoint = update.CuePointId.HasValue;

        if (isCreate && !hasTimeSeconds && !hasCuePoint)
        {
            error = "OnTimelineEvent triggers require timeSeconds or cuePointId.";
            return false;
        }

        // An edit that sends neither keeps its stored timing unchecked.
        if (!hasTimeSeconds && !hasCuePoint)
            return true;

        if (hasTimeSeconds && hasCuePoint)
        {
            error = "OnTimelineEvent triggers cannot include both timeSeconds and cuePointId.";
            return false;
        }

        // The source timeline is resolved before either value is checked; only a create whose
        // source fails the lookup stops here.
        if (!TryResolveOnTimelineEventSourceTimeline(update, slideBase, projectModelHelper, existingTrigger,
                out var timelineTarget, out error))
            return false;

        if (hasCuePoint)
        {
            if (!TryValidateCuePointExists(timelineTarget, update.CuePointId!.Value,
                    "cuePointId {0} was not found on the source timeline.", out error))
                return false;
        }

        if (hasTimeSeconds && timelineTarget != null)
        {
            // Same conversion as the seek check: Duration 12000 allows 0 through 12 seconds, so
            // 12.5 fails. No range check happens when no timeline resolves.
            var maxSeconds = timelineTarget.Duration / 1000d;
            if (update.TimeSeconds!.Value < 0 || update.TimeSeconds.Value > maxSeconds)
            {
                error = string.Format(CultureInfo.InvariantCulture,
                    "timeSeconds {0} is out of range for the source timeline (0 through {1} seconds).",
                    update.TimeSeconds, maxSeconds);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Finds the timeline an OnTimelineEvent source refers to. A source that resolves wins; on an
    /// edit, a failed lookup or missing source falls back to the stored trigger's ITrigger when it
    /// is an ISlideBase, otherwise to slideBase.
    /// </summary>
    private static bool TryResolveOnTimelineEventSourceTimeline(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, out ISlideBase? timelineTarget,
        out string? error)
    {
        timelineTarget = null;
        error = null;

        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);
        if (!string.IsNullOrEmpty(effectiveSourceId))
        {
            if (projectModelHelper.TryGetTimelineTargetOnSlide(slideBase, effectiveSourceId, out timelineTarget, out error))
                return true;

            // A create whose source fails the lookup returns false with the lookup's error.
            if (existingTrigger == null)
                return false;

            timelineTarget = existingTrigger.ITrigger as ISlideBase ?? slideBase;
            error = null;
            return true;
        }

        if (existingTrigger != null)
            timelineTarget = existingTrigger.ITrigger as ISlideBase ?? slideBase;

        return true;
    }

    /// <summary>
    /// A null timeline counts as not found; the format string receives the cue point id as {0}.
    /// </summary>
    private static bool TryValidateCuePointExists(ISlideBase? timelineTarget, int cuePointId, string failureMessageFormat,
        out string? error)
    {
        if (timelineTarget == null || TimelineTriggerHelper.GetCuePoint(timelineTarget, cuePointId) == null)
        {
            error = string.Format(CultureInfo.InvariantCulture, failureMessageFormat, cuePointId);
            return false;
        }

        error = null;
        return true;
    }

    /// <summary>
    /// Recovers the timeline a stored pause, resume or seek trigger points at: first its target id
    /// through TryGetTimelineTargetOnSlide, then the action's stored guid matched against the root
    /// slide and its sub-slides, falling back to slideBase.
    /// </summary>
    private static ISlideBase? ResolveTimelineTargetFromTrigger(ITriggerBase existingTrigger, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper)
    {
        var existingTargetId = projectModelHelper.GetTriggerTargetId(existingTrigger);
        if (!string.IsNullOrEmpty(existingTargetId) &&
            projectModelHelper.TryGetTimelineTargetOnSlide(slideBase, existingTargetId!, out var explicitTimelineTarget, out _))
            return explicitTimelineTarget;

        // Each timeline action stores its guid in a different field; other actions give
        // Guid.Empty, which means slideBase.
        var targetGuid = existingTrigger.Data.Action switch
        {
            Action.SeekTimeline => existingTrigger.Data.SeekTimelineData.Target,
            Action.PauseTimeline => existingTrigger.Data.PauseTimelineGuid,
            Action.ResumeTimeline => existingTrigger.Data.ResumeTimelineGuid,
            _ => Guid.Empty
        };

        if (targetGuid == Guid.Empty)
            return slideBase;

        // The root slide comes from SlideContextHelper; a result that is not an ISlide falls back
        // to slideBase.
        var rootSlide = SlideContextHelper.GetRootSlide(slideBase) as ISlide;
        if (rootSlide != null && rootSlide.Guid == targetGuid)
            return rootSlide;

        if (rootSlide == null)
            return slideBase;

        // A guid matching none of the root slide's sub-slides also falls back to slideBase.
        var matchingSubSlide = rootSlide.SubSlides.FirstOrDefault(subSlide => subSlide.Guid == targetGuid);
        return matchingSubSlide ?? slideBase;
    }

    /// <summary>
    /// OnVariableValueChange: variableChangeId only with that event, any known source must be the
    /// slide/layer, a variable id is required on create or switch, and the variable must resolve
    /// and not be a System variable.
    /// </summary>
    private static bool TryValidateVariableValueChangeData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var effectiveEvent = !string.IsNullOrEmpty(update.OnStringEvent)
            ? update.OnStringEvent
            : existingTrigger?.Data.OnStringEvent;

        if (!string.IsNullOrEmpty(update.VariableChangeId) &&
            !string.Equals(effectiveEvent, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase))
        {
            error = "variableChangeId is only valid when onStringEvent is OnVariableValueChange.";
            return false;
        }

        if (!string.Equals(effectiveEvent, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase))
            return true;

        var existingEvent = existingTrigger?.Data.OnStringEvent;
        var switchingToVariableChange = !string.IsNullOrEmpty(update.OnStringEvent) &&
                                        string.Equals(update.OnStringEvent, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase) &&
                                        !string.Equals(existingEvent, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase);

        var effectiveSourceIdForVariableEvent = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);
        if (!string.IsNullOrEmpty(effectiveSourceIdForVariableEvent) &&
            !effectiveSourceIdForVariableEvent.Equals(slideBase.UniqueKey, StringComparison.OrdinalIgnoreCase))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "OnVariableValueChange triggers require sourceId to be the target slide/layer id '{0}'.",
                slideBase.UniqueKey);
            return false;
        }

        // A stored variable guid is converted to a context id through VariableContextIdHelper with
        // the project's variables; an empty guid gives null.
        var effectiveVariableId = !string.IsNullOrEmpty(update.VariableChangeId)
            ? update.VariableChangeId
            : existingTrigger?.Data.VariableChangeGuid is { } guid && guid != Guid.Empty
                ? VariableContextIdHelper.GetContextId(guid, slideBase?.Project?.Variables)
                : null;

        if ((isCreate || switchingToVariableChange) && string.IsNullOrEmpty(effectiveVariableId))
        {
            error = "OnVariableValueChange triggers require variableChangeId (variable id from variables[]).";
            return false;
        }

        if (string.IsNullOrEmpty(effectiveVariableId))
            return true;

        if (!projectModelHelper.TryGetVariable(slideBase, effectiveVariableId, out var variable, out error))
            return false;

        // System variables are rejected even when they resolve.
        if (variable!.VariableType == VariableType.System)
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Variable '{0}' is a slide-scoped System variable and cannot be used with OnVariableValueChange.",
                effectiveVariableId);
            return false;
        }

        return true;
    }

    /// <summary>
    /// adjustVar: adjustVariableData only with adjustVar; a read-write target variable; an operator
    /// on create or switch; operator fits the data type and is not conditional; bool, random and
    /// value-variable rules; one value source; and finally some value to assign.
    /// </summary>
    private static bool TryValidateAdjustVariableData(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, bool isCreate, out string? error)
    {
        error = null;

        var action = update.Action ?? existingTrigger?.Data.Action ?? default(Action);
        // Only data that reports HasApplicableChanges counts, so an empty adjustVariableData
        // object sent with another action is not rejected.
        if (update.AdjustVariableData?.HasApplicableChanges() == true && action != Action.adjustVar)
        {
            error = "adjustVariableData is only valid when action is adjustVar.";
            return false;
        }

        if (action != Action.adjustVar)
            return true;

        var existingAction = existingTrigger?.Data.Action ?? default(Action);
        var switchingToAdjustVariable = update.Action == Action.adjustVar && existingAction != Action.adjustVar;

        var effectiveTargetId = GetEffectiveTargetId(update, projectModelHelper, existingTrigger);
        if ((isCreate || switchingToAdjustVariable) && string.IsNullOrEmpty(effectiveTargetId))
        {
            error = "adjustVar triggers require targetId (variable id from variables[]).";
            return false;
        }

        if (string.IsNullOrEmpty(effectiveTargetId))
            return true;

        if (!projectModelHelper.TryGetVariable(slideBase, effectiveTargetId, out var variable, out error))
            return false;

        if (variable!.VariableAccess != VariableAccess.readwrite)
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Variable '{0}' cannot be adjusted (read-only).",
                effectiveTargetId);
            return false;
        }

        var adjustData = update.AdjustVariableData;
        var existingData = existingTrigger?.Data;
        // The operator falls back from the update to the stored trigger data, whatever its stored
        // action, and then to Assignment.
        var effectiveOperator = adjustData?.VariableOperator ?? existingData?.VariableOperator ?? Operators.Assignment;

        // An operator is required only when no stored trigger data exists at all; an edit
        // switching from another action can rely on the stored VariableOperator.
        if ((isCreate || switchingToAdjustVariable) &&
            (adjustData?.VariableOperator == null && existingData == null))
        {
            error = "adjustVar triggers require adjustVariableData.variableOperator.";
            return false;
        }

        // The operator is tested only when sent in this update: OperatorDataValues must allow it
        // for the variable's data type, and conditional operators are refused.
        if (adjustData?.VariableOperator != null &&
            (!OperatorDataValues.ContainsVarDataType(new[] { variable.VariableDataType }, effectiveOperator) ||
             OperatorDataValues.IsConditional(effectiveOperator)))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "variableOperator '{0}' is not valid for variable data type '{1}'.",
                effectiveOperator, variable.VariableDataType);
            return false;
        }

        if (adjustData?.BoolValue != null && effectiveOperator != Operators.Assignment)
        {
            error = "boolValue is only valid when variableOperator is Assignment.";
            return false;
        }

        // useRandom is limited to Assignment on Number variables.
        if (adjustData?.UseRandom == true &&
            (effectiveOperator != Operators.Assignment || variable.VariableDataType != VariableDataType.Number))
        {
            error = "useRandom is only valid when variableOperator is Assignment on a Number variable.";
            return false;
        }

        // useRandom needs both bounds in the update, or a stored trigger already using random.
        if (adjustData?.UseRandom == true && !HasCompleteRandomBounds(adjustData, existingData))
        {
            error = "useRandom requires randomMin and randomMax.";
            return false;
        }

        // Bounds merge update values over stored ones. Example: stored random 1..10 with update
        // RandomMax 0 gives min 1 and max 0, which fails.
        if (adjustData?.UseRandom == true &&
            TryGetEffectiveRandomBounds(adjustData, existingData, out var randomMin, out var randomMax) &&
            randomMax < randomMin)
        {
            error = "randomMax must be greater than or equal to randomMin.";
            return false;
        }

        // A value variable, when named, must resolve on slideBase like the target.
        if (!string.IsNullOrEmpty(adjustData?.ValueVariableId) &&
            !projectModelHelper.TryGetVariable(slideBase, adjustData.ValueVariableId!, out _, out error))
            return false;

        if (adjustData?.HasConflictingValueFields() == true)
        {
            error = "adjustVariableData cannot include more than one value source (stringValue, numberValue, boolValue, valueVariableId, or useRandom).";
            return false;
        }

        // An edit that keeps adjustVar and sends no data skips the value requirement.
        if (!isCreate && !switchingToAdjustVariable && adjustData == null)
            return true;

        // The value can come from explicit fields, a text-entry source shape, or NOT on a Boolean;
        // the first that applies ends the check.
        if (HasExplicitAdjustVariableValue(adjustData, existingData, effectiveOperator,
                variable.VariableDataType, existingTrigger?.Data.Action == Action.adjustVar))
            return true;

        if (CanUseTextEntryImplicitAssignment(update, slideBase, projectModelHelper, existingTrigger, effectiveOperator))
            return true;

        if (effectiveOperator == Operators.NOTAssignment &&
            variable.VariableDataType == VariableDataType.Boolean)
            return true;

        error = "adjustVar triggers require a value (stringValue, numberValue, boolValue, valueVariableId, useRandom with randomMin and randomMax, or text-entry assignment).";
        return false;
    }

    /// <summary>
    /// Decides whether an adjustVar has something to assign, from the update first and then stored
    /// data. Stored data counts for Number variables under integer operators or Assignment only
    /// when the stored action was adjustVar; Boolean assignment needs a stored BoolValue; other
    /// cases need VariableValue1.
    /// </summary>
    private static bool HasExplicitAdjustVariableValue(AdjustVariableDataModel? adjustData, ITriggerData? existingData,
        Operators effectiveOperator, VariableDataType variableDataType, bool existingIsAdjustVar)
    {
        if (adjustData != null)
        {
            if (!string.IsNullOrEmpty(adjustData.ValueVariableId))
                return true;

            if (adjustData.StringValue != null)
                return true;

            if (adjustData.NumberValue.HasValue)
                return true;

            if (adjustData.BoolValue.HasValue)
                return true;

            if (HasCompleteRandomBounds(adjustData, existingData))
                return true;
        }

        if (existingData == null)
            return false;

        // A stored variable reference counts only when its guid is not empty.
        if (existingData.UseVariable1 && existingData.Variable1Guid != Guid.Empty)
            return true;

        if (existingData.UseRandom)
            return true;

        // NOTAssignment needs no stored value at all.
        if (effectiveOperator == Operators.NOTAssignment)
            return true;

        if (existingIsAdjustVar && variableDataType == VariableDataType.Number &&
            (OperatorDataValues.UsedForInt(effectiveOperator) || effectiveOperator == Operators.Assignment))
            return true;

        if (effectiveOperator == Operators.Assignment && variableDataType == VariableDataType.Boolean)
            return !string.IsNullOrEmpty(existingData.BoolValue);

        return !string.IsNullOrEmpty(existingData.VariableValue1);
    }

    /// <summary>
    /// True only when the update sets UseRandom: both bounds in the update, or stored data that
    /// already uses random.
    /// </summary>
    private static bool HasCompleteRandomBounds(AdjustVariableDataModel? adjustData, ITriggerData? existingData)
    {
        if (adjustData?.UseRandom != true)
            return false;

        if (adjustData.RandomMin.HasValue && adjustData.RandomMax.HasValue)
            return true;

        if (existingData == null)
            return false;

        return existingData.UseRandom;
    }

    /// <summary>
    /// Returns whether any bound is known; a missing bound becomes the stored value when stored
    /// data uses random, else 0. Example: update RandomMin 3 with stored random 1..10 gives 3..10.
    /// </summary>
    private static bool TryGetEffectiveRandomBounds(AdjustVariableDataModel? adjustData, ITriggerData? existingData,
        out int randomMin, out int randomMax)
    {
        randomMin = adjustData?.RandomMin ?? (existingData?.UseRandom == true ? existingData.RandomMin : 0);
        randomMax = adjustData?.RandomMax ?? (existingData?.UseRandom == true ? existingData.RandomMax : 0);

        return adjustData?.RandomMin.HasValue == true ||
               adjustData?.RandomMax.HasValue == true ||
               existingData?.UseRandom == true;
    }

    /// <summary>
    /// Assignment without an explicit value is allowed when the source shape is an ITrigger whose
    /// AssignsValueToVariable is true; any other operator, missing source or failed lookup returns
    /// false.
    /// </summary>
    private static bool CanUseTextEntryImplicitAssignment(TriggerUpdateModel update, ISlideBase slideBase,
        ProjectModelHelper projectModelHelper, ITriggerBase? existingTrigger, Operators effectiveOperator)
    {
        if (effectiveOperator != Operators.Assignment)
            return false;

        var effectiveSourceId = GetEffectiveSourceId(update, projectModelHelper, existingTrigger);
        if (string.IsNullOrEmpty(effectiveSourceId) ||
            !projectModelHelper.TryGetShapeOnSlide(slideBase, effectiveSourceId, out var shape, out _))
            return false;

        return shape is ITrigger { AssignsValueToVariable: true };
    }

    /// <summary>
    /// A player-button id must map to a guid through PlayerButtons.TryGetPlayerButtonGuid and be
    /// available on the root slide of slideBase; a slide without a root slide rejects every button.
    /// </summary>
    private static bool TryValidatePlayerButton(ISlideBase slideBase, string buttonId, out string? error)
    {
        var rootSlide = slideBase.RootSlide;
        if (rootSlide == null)
        {
            error = "Player navigation buttons are not available on this slide.";
            return false;
        }

        if (!EditTriggerConventions.PlayerButtons.TryGetPlayerButtonGuid(buttonId, out var playerButtonGuid) ||
            !TriggerPlayerControls.IsPlayerControlAvailableOnSlide(rootSlide, playerButtonGuid))
        {
            error = string.Format(CultureInfo.InvariantCulture,
                "Player button '{0}' is not available on this slide.",
                buttonId);
            return false;
        }

        error = null;
        return true;
    }
}
