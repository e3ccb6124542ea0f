/*
 * Sets up a trigger for the wizard state in which it is being edited.
 */
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerInitializer
    {
        void Initialize(ITrigger trigger, WizardState wizardState);
    }
}
