/*
 * Edit command: enabled only when exactly one trigger is selected and that trigger allows editing;
 * Click hands off to the wizard launcher without checking Enabled itself.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class EditButton
{
    private readonly ISelection selection;
    private readonly ITriggerWizardLauncher triggerWizardLauncher;

    public bool Enabled => this.selection.CurrentTriggers.Length == 1 && (this.selection.CurrentTrigger?.CanEdit ?? false);

    public EditButton(ISelection selection, ITriggerWizardLauncher triggerWizardLauncher)
    {
        this.selection = selection;
        this.triggerWizardLauncher = triggerWizardLauncher;
    }

    public void Click()
    {
        this.triggerWizardLauncher.LaunchEdit();
    }
}
