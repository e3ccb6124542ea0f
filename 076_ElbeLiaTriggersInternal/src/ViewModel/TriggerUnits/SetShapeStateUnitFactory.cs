/*
 * Wraps the object whose state a set-state action changes as a Guid unit. The Guid can name either
 * a shape or one of the player's next, previous or submit buttons. Button Guids are kept in
 * FrameStateGuid and shape Guids in SetShapeStateGuid, and whichever one is not used is cleared.
 * After a change, the setter checks the current state name through the injected
 * SetStateNameUnitFactory and resets it when the new target does not offer that state.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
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

internal sealed class SetShapeStateUnitFactory(
    TriggerUnit<Guid>.Factory factory,
    SetStateNameUnitFactory     setStateNameUnitFactory
) : TriggerUnitFactory<Guid>(factory)
{
    protected override bool IsEventUnit => false;

    /// <summary>
    /// A FrameStateGuid equal to any of the three button Guids takes priority. Otherwise
    /// SetShapeStateGuid is returned, even when it is Guid.Empty.
    /// </summary>
    protected override Guid Getter(ITrigger trigger) =>
        trigger.FrameStateGuid.Equals(TriggerCollection.nextbuttonTriggerGuid) ||
        trigger.FrameStateGuid.Equals(TriggerCollection.PrevButtonTriggerGuid) ||
        trigger.FrameStateGuid.Equals(TriggerCollection.submitbuttonTriggerGuid)
            ? trigger.FrameStateGuid
            : trigger.SetShapeStateGuid;

    protected override void Setter(Guid value, ITrigger trigger)
    {
        // Remove the shape guid if it is in the list
        var objectGuids = trigger.StatesObjectsGuids;
        // The new target is dropped from StatesObjectsGuids, and the list is then assigned back
        // through the property.
        objectGuids.Remove(value);
        trigger.StatesObjectsGuids = objectGuids;
        // The state name is read before either Guid is changed, so it still belongs to the
        // previous target when it is compared below.
        var currentStateName = setStateNameUnitFactory.Ungrouped.GetCurrent(trigger);
        if (value.Equals(TriggerCollection.nextbuttonTriggerGuid) ||
            value.Equals(TriggerCollection.PrevButtonTriggerGuid) ||
            value.Equals(TriggerCollection.submitbuttonTriggerGuid))
        {
            trigger.FrameStateGuid = value;
            trigger.SetShapeStateGuid = Guid.Empty;

            // We just need either previous or next or submit because they all have the same states.
            if (!TriggerPlayerControls.StatesForPlayerControls.Any(state => state.Key.Equals(currentStateName)))
            {
                // The first key of StatesForPlayerControls replaces a name that is not one of its
                // keys. First throws if that collection is empty.
                setStateNameUnitFactory.Ungrouped.SetValue(trigger, TriggerPlayerControls.StatesForPlayerControls.First().Key);
            }
        }
        else
        {
            trigger.FrameStateGuid = Guid.Empty;
            trigger.SetShapeStateGuid = value;
            var shape = trigger.FindShape(value);
            // When no shape has the Guid, the state name is left as it was. When the shape exists
            // but lists no state with the current name, the name falls back to Normal.
            if (shape is not null && !shape.GetAllStateNames().Any(stateName => stateName.Name.Equals(currentStateName)))
            {
                setStateNameUnitFactory.Ungrouped.SetValue(trigger, @"Normal");
            }
        }
    }
}
