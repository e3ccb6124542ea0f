/*
 * Backs the button that starts creating a new trigger. It is enabled while the current trigger
 * provider reports that triggers are allowed, and a click launches the trigger wizard in create
 * mode.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class NewButton
    {
        private readonly ICurrentTriggerProvider currentTriggerProvider;
        private readonly ITriggerWizardLauncher triggerWizardLauncher;

        /// <summary>
        /// Read from the provider on every get rather than cached here, so it follows the
        /// provider's current state.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.currentTriggerProvider.CanHaveTriggers;
            }
        }

        public NewButton(ICurrentTriggerProvider currentTriggerProvider, ITriggerWizardLauncher triggerWizardLauncher)
        {
            this.currentTriggerProvider = currentTriggerProvider;
            this.triggerWizardLauncher = triggerWizardLauncher;
        }
        
        public void Click()
        {
            this.triggerWizardLauncher.LaunchCreate();
        }
    }
}
