/*
 * Builds the summary and wizard text for triggers that involve a variable number of target shapes,
 * choosing wording from how many GUIDs a subclass returns. Subclasses supply only the five strings
 * and which GUID list of the trigger to count. Create combines the full sentence, the event line
 * and two wizard lines: a fixed Source line, and a line whose label depends on the count.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal abstract class MultipleShapeTriggerTextFactoryBase : ITriggerTextFactory
    {
        protected abstract string SingleShapeText
        {
            get;
        }

        protected abstract string TwoShapeText
        {
            get;
        }

        protected abstract string ManyShapeText
        {
            get;
        }

        protected abstract string SingleEventText
        {
            get;
        }

        protected abstract string MultipleEventText
        {
            get;
        }

        protected abstract IList<Guid> GetTargetGuids(ITrigger trigger);

        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            // GetTargetGuids is called here and again in both helpers, so it should return the
            // same list each time. The second wizard line says Targets for more than one GUID and
            // Target otherwise.
            return new TriggerText(
                this.GetFullText(trigger),
                new EventTriggerWizardLineText(this.GetEventText(trigger)),
                new TriggerWizardLineText[]
                 {
                    new ObjectTriggerWizardLineText(Properties.WizardResources.Source),
                    new TriggerWizardLineText(
                        Properties.WizardResources.WizardMultipleSource, 
                        this.GetTargetGuids(trigger).Count > 1 ? Triggers.Properties.Resources.Targets : Design.Properties.Resources.Target,
                        Triggers.Properties.Resources.PlusTarget)
                 });
        }

        /// <summary>
        /// Maps the target count to three texts. A count of 0 or 1 gives SingleShapeText, exactly 2
        /// gives TwoShapeText, and anything larger, for example 5, gives ManyShapeText.
        /// </summary>
        private string GetFullText(ITrigger trigger)
        {
            int targetCount = this.GetTargetGuids(trigger).Count;
            if (targetCount <= 1)
            {
                return this.SingleShapeText;
            }

            if (targetCount == 2)
            {
                return this.TwoShapeText;
            }

            return this.ManyShapeText;  
        }

        /// <summary>
        /// Has only two forms, unlike GetFullText: counts up to 1 use SingleEventText, and 2 or
        /// more use MultipleEventText.
        /// </summary>
        private string GetEventText(ITrigger trigger)
        {
            if (this.GetTargetGuids(trigger).Count <= 1)
            {
                return this.SingleEventText;
            }

            return this.MultipleEventText;  
        }
    }
}
