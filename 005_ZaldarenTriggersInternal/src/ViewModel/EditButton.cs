/*
 * Edit button state and action: enabled when a trigger is selected and can be edited, and a click
 * opens the edit wizard.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class EditButton
    {
        private readonly ISelection selection;
        private readonly ITriggerWizardLauncher triggerWizardLauncher;

        public bool Enabled => selection.CurrentTrigger?.CanEdit == true;


        public EditButton(ISelection selection, ITriggerWizardLauncher triggerWizardLauncher)
        {
            this.selection = selection;
            this.triggerWizardLauncher = triggerWizardLauncher;
        }

        public void Click()
        {
            // Click does not check Enabled, so callers must respect it.
            triggerWizardLauncher.LaunchEdit();
        }
    }
}
