/*
 * Lets the user pick a single shape for a trigger slot, reading and writing it through an
 * ITriggerUnit<IShape> while TargetShapeBlockBase supplies the rest.
 */
using System;
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

#nullable enable

using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;

internal sealed class MoveShapeBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<IShape> triggerUnit)
    : TargetShapeBlockBase(trigger, targetObjectComponent, () => triggerUnit.GetCurrent(trigger)?.Guid ?? Guid.Empty)
{
    private readonly ITriggerUnit<IShape> triggerUnit = triggerUnit;

    protected override System.Action CreateSetAction(IShape shape) => this.CreateUnitChangeAction<IShape>(this.triggerUnit, shape);

    protected override IEnumerable<ITriggerOption> PrependUnassignedOption(IEnumerable<ITriggerOption> options) => this.PrependUnassignedOption(this.triggerUnit, null, options);

    protected override bool IsSelected(IShape shape)
    {
        var current = this.triggerUnit.GetCurrent(Trigger);
        return current is not null && current.Guid.Equals(shape.Guid);
    }
}
