/*
 * Exposes the Guids of the objects a drop event watches, as an event unit that reads the trigger's
 * collection directly.
 */
using Zaldaren.Design.Triggers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class DropObjectUnitFactory(TriggerUnit<IEnumerable<Guid>>.Factory factory) : TriggerUnitFactory<IEnumerable<Guid>>(factory)
{
    protected override bool IsEventUnit => true;

    protected override IEnumerable<Guid> Getter(ITrigger trigger) => trigger.DropObjectGuids;

    protected override void Setter(IEnumerable<Guid> value, ITrigger trigger)
    {
        // ToList stores a separate list, so later changes to the passed sequence do not reach the
        // trigger.
        trigger.DropObjectGuids = value.ToList();
    }
}
