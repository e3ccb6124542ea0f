/*
 * Object-dropped trigger lines: the shape list edited by the shared multiple-shape base maps to
 * the trigger's DropObjectGuids, and the editing unit comes from DropObjectUnitFactory.
 */
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ObjectDroppedTriggerLines : MultipleShapeTriggerLinesBase
{
    protected override System.Collections.Generic.IEnumerable<System.Guid> ShapeGuids
    {
        get => Trigger.DropObjectGuids;
        // ToList stores a new concrete list on the trigger rather than the caller's sequence.
        set => Trigger.DropObjectGuids = value.ToList();
    }

    public ObjectDroppedTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, Zaldaren.IResolver resolver) :base(trigger, useGroup,  triggerParser, resolver)
    {
    }

    protected override ITriggerUnit<System.Collections.Generic.IEnumerable<System.Guid>> CreateUnit() => ResolveUnit<DropObjectUnitFactory, System.Collections.Generic.IEnumerable<System.Guid>>();
}
