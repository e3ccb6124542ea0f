/*
 * Exposes the trigger's general BoolValue as a non-event unit. The value passes through unchanged
 * in both directions.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class BoolValueUnitFactory(TriggerUnit<bool>.Factory factory) : TriggerUnitFactory<bool>(factory)
{
    protected override bool IsEventUnit => false;

    protected override bool Getter(ITrigger trigger) => trigger.BoolValue;

    protected override void Setter(bool value, ITrigger trigger)
    {
        trigger.BoolValue = value;
    }
}
