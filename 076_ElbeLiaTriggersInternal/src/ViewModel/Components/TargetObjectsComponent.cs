/*
 * Gives the base component a one-item list holding the target item that CreateTarget builds for
 * the trigger.
 */
using Zaldaren.Design.Triggers;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.Components;

internal sealed class TargetObjectsComponent : TriggerObjectsComponent
{
    public TargetObjectsComponent(ITrigger trigger) : base(CreateTargetObjects(trigger), trigger)
    {
    }

    private static IEnumerable<ITriggerObject> CreateTargetObjects(ITrigger trigger)
    {
        return new[] {ObjectComponentFactory.CreateTarget(trigger)};
    }
}
