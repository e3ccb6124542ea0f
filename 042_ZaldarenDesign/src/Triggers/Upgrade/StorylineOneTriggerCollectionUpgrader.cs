/*
 * Adds a previous-button trigger to a slide that shows a previous button but has no such trigger
 * yet. The trigger is built by the factory passed to the constructor.
 */
using System;
using System.Linq;

namespace Zaldaren.Design.Triggers.Upgrade;

internal sealed class StorylineOneTriggerCollectionUpgrader : IStorylineOneTriggerCollectionUpgrader
{
    readonly Func<ITriggerBase> previousTriggerFactory;

    public StorylineOneTriggerCollectionUpgrader(Func<ITriggerBase> previousTriggerFactory) => this.previousTriggerFactory = previousTriggerFactory;

    public void Upgrade(ISlide slide)
    {
        if (slide.HasPreviousButton)
            CreatePreviousTriggerIfNeeded(slide);
    }

    void CreatePreviousTriggerIfNeeded(ISlide slide)
    {
        // The match is on the frame action GUID, so running the upgrade again on the same slide
        // adds no second trigger.
        if (!slide.Triggers.Any(trigger => trigger.Data.FrameActionGuid == TriggerCollection.PrevButtonTriggerGuid))
            slide.Triggers.Add(previousTriggerFactory());
    }
}
