/*
 * Object-stops-intersecting trigger lines: the multiple-shape base edits StopIntersectObjectGuids
 * through a unit from ObjectStopsIntersectingUnitFactory. Listed shapes are joined with the
 * SpaceAnd resource rather than the base's conjunction.
 */
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ObjectStopsIntersectingTriggerLines : MultipleShapeTriggerLinesBase
{
    protected override System.Collections.Generic.IEnumerable<System.Guid> ShapeGuids
    {
        get => Trigger.StopIntersectObjectGuids;
        set => Trigger.StopIntersectObjectGuids = value.ToList();
    }

    /// <summary>
    /// Overrides the base's joining text, so the shapes in this line read as a conjunction with the
    /// SpaceAnd resource.
    /// </summary>
    protected override string ShapeConjunctionString => Properties.Resources.SpaceAnd;

    public ObjectStopsIntersectingTriggerLines(ITrigger trigger, bool useGroup, ITriggerParser triggerParser, Zaldaren.IResolver resolver) : base(trigger, useGroup, triggerParser, resolver)
    {
    }

    protected override ITriggerUnit<System.Collections.Generic.IEnumerable<System.Guid>> CreateUnit() => ResolveUnit<ObjectStopsIntersectingUnitFactory, System.Collections.Generic.IEnumerable<System.Guid>>();
}
