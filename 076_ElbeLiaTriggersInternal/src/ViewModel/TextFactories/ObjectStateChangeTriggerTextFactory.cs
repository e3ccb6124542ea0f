/*
 * Builds the display text for a trigger that fires when objects change state: a full panel
 * sentence, an event line and wizard lines for the source and, once objects are chosen, the state.
 * GetFullText picks the sentence from three things: how many listed objects still resolve to
 * shapes, the include mode and the is/is-not setting. The is/is-not sense is swapped when
 * StateChangeTriggerHelper reports flipped logic. The state line applies the same swap through
 * GetTriggerWizardAreNot. Include modes other than all, any or none throw
 * ArgumentOutOfRangeException.
 */
using System;
using System.Linq;
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class ObjectStateChangeTriggerTextFactory : ITriggerTextFactory
{
    public ITriggerText Create(ITrigger trigger)
    {
        // With no objects chosen yet, only the source line is offered, so the wizard asks for a
        // shape before any state.
        if (trigger.StatesObjectsGuids.Count == 0)
        {
            var wizardTextLines = new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource, ExampleText.Shape);

            return new TriggerText(
                GetFullText(trigger),
                new EventTriggerWizardLineText(WizardResources.StateOfEventSingular),
                [wizardTextLines]);
        }
        else
        {
            var fullText = GetFullText(trigger);

            var stateOfEventLines = new EventTriggerWizardLineText(
                trigger.StatesObjectsGuids.Count == 1 ? WizardResources.StateOfEventSingular : GetWizardEventText(trigger));

            var sourceLineText = new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource, ExampleText.Shape);

            var stateLine = new TriggerWizardLineText(GetStateLine(trigger), Resources.State, ExampleText.State);

            return new TriggerText(fullText, stateOfEventLines, [sourceLineText, stateLine]);
        }
    }

    private static string GetFullText(ITrigger trigger)
    {
        // Counts only GUIDs for which FindShape returns a shape, so three GUIDs with two missing
        // shapes still get the single-object wording.
        if (trigger.StatesObjectsGuids.Count(obj => trigger.FindShape(obj) != null) <= 1)
        {
            // With flipped logic the choice is inverted: a setting other than IsAre yields the Is
            // text instead of IsNot.
            if (StateChangeTriggerHelper.IsNotLogicFlipped(trigger))
            {
                return trigger.StatesAreNot != TriggerWizardAreNot.IsAre
                    ? PanelResources.ObjectStateChangesSingleIs
                    : PanelResources.ObjectStateChangesSingleIsNot;
            }

            return trigger.StatesAreNot != TriggerWizardAreNot.IsAre
                ? PanelResources.ObjectStateChangesSingleIsNot
                : PanelResources.ObjectStateChangesSingleIs;
        }

        // Two or more resolved shapes: the text depends on both include mode and is/is-not, six
        // combinations in all.
        switch (trigger.StateInclude)
        {
            case TriggerWizardInclude.includeAll:
                return trigger.StatesAreNot != TriggerWizardAreNot.IsAre
                    ? PanelResources.ObjectStateChangesManyAllAreNot
                    : PanelResources.ObjectStateChangesManyAllAre;

            case TriggerWizardInclude.includeAnyOf:
                return trigger.StatesAreNot != TriggerWizardAreNot.IsAre
                    ? PanelResources.ObjectStateChangesManyAnyAreNot
                    : PanelResources.ObjectStateChangesManyAnyAre;

            case TriggerWizardInclude.includeNoneOf:
                return trigger.StatesAreNot != TriggerWizardAreNot.IsAre
                    ? PanelResources.ObjectStateChangesManyNoneAreNot
                    : PanelResources.ObjectStateChangesManyNoneAre;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private static string GetWizardEventText(ITrigger trigger)
    {
        switch (trigger.StateInclude)
        {
            case TriggerWizardInclude.includeAll:
                return WizardResources.StateAllOfEvent;
            case TriggerWizardInclude.includeAnyOf:
                return WizardResources.StateAtLeastOneOfEvent;
            case TriggerWizardInclude.includeNoneOf:
                return WizardResources.StateNoneOfEvent;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private static TriggerWizardAreNot GetTriggerWizardAreNot(ITrigger trigger)
    {
        if (StateChangeTriggerHelper.IsNotLogicFlipped(trigger))
        {
            // Flipped logic turns IsAreNot into IsAre, and any other value into IsAreNot.
            return trigger.StatesAreNot == TriggerWizardAreNot.IsAreNot ? TriggerWizardAreNot.IsAre : TriggerWizardAreNot.IsAreNot;
        }

        return trigger.StatesAreNot;
    }

    private static string GetStateLine(ITrigger trigger)
    {
        // Without a chosen state name the line shows only the plain state prompt and ignores
        // is/is-not.
        if (string.IsNullOrEmpty(trigger.StateName))
        {
            return WizardResources.State;
        }

        return GetTriggerWizardAreNot(trigger) == TriggerWizardAreNot.IsAreNot
            ? WizardResources.IsNotState
            : WizardResources.IsState;
    }
}
