/*
 * Wraps the list of objects whose states an event trigger watches as an IEnumerable of Guid,
 * marked as an event unit. Setting the list clears SetShapeStateGuid if that Guid appears in the
 * list, and stores the Guids as a List. It then seeds StateName through the injected
 * StateNameUnitFactory when no name is set yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Autofac;
using Autofac.Core;
using Autofac.Core.Lifetime;
using Autofac.Features.AttributeFilters;
using Autofac.Features.Decorators;
using Autofac.Features.GeneratedFactories;
using Autofac.Features.Indexed;
using Autofac.Features.LightweightAdapters;
using Autofac.Features.Metadata;
using Autofac.Features.OwnedInstances;
using Autofac.Features.ResolveAnything;

#nullable enable


namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class StatesObjectsGuidsUnitFactory(
    TriggerUnit<IEnumerable<Guid>>.Factory factory,
    StateNameUnitFactory stateNameUnitFactory
) : TriggerUnitFactory<IEnumerable<Guid>>(factory)
{
    protected override bool IsEventUnit => true;

    protected override IEnumerable<Guid> Getter(ITrigger trigger) => trigger.StatesObjectsGuids;

    protected override void Setter(IEnumerable<Guid> value, ITrigger trigger)
    {
        // The input is reused when it is already an array. Otherwise it is enumerated once, so the
        // checks below do not run the sequence again.
        var guids = value as Guid[] ?? value.ToArray();
        if (guids.Contains(trigger.SetShapeStateGuid))
        {
            trigger.SetShapeStateGuid = Guid.Empty;
        }

        trigger.StatesObjectsGuids = guids.ToList();
            
        var availableStates = guids.Select(trigger.FindShape)
                                   .Where(shape => shape is not null)
                                   .ToList();
        // Runs only when at least one Guid resolves to a shape and the current state name is null
        // or empty.
        if (availableStates.Any() && string.IsNullOrEmpty(stateNameUnitFactory.Ungrouped.GetCurrent(trigger)))
        {
            // Concat puts Normal in front of the first shape's state names, and Last takes the
            // final entry, so Normal is chosen only when that shape lists no names. Example: names
            // [Hover, Selected] give Selected, and an empty list gives Normal.
            stateNameUnitFactory.Ungrouped.SetValue(trigger, Enumerable.Concat(["Normal"], availableStates.First().StateNames).Last());
        }
    }
}
