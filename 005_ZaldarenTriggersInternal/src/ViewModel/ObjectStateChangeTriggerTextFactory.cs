/*
 * Builds the full sentence and the wizard lines that describe an object-state-change trigger.
 * Create picks a layout from the number of state-object Guids. None gives only the event and
 * object lines, one adds a state line with the singular event text, and several use an all, any or
 * none event text taken from StateInclude. The full sentence depends on how many of those objects
 * resolve to shapes, then on StateInclude and StatesAreNot, with negation inverted when the helper
 * reports the logic as flipped. Unknown StateInclude values throw ArgumentOutOfRangeException.
 */
using System.Linq;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Triggers.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class ObjectStateChangeTriggerTextFactory : ITriggerTextFactory
    {
        /// <summary>
        /// With no state objects the state line is left out entirely.
        /// </summary>
        public ITriggerText Create(ITrigger trigger, Grouping grouping) => trigger.StatesObjectsGuids.Count == 0
            ? new TriggerText(
                GetFullText(trigger),
                new EventTriggerWizardLineText(WizardResources.StateOfEventSingular),
                new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource)
            )
            : CreateStatesObjectsTriggerText(trigger, grouping);

        private static ITriggerText CreateStatesObjectsTriggerText(ITrigger trigger, Grouping grouping)
        {
            // The same state line is used for both the one-object and the many-object layouts.
            TriggerWizardLineText stateLine = new TriggerWizardLineText(GetStateLine(trigger), Properties.Resources.State,
                Properties.Resources.PlusState);

            if (trigger.StatesObjectsGuids.Count == 1)
            {
                return new TriggerText(
                    GetFullText(trigger),
                    new EventTriggerWizardLineText(WizardResources.StateOfEventSingular),
                    new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource),
                    stateLine
                );
            }
            else
            {
                return new TriggerText(
                    GetFullText(trigger),
                    new EventTriggerWizardLineText(GetWizardEventText(trigger)),
                    new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource),
                    stateLine
                );
            }
        }


        private static string GetFullText(ITrigger trigger)
        {
            // Counts only Guids whose shape can be found, so zero or one resolved shape uses the
            // singular wording. For example, three Guids with one found shape still yield a
            // singular sentence.
            if (trigger.StatesObjectsGuids.Count(obj => trigger.FindShape(obj) != null) <= 1)
            {
                // When the helper returns true the wording is inverted: a non-Is setting gives the
                // Is sentence and Is gives the IsNot sentence. Otherwise the setting maps straight
                // across.
                if (StateChangeTriggerHelper.IsNotLogicFlipped(trigger))
                {
                    if (trigger.StatesAreNot != TriggerWizardAreNot.Is)
                    {
                        return Design.Properties.Resources.ObjectStateChangesSingleIs;
                    }
                    return Design.Properties.Resources.ObjectStateChangesSingleIsNot;
                }
                else
                {
                    if (trigger.StatesAreNot != TriggerWizardAreNot.Is)
                    {
                        return Design.Properties.Resources.ObjectStateChangesSingleIsNot;
                    }
                    return Design.Properties.Resources.ObjectStateChangesSingleIs;
                }
            }
            // The many-object wording does not apply the flip, so only StatesAreNot decides
            // whether it is negated.
            switch (trigger.StateInclude)
            {
                case TriggerWizardInclude.All:
                    if (trigger.StatesAreNot != TriggerWizardAreNot.Is)
                    {
                        return Design.Properties.Resources.ObjectStateChangesManyAllAreNot;
                    }
                    return Design.Properties.Resources.ObjectStateChangesManyAllAre;
                case TriggerWizardInclude.Any:
                    if (trigger.StatesAreNot != TriggerWizardAreNot.Is)
                    {
                        return Design.Properties.Resources.ObjectStateChangesManyAnyAreNot;
                    }
                    return Design.Properties.Resources.ObjectStateChangesManyAnyAre;
                case TriggerWizardInclude.None:
                    if (trigger.StatesAreNot != TriggerWizardAreNot.Is)
                    {
                        return Design.Properties.Resources.ObjectStateChangesManyNoneAreNot;
                    }
                    return Design.Properties.Resources.ObjectStateChangesManyNoneAre;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Reached only when there are two or more state objects.
        /// </summary>
        private static string GetWizardEventText(ITrigger trigger)
        {
            switch (trigger.StateInclude)
            {
                case TriggerWizardInclude.All:
                    return WizardResources.StateAllOfEvent;
                case TriggerWizardInclude.Any:
                    return WizardResources.StateAtLeastOneOfEvent;
                case TriggerWizardInclude.None:
                    return WizardResources.StateNoneOfEvent;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Applies the same inversion as the singular branch of GetFullText and returns
        /// StatesAreNot unchanged when the logic is not flipped.
        /// </summary>
        private static TriggerWizardAreNot GetTriggerWzardAreNot(ITrigger trigger)
        {
            if (StateChangeTriggerHelper.IsNotLogicFlipped(trigger))
            {
                if (trigger.StatesAreNot != TriggerWizardAreNot.Is)
                {
                    return TriggerWizardAreNot.Is;
                }
                return TriggerWizardAreNot.IsNot;
            }
            return trigger.StatesAreNot;
        }

        /// <summary>
        /// With no state name chosen the placeholder is shown. Otherwise the Is or IsNot form is
        /// chosen after the inversion.
        /// </summary>
        private static string GetStateLine(ITrigger trigger)
        {
            if (string.IsNullOrEmpty(trigger.StateName))
            {
                return WizardResources.State;
            }
            if (GetTriggerWzardAreNot(trigger) != TriggerWizardAreNot.Is)
            {
                return WizardResources.IsNotState;
            }
            return WizardResources.IsState;
        }
    }
}
