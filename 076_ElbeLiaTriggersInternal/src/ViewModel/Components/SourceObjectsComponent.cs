/*
 * Builds the list of source items for a trigger. Click-outside and state-change events can name
 * several objects, so their guids become several items; any other event yields the single item
 * from CreateSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.Components;

internal sealed class SourceObjectsComponent : TriggerObjectsComponent
{
    public SourceObjectsComponent(ITrigger trigger) : base(CreateSourceObjects(trigger), trigger)
    {
    }

    private static IEnumerable<ITriggerObject> CreateSourceObjects(ITrigger trigger)
    {
        switch (trigger.OnStringEvent)
        {
            case Zaldaren.Design.Triggers.TriggerEvents.OnClicksOutSide:
                return CreateSourceObjects(trigger, trigger.ClickOutSideObjectGuids);
            case Zaldaren.Design.Triggers.TriggerEvents.OnStateChange:
                return CreateSourceObjects(trigger, trigger.StatesObjectsGuids);
        }

        return new List<ITriggerObject>
               {
                   ObjectComponentFactory.CreateSource(trigger)
               };
    }

    private static IEnumerable<ITriggerObject> CreateSourceObjects(ITrigger trigger, IEnumerable<Guid> objectGuids)
    {
        // Guids for which the trigger finds no shape are dropped before items are built. The rest
        // sort by natural string order of shape name, with a missing shape sorting as an empty
        // name. The LINQ query is deferred, so it runs when the base component enumerates it.
        var sourceObjects = objectGuids.Where(objectGuid => trigger.FindShape(objectGuid) != null)
                                       .Select(objectGuid => ObjectComponentFactory.CreateSource(trigger, objectGuid))
                                       .OrderBy(sourceObject => sourceObject.Shape?.DisplayName ?? string.Empty, new Zaldaren.Design.Triggers.NaturalStringComparer());
        return sourceObjects;
    }
}
