/*
 * A wizard rule that points a variable-change trigger's source object at its slide. Other events,
 * and triggers that already point there, are left as they are.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class VariableChangedWizardRule : ITriggerWizardRule
{
    private readonly ITrigger trigger;

    public VariableChangedWizardRule(ITrigger trigger)
    {
        this.trigger = trigger;
    }

    public void Apply()
    {
        if (trigger.OnStringEvent != "OnVariableValueChange" || trigger.SourceObjectGuid.Equals(trigger.Slide.Guid))
        {
            return;
        }

        trigger.SourceObjectGuid = trigger.Slide.Guid;
    }
}
