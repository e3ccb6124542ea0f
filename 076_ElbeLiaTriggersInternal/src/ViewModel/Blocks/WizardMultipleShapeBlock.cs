/*
 * One chosen shape in a wizard's multi-shape list: it shows the shape's name, offers further
 * drag-drop or intersection shapes to add, and removes its own Guid from the unit's set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class WizardMultipleShapeBlock : WizardMultipleSourceBlockBase
{
    private readonly IShape selectedShape;

    public override string DisplayText => selectedShape.DisplayName;

    protected override IEnumerable<IShape> IncludedShapes =>
        TriggerObjectHelper.GetDragDropOrIntersectionShapes(Trigger);

    public WizardMultipleShapeBlock(ITrigger trigger, ITriggerUnit<IEnumerable<Guid>> triggerUnit,
        IShape selectedShape) : base(trigger, triggerUnit) =>
        this.selectedShape = selectedShape;

    /// <summary>
    /// Writes back the current Guids minus this shape's Guid; Except also yields each remaining
    /// Guid only once, so the written set has no repeats.
    /// </summary>
    public override void Remove() => TriggerUnit.SetValue(Trigger,
        TriggerUnit.GetCurrent(Trigger)
                   .Except(new[]
                   {
                       selectedShape.Guid
                   }));

    /// <summary>
    /// The filter leaves out each shape whose Guid is already in the set; names sort naturally,
    /// e.g. "Shape 2" before "Shape 10".
    /// </summary>
    protected override IEnumerable<ITriggerOption> GetOptions() => IncludedShapes
                                                                   .Where(shape => { return !TriggerUnit.GetCurrent(Trigger).Contains(shape.Guid); })
                                                                   .Select(CreateShapeOption)
                                                                   .OrderBy(option => option.DisplayName, new NaturalStringComparer());
}
