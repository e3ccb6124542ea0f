/*
 * Exposes the trigger's AnimationGuid as a unit flagged as an event unit. The Guid is read and
 * written directly, with no lookup or check.
 */
using Zaldaren.Design.Triggers;
using System;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class AnimationGuidUnitFactory(TriggerUnit<Guid>.Factory factory) : TriggerUnitFactory<Guid>(factory)
{
    protected override bool IsEventUnit => true;

    protected override Guid Getter(ITrigger trigger) => trigger.AnimationGuid;

    protected override void Setter(Guid value, ITrigger trigger)
    {
        trigger.AnimationGuid = value;
    }
}
