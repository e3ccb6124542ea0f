/*
 * Predicates that classify trigger data by click event, frame action Guid, action, stored
 * navigation intent and NavigationState flags. Direction comes from the stored NavigationIntent.
 * Button and gesture tests additionally require the matching flag, and jump tests require
 * jumpToSlide or jumpToScene. The default and unused tests also check for conditions not marked
 * for deletion. NavigationTriggers and NavigationTriggerQuery use these tests to decide which
 * triggers to edit or remove.
 */
namespace Zaldaren.Design.Triggers;

using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;

public static class NavigationTriggerRules
{
    /// <summary>
    /// A default trigger is a jump in its direction that carries that direction's frame Guid and
    /// has no live conditions.
    /// </summary>
    public static bool IsDefaultPreviousTrigger(ITriggerData triggerData, IEnumerable<ITriggerConditionItem> conditions) => IsPreviousJumpNavigation(triggerData) && HasPreviousFrameActionGuid(triggerData) && !HasConditions(conditions);

    public static bool IsDefaultNextTrigger(ITriggerData triggerData, IEnumerable<ITriggerConditionItem> conditions) => IsNextJumpNavigation(triggerData) && HasNextFrameActionGuid(triggerData) && !HasConditions(conditions);

    /// <summary>
    /// Either the shared navigation Guid or the next-button Guid counts as next.
    /// </summary>
    public static bool HasNextFrameActionGuid(ITriggerData arg) => arg.FrameActionGuid == TriggerCollection.NavigationTriggerGuid || arg.FrameActionGuid == TriggerCollection.nextbuttonTriggerGuid;

    public static bool HasPreviousFrameActionGuid(ITriggerData arg) => arg.FrameActionGuid == TriggerCollection.PrevButtonTriggerGuid;

    /// <summary>
    /// OnNextButtonClick and OnPrevButtonClick count as clicks, alongside OnClick.
    /// </summary>
    public static bool IsClick(ITriggerData arg) => arg.OnStringEvent == "OnClick" || arg.OnStringEvent == "OnNextButtonClick" || arg.OnStringEvent == "OnPrevButtonClick";

    public static bool IsNextTrigger(ITriggerData triggerData) => IsNextButtonTrigger(triggerData) || IsNextGestureTrigger(triggerData);

    public static bool IsPreviousTrigger(ITriggerData triggerData) => IsPreviousButtonTrigger(triggerData) || IsPreviousGestureTrigger(triggerData);

    public static bool IsNextGestureTrigger(ITriggerData triggerData) => IsNextNavigation(triggerData) && triggerData.NavigationState.HasFlag(NavigationState.Gesture);

    public static bool IsPreviousGestureTrigger(ITriggerData triggerData) => IsPreviousNavigation(triggerData) && triggerData.NavigationState.HasFlag(NavigationState.Gesture);

    /// <summary>
    /// A trigger is unused when it is a next or previous jump with no button or gesture flag and no
    /// live condition. These are the triggers RemoveUnusedNavigationTriggers deletes.
    /// </summary>
    public static bool IsUnusedNavigationTrigger(ITriggerData triggerData, IEnumerable<ITriggerConditionItem> conditions)
    {
        if (IsNextJumpNavigation(triggerData) || IsPreviousJumpNavigation(triggerData))
        {
            if (triggerData.NavigationState == NavigationState.None)
            {
                return !HasConditions(conditions);
            }
        }

        return false;
    }

    public static bool IsNextJumpNavigation(ITriggerData triggerData) => IsNextNavigation(triggerData) && IsJumpAction(triggerData);

    public static bool IsPreviousJumpNavigation(ITriggerData triggerData) => IsPreviousNavigation(triggerData) && IsJumpAction(triggerData);

    public static bool IsNextButtonTrigger(ITriggerData triggerData) => IsClick(triggerData) && HasNextFrameActionGuid(triggerData) && triggerData.NavigationState.HasFlag(NavigationState.Button);

    public static bool IsPreviousButtonTrigger(ITriggerData triggerData) => IsClick(triggerData) && HasPreviousFrameActionGuid(triggerData) && triggerData.NavigationState.HasFlag(NavigationState.Button);

    /// <summary>
    /// Derives direction from the event, action and frame Guid rather than from the stored
    /// NavigationIntent. Next is tested first and excludes the submit-button Guid. For example, an
    /// OnClick jumpToSlide with the next-button Guid gives Next, and an OnClick jumpToFileUrl gives
    /// Unspecified.
    /// </summary>
    public static NavigationDirection GetNavigationIntent(ITriggerData triggerData)
    {
        if (IsClick(triggerData) && triggerData.FrameActionGuid != TriggerCollection.submitbuttonTriggerGuid && IsJumpAction(triggerData) && HasNextFrameActionGuid(triggerData))
        {
            return NavigationDirection.Next;
        }

        if (IsClick(triggerData) && IsJumpAction(triggerData) && HasPreviousFrameActionGuid(triggerData))
        {
            return NavigationDirection.Previous;
        }

        return NavigationDirection.Unspecified;
    }

    public static bool IsJumpAction(ITriggerData triggerData) => triggerData.Action == Action.jumpToSlide || triggerData.Action == Action.jumpToScene;

    public static bool IsSubmitButtonTrigger(ITriggerData data) => TriggerCollection.submitbuttonTriggerGuid.Equals(data.FrameActionGuid);

    /// <summary>
    /// Requires a click from a trigger that is neither internal nor the fake trigger, a frame Guid
    /// other than submit, and a stored intent of Next.
    /// </summary>
    internal static bool IsNextNavigation(ITriggerData triggerData) => 
        IsClick(triggerData) && 
        !IsFakeTrigger(triggerData) && 
        triggerData.FrameActionGuid != TriggerCollection.submitbuttonTriggerGuid && 
        triggerData.NavigationIntent == NavigationDirection.Next;

    internal static bool IsPreviousNavigation(ITriggerData triggerData) =>
        IsClick(triggerData) && 
        !IsFakeTrigger(triggerData) && 
        triggerData.NavigationIntent == NavigationDirection.Previous;

    /// <summary>
    /// Conditions that are empty, or all marked for deleting, count as none.
    /// </summary>
    internal static bool HasConditions(System.Collections.Generic.IEnumerable<ITriggerConditionItem> conditions) => conditions.Any(item => !item.MarkedForDeleting);

    /// <summary>
    /// Data with no Trigger is not treated as fake.
    /// </summary>
    private static bool IsFakeTrigger(ITriggerData triggerData) => triggerData.Trigger != null && (triggerData.Trigger.TriggerType == TriggerType.Internal || triggerData.Trigger.Guid == TriggerCollection.fakeTriggerGuid);
}
