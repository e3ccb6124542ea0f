/*
 * Adds and removes next, previous and submit navigation in a trigger collection. The add methods
 * throw on None. When asked, they create a trigger through the injected factory if no click jump
 * exists for that direction. They then set the direction's frame Guid and OR the requested flag
 * into every matching click trigger. The remove methods clear a flag on triggers carrying that
 * direction's frame Guid and detach the Guid from non-default triggers left with no flags. They
 * then delete unused jump triggers.
 */
namespace Zaldaren.Design.Triggers;

using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Model;

internal sealed class NavigationTriggers : INavigationTriggers
{
    private readonly ITriggerCollection triggerCollection;
    private readonly Func<ITriggerBase> nextTriggerFactory;
    private readonly Func<ITriggerBase> previousTriggerFactory;
    private readonly Func<ITriggerBase> submitTriggerFactory;

    public NavigationTriggers(ITriggerCollection triggerCollection, Func<ITriggerBase> nextTriggerFactory, Func<ITriggerBase> previousTriggerFactory, Func<ITriggerBase> submitTriggerFactory)
    {
        this.triggerCollection = triggerCollection;
        this.nextTriggerFactory = nextTriggerFactory;
        this.previousTriggerFactory = previousTriggerFactory;
        this.submitTriggerFactory = submitTriggerFactory;
    }

    /// <summary>
    /// Evaluated afresh on each use, so a trigger added earlier in the same method is included.
    /// Null entries are skipped.
    /// </summary>
    private IEnumerable<ITriggerBase> ClickEventTriggers => this.triggerCollection.Where(trigger => trigger != null && NavigationTriggerRules.IsClick(trigger.Data));

    public void AddNextNavigation(NavigationState navigationState, bool createIfNotExists)
    {
        if (navigationState == NavigationState.None)
        {
            throw new ArgumentException("Navigation state cannot be None when adding next navigation.", nameof(navigationState));
        }

        // A new trigger is created only on request and only when no click trigger is already a
        // next jump. If the factory returns null, nothing is added.
        if (createIfNotExists && !this.ClickEventTriggers.Any(trigger => NavigationTriggerRules.IsNextJumpNavigation(trigger.Data)))
        {
            var navigationTrigger = this.nextTriggerFactory();
            if (navigationTrigger != null)
            {
                navigationTrigger.Data.NavigationState = navigationState;
                this.triggerCollection.Add(navigationTrigger);
            }
        }

        // Flags are ORed in, so a trigger with Button has Button|Gesture after Gesture is added. A
        // newly created trigger is also updated here if its data passes IsNextNavigation.
        foreach (var trigger in this.ClickEventTriggers.Where(trigger => NavigationTriggerRules.IsNextNavigation(trigger.Data)))
        {
            trigger.Data.FrameActionGuid = TriggerCollection.nextbuttonTriggerGuid;
            trigger.Data.NavigationState |= navigationState;
        }
    }

    public void RemoveNextButton() => this.RemoveNextNavigation(NavigationState.Button);

    public void RemoveNextGesture() => this.RemoveNextNavigation(NavigationState.Gesture);

    private void RemoveNextNavigation(NavigationState navigationStateToRemove)
    {
        foreach (var trigger in this.ClickEventTriggers.Where(trigger => NavigationTriggerRules.HasNextFrameActionGuid(trigger.Data)))
        {
            // A next-button click event is turned back into a plain OnClick, which IsClick still
            // accepts.
            if (trigger.Data.OnStringEvent == "OnNextButtonClick")
                trigger.Data.OnStringEvent = "OnClick";

            trigger.Data.NavigationState &= ~navigationStateToRemove;
            // A default next trigger keeps its frame Guid even when left with no flags. Any other
            // trigger loses it, and if it holds the shared navigation Guid, it is given a new
            // unique Guid.
            if (!NavigationTriggerRules.IsDefaultNextTrigger(trigger.Data, trigger.Conditions) && trigger.Data.NavigationState == NavigationState.None)
            {
                trigger.Data.FrameActionGuid = System.Guid.Empty;
                if (trigger.Guid == TriggerCollection.NavigationTriggerGuid)
                {
                    trigger.Guid = System.Guid.NewGuid();
                }
            }
        }

        // For example, after RemoveNextButton a default next jump that had only Button is left
        // with state None and no live conditions, so this call deletes it. A trigger with
        // conditions is kept, with its frame Guid cleared.
        this.RemoveUnusedNavigationTriggers();
    }

    public void AddPreviousNavigation(NavigationState navigationState, bool createIfNotExists)
    {
        if (navigationState == NavigationState.None)
        {
            throw new ArgumentException("Navigation state cannot be None when adding previous navigation.", nameof(navigationState));
        }

        if (createIfNotExists && !this.ClickEventTriggers.Any(trigger => NavigationTriggerRules.IsPreviousJumpNavigation(trigger.Data)))
        {
            var previousTrigger = this.previousTriggerFactory();
            if (previousTrigger != null)
            {
                previousTrigger.Data.NavigationState = navigationState;
                this.triggerCollection.Add(previousTrigger);
            }
        }

        foreach (var trigger in this.ClickEventTriggers.Where(trigger => NavigationTriggerRules.IsPreviousNavigation(trigger.Data)))
        {
            trigger.Data.FrameActionGuid = TriggerCollection.PrevButtonTriggerGuid;
            trigger.Data.NavigationState |= navigationState;
        }
    }

    public void RemovePreviousButton() => this.RemovePreviousNavigation(NavigationState.Button);

    public void RemovePreviousGesture() => this.RemovePreviousNavigation(NavigationState.Gesture);

    private void RemovePreviousNavigation(NavigationState navigationStateToRemove)
    {
        // Here the event name and trigger Guid stay as they are.
        foreach (var trigger in this.ClickEventTriggers.Where(trigger => NavigationTriggerRules.HasPreviousFrameActionGuid(trigger.Data)))
        {
            trigger.Data.NavigationState &= ~navigationStateToRemove;

            if (!NavigationTriggerRules.IsDefaultPreviousTrigger(trigger.Data, trigger.Conditions) && trigger.Data.NavigationState == NavigationState.None)
            {
                trigger.Data.FrameActionGuid = System.Guid.Empty;
            }
        }

        this.RemoveUnusedNavigationTriggers();
    }

    public void RemoveUnusedNavigationTriggers()
    {

        // ToArray takes a snapshot of the matches so the collection is not changed while it is
        // being enumerated.
        foreach (var navigationTrigger in this.triggerCollection.Where(trigger => NavigationTriggerRules.IsUnusedNavigationTrigger(trigger.Data, trigger.Conditions)).ToArray())
        {
            this.triggerCollection.Remove(navigationTrigger);
        }
    }

    public void AddSubmitButton()
    {
        // Does nothing when the collection already reports a submit button trigger. If the factory
        // returns null, nothing is added.
        if (this.triggerCollection.HasSubmitButtonTrigger)
            return;

        var submitButtonTrigger = this.submitTriggerFactory();
        if (submitButtonTrigger != null)
        {
            this.triggerCollection.Add(submitButtonTrigger);
        }
    }

    public void RemoveSubmitButton()
    {
        // Deletes every trigger whose frame Guid is the submit-button Guid, taking a snapshot of
        // the matches first.
        foreach (var navigationTrigger in this.triggerCollection.Where(t => NavigationTriggerRules.IsSubmitButtonTrigger(t.Data)).ToArray())
        {
            this.triggerCollection.Remove(navigationTrigger);
        }
    }
}
