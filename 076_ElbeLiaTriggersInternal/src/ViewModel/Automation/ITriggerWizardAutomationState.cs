/*
 * Lets a wizard register itself, with its editing mode, as the active wizard, and later clear that
 * registration.
 */
using ElbeLia.Triggers.Internal.View;

namespace ElbeLia.Triggers.Internal.ViewModel.Automation
{
    internal interface ITriggerWizardAutomationState
    {
        void SetActiveWizard(TriggerWizard wizard, EditingMode editingMode);

        void ClearActiveWizard(TriggerWizard wizard);
    }
}
