/*
 * Object-dragged trigger lines: the shape list edited by the shared multiple-shape base maps to
 * the trigger's HoverObjectGuids, and the editing unit comes from ObjectDraggedUnitFactory.
 */
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ObjectDraggedTriggerLines : MultipleShapeTriggerLinesBase
{
    protected override System.Collections.Generic.IEnumerable<System.Guid> ShapeGuids
    {
        get => Trigger.HoverObjectGuids;
        // ToList stores a new concrete list on the trigger rather than the caller's sequence.
        set => Trigger.HoverObjectGuids = value.ToList();
    }

    public ObjectDraggedTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, Zaldaren.IResolver resolver) :base(trigger, useGroup,  triggerParser, resolver)
    {
    }

    protected override ITriggerUnit<System.Collections.Generic.IEnumerable<System.Guid>> CreateUnit() => ResolveUnit<ObjectDraggedUnitFactory, System.Collections.Generic.IEnumerable<System.Guid>>();
}
