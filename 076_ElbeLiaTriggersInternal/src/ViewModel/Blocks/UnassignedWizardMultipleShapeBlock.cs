/*
 * Unassigned multi-source placeholder whose shape choices are limited to those the helper returns
 * as drag-drop or intersection shapes for the trigger.
 */
using System;
using System.Collections.Generic;
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class UnassignedWizardMultipleShapeBlock : UnassignedWizardMultipleSourceBlock
{
    protected override IEnumerable<IShape> IncludedShapes =>
        TriggerObjectHelper.GetDragDropOrIntersectionShapes(Trigger);

    public UnassignedWizardMultipleShapeBlock(ITrigger trigger, ITriggerUnit<IEnumerable<Guid>> triggerUnit)
        : base(trigger, triggerUnit)
    {
    }
}
