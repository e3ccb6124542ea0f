/*
 * Wraps the source object of an event trigger as a Guid unit. Setting it removes the new source
 * from the intersect, stop-intersect, hover and drop lists. It also swaps a next-button event for
 * OnClick when the source is the previous button, and sets up animation data for an
 * OnAnimationComplete event. The EventInitializer is injected lazily, and its Value is read only
 * in that last case.
 */
using System;
using System.Collections.Generic;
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

internal sealed class SourceObjectGuidUnitFactory(
    TriggerUnit<Guid>.Factory factory,
    Lazy<EventInitializer> eventInitializer
) : TriggerUnitFactory<Guid>(factory)
{
    protected override bool IsEventUnit => true;

    protected override Guid Getter(ITrigger trigger) => trigger.SourceObjectGuid;

    protected override void Setter(Guid value, ITrigger trigger)
    {
        // Because this can also be an intersect or hover. If we change the source we need
        // to remove any instances from the intersect and stop intersect lists.
        trigger.SourceObjectGuid = value;
        // Each list is read, the Guid is removed, and the list is assigned back only when Remove
        // returned true, so lists that did not contain the Guid are not rewritten.
        var intersectList = trigger.IntersectObjectGuids;
        if (intersectList.Remove(value))
        {
            trigger.IntersectObjectGuids = intersectList;
        }

        var stopIntersectList = trigger.StopIntersectObjectGuids;
        if (stopIntersectList.Remove(value))
        {
            trigger.StopIntersectObjectGuids = stopIntersectList;
        }
        
        var hoverList = trigger.HoverObjectGuids;
        if (hoverList.Remove(value))
        {
            trigger.HoverObjectGuids = hoverList;
        }
        
        var dropList = trigger.DropObjectGuids;
        if (dropList.Remove(value))
        {
            trigger.DropObjectGuids = dropList;
        }

        // With the previous button as the source, an OnNextButtonClick event is replaced by
        // OnClick.
        if (trigger.SourceObjectGuid == TriggerCollection.PrevButtonTriggerGuid && trigger.OnStringEvent == "OnNextButtonClick")
        {
            trigger.OnStringEvent = "OnClick";
        }
            
        // OnStringEvent is dereferenced here, so it must be non-null when the source changes.
        if (trigger.OnStringEvent.Equals("OnAnimationComplete"))
        {
            var shape = trigger.FindShape(value);
            // If no shape has the new Guid, animation set-up is skipped and nothing else changes.
            if (shape is not null)
            {
                eventInitializer.Value.InitializeAnimation(trigger, shape);
            }
        }
    }
}
