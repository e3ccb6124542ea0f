/*
 * Upgrades one slide's triggers in two steps. First, each existing trigger has its navigation
 * upgraded. Then, only for projects older than version 2.0, the storyline-one pass may add a
 * previous-button trigger.
 */
using System;

namespace Zaldaren.Design.Triggers.Upgrade
{
    internal sealed class TriggerCollectionUpgrader
    {
        readonly IProject project;
        private readonly ISlide slide;
        private readonly ITriggerUpgrader triggerUpgrader;
        private readonly IStorylineOneTriggerCollectionUpgrader storylineOneTriggerCollectionUpgrader;

        public TriggerCollectionUpgrader(IProject project, ISlide slide, ITriggerUpgrader triggerUpgrader, IStorylineOneTriggerCollectionUpgrader storylineOneTriggerCollectionUpgrader)
        {
            this.project = project;
            this.slide = slide;
            this.triggerUpgrader = triggerUpgrader;
            this.storylineOneTriggerCollectionUpgrader = storylineOneTriggerCollectionUpgrader;
        }

        public void Upgrade()
        {
            foreach (var trigger in slide.Triggers)
                triggerUpgrader.UpgradeNavigation(trigger);

            // This runs after the loop, so a trigger added here is not passed through
            // UpgradeNavigation in this call, and slide.Triggers is not changed while the loop
            // enumerates it.
            if (project.IsOlderThan(new Version(2, 0)))
                storylineOneTriggerCollectionUpgrader.Upgrade(slide);
        }
    }
}
