/*
 * Gives fixed text for a variable-changes trigger: one event line and one source line titled as a
 * variable. The trigger argument is not read.
 */
using Zaldaren.Design;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class VariableChangesTriggerTextFactory : ITriggerTextFactory
{
    public ITriggerText Create(ITrigger trigger)
    {
        return new TriggerText(PanelResources.VariableChanges,
            new EventTriggerWizardLineText(WizardResources.VariableChangesEvent),
            new TriggerWizardLineText(WizardResources.Source, Zaldaren.Design.Properties.Resources.Variable, ExampleText.Variable));
    }
}
