/*
 * Builds the loses-focus trigger text with one source line. The panel sentence switches to the
 * text-entry wording when the legacy trigger is an ITextEntryBaseTrigger; otherwise the generic
 * object wording stays.
 */
using Zaldaren.Design;
using ElbeLia.Shapes.Controls;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class OnLostFocusTriggerTextFactory : ITriggerTextFactory
{
    public ITriggerText Create(ITrigger trigger)
    {
        string text = PanelResources.ObjectLosesFocus;
        if (trigger.LegacyTrigger is ITextEntryBaseTrigger)
        {
            text = PanelResources.TextEntryObjectLosesFocus;
        }

        return new TriggerText(text,
            new EventTriggerWizardLineText(WizardResources.ObjectLosesFocusEvent),
            [
                new ObjectTriggerWizardLineText(WizardResources.Source, ExampleText.Shape)
            ]);
    }
}
