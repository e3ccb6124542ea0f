/*
 * Replaces a trigger whose action name is one of four quiz actions with the matching dedicated
 * legacy trigger type. It copies the data across and swaps the object in the owning trigger
 * collection. Any other action name leaves the trigger untouched.
 */
using System;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers;
using ReviewQuizTrigger = ElbeLia.Triggers.ReviewQuizTrigger;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class QuizTriggerUnitRule : ITriggerUnitRule
    {
        public RuleGroup Group => RuleGroup.QuizTriggerInjection;

        public void Apply(ITrigger trigger)
        {
            Zaldaren.Design.Triggers.Trigger legacyTrigger = null;

            switch (trigger.Data.ActionName)
            {
                case "SubmitQuizSL":
                    legacyTrigger = new SubmitQuizTrigger(Guid.Empty);
                    break;
                case "ReviewQuizSL":
                    legacyTrigger = new ReviewQuizTrigger(string.Empty, Guid.Empty);
                    break;
                case "ResetQuizSL":
                    legacyTrigger = new Storyline.Triggers.ResetQuizTrigger(Guid.Empty);
                    break;
                case "PrintQuizResultsSL":
                    legacyTrigger = new PrintQuizResultsTrigger(Guid.Empty);
                    break;
            }

            if (legacyTrigger == null)
            {
                return;
            }

            // The collection is captured before ReplaceLegacyTrigger, because after that call
            // trigger.LegacyTrigger refers to the new object.
            var triggerCollection = trigger.LegacyTrigger.ITrigger.Triggers;
				
			triggerCollection.Remove(trigger.LegacyTrigger);

            // Copies the existing data onto the new trigger so it carries the old settings before
            // it is swapped in.
            legacyTrigger.Data.CopyFrom(trigger.Data);

            trigger.ReplaceLegacyTrigger(legacyTrigger);

            triggerCollection.Add(legacyTrigger);
        }
    }
}
