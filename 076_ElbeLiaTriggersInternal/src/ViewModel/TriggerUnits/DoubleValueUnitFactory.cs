/*
 * Exposes the trigger's DoubleValue as a non-event unit. The number passes through with no range
 * check or rounding.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class DoubleValueUnitFactory(TriggerUnit<double>.Factory factory) : TriggerUnitFactory<double>(factory)
{
    protected override bool IsEventUnit => false;

    protected override double Getter(ITrigger trigger) => trigger.DoubleValue;

    protected override void Setter(double value, ITrigger trigger)
    {
        trigger.DoubleValue = value;
    }
}
