/*
 * Maps a bool onto the trigger's CustomActionBoolData. Unlike the other bool units here, it is
 * flagged as an event unit.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class CustomActionBoolDataUnitFactory(TriggerUnit<bool>.Factory factory) : TriggerUnitFactory<bool>(factory)
{
    protected override bool IsEventUnit => true;
    protected override bool Getter(ITrigger trigger) => trigger.CustomActionBoolData;

    protected override void Setter(bool value, ITrigger trigger)
    {
        trigger.CustomActionBoolData = value;
    }
}
