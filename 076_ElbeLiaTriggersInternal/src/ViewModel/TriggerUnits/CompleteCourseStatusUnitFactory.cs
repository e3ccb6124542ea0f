/*
 * Maps the unit's bool onto the trigger's PositiveCompletionStatus, read and written directly. It
 * is not flagged as an event unit.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class CompleteCourseStatusUnitFactory(TriggerUnit<bool>.Factory factory) : TriggerUnitFactory<bool>(factory)
{
    protected override bool IsEventUnit => false;

    protected override bool Getter(ITrigger trigger) => trigger.PositiveCompletionStatus;

    protected override void Setter(bool value, ITrigger trigger)
    {
        trigger.PositiveCompletionStatus = value;
    }
}
