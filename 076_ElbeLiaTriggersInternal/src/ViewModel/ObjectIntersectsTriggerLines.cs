/*
 * Object-intersects trigger lines: the multiple-shape base edits the trigger's
 * IntersectObjectGuids through a unit from ObjectIntersectsUnitFactory.
 */
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ObjectIntersectsTriggerLines : MultipleShapeTriggerLinesBase
{
    protected override System.Collections.Generic.IEnumerable<System.Guid> ShapeGuids
    {
        get => Trigger.IntersectObjectGuids;
        // ToList stores a new concrete list on the trigger rather than the caller's sequence.
        set => Trigger.IntersectObjectGuids = value.ToList();
    }

    public ObjectIntersectsTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, Zaldaren.IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
    {
    }

    protected override ITriggerUnit<System.Collections.Generic.IEnumerable<System.Guid>> CreateUnit() => ResolveUnit<ObjectIntersectsUnitFactory, System.Collections.Generic.IEnumerable<System.Guid>>();
}
