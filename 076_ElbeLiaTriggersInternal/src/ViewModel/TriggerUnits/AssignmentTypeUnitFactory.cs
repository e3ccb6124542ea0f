/*
 * Exposes the trigger's AssignmentType as a non-event unit. The getter and setter pass the enum
 * value straight through, with no validation or conversion.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class AssignmentTypeUnitFactory(TriggerUnit<AssignmentType>.Factory factory) : TriggerUnitFactory<AssignmentType>(factory)
{
    protected override bool IsEventUnit => false;

    protected override AssignmentType Getter(ITrigger trigger) => trigger.AssignmentType;

    protected override void Setter(AssignmentType value, ITrigger trigger)
    {
        trigger.AssignmentType = value;
    }
}
