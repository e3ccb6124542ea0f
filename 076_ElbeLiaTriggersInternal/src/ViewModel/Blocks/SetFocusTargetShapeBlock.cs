/*
 * Picks the shape that a set-focus trigger targets. The unit stores the IShape itself, while the
 * base class is given the shape's GUID.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal class SetFocusTargetShapeBlock : TargetShapeBlockBase {
    private readonly ITriggerUnit<IShape> triggerUnit;

    public SetFocusTargetShapeBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<IShape> triggerUnit)
        : base(trigger, targetObjectComponent,
            () => triggerUnit.GetCurrent(trigger)?.Guid ?? Guid.Empty) {
        this.triggerUnit = triggerUnit;
    }

    protected override Action CreateSetAction(IShape shape) {
        return CreateUnitChangeAction(triggerUnit, shape);
    }

    protected override bool IsSelected(IShape shape) {
        IShape currentShape = triggerUnit.GetCurrent(Trigger);
        // With nothing stored, no shape is selected. Otherwise shapes match by GUID, not by
        // reference.
        if (currentShape == null) {
            return false;
        }

        return currentShape.Guid.Equals(shape.Guid);
    }

    protected override IEnumerable<ITriggerOption> PrependUnassignedOption(IEnumerable<ITriggerOption> options) {
        // Null is the unassigned value for this unit.
        return this.PrependUnassignedOption(triggerUnit, null, options);
    }
}
