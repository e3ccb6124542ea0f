/*
 * Exposes the trigger's Email string as a non-event unit. The text is stored exactly as given,
 * with no format check.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class EmailUnitFactory(TriggerUnit<string>.Factory factory) : TriggerUnitFactory<string>(factory)
{
    protected override bool IsEventUnit => false;

    protected override string Getter(ITrigger trigger) => trigger.Email;
    protected override void Setter(string value, ITrigger trigger)
    {
        trigger.Email = value;
    }
}
