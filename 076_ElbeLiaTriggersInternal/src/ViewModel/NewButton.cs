/*
 * Backs a create-trigger button: it is enabled from the current group's slide, and clicking opens
 * the create wizard.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class NewButton
{
    private readonly ITriggerGroupManager triggerGroupManager;
    private readonly ITriggerWizardLauncher triggerWizardLauncher;

    public NewButton(ITriggerGroupManager triggerGroupManager,
        ITriggerWizardLauncher triggerWizardLauncher)
    {
        this.triggerGroupManager = triggerGroupManager;
        this.triggerWizardLauncher = triggerWizardLauncher;
    }

    /// <summary>
    /// False when there is no slide, when the legacy slide is not an ITriggerProvider, or when the
    /// provider says it cannot have triggers.
    /// </summary>
    public bool Enabled => (triggerGroupManager.CurrentGroupResult.Slide?.LegacySlide as ITriggerProvider)
        ?.CanHaveTriggers ?? false;

    public void Click() => triggerWizardLauncher.LaunchCreate();
}
