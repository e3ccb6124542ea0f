
/*
 * Multi-shape block that shows one shape, looked up by Guid at construction. When the lookup gives
 * null, the block reads as unassigned. The shapes it can offer come from the trigger's drag-drop
 * or intersection shapes.
 */
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;
using System.Collections.Generic;
using Properties = Zaldaren.Design.Properties.Resources;

internal sealed class SourceObjectStateShapeBlock : MultipleShapeBlock
{
    private IShape Shape { get; }

    public override string DisplayText => Shape?.DisplayName ?? Properties.Unassigned;

    public override bool IsAssigned => Shape != null;

    protected override IEnumerable<IShape> IncludedShapes => TriggerObjectHelper.GetDragDropOrIntersectionShapes(Trigger);

    public SourceObjectStateShapeBlock(ITrigger trigger, Guid shapeGuid, ITriggerUnit<IEnumerable<Guid>> triggerUnit) : base(trigger, triggerUnit)
    {
        Shape = Trigger.FindShape(shapeGuid);
    }
}
