/*
 * Shared base for removable entries in a wizard's multi-object list. It holds the Guid-set trigger
 * unit and turns each included shape, by default the trigger's event-source shapes, into an option
 * that can add, test and remove that shape's Guid, sorted in natural name order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal abstract class WizardMultipleSourceBlockBase : ComboBoxBlock, IWizardMultipleOptionBlock
{
    public abstract void Remove();

    public override bool IsAssigned => true;
    public bool CanRemove => true;

    protected virtual IEnumerable<IShape> IncludedShapes => TriggerObjectHelper.GetEventSourceShapes(Trigger);

    protected ITriggerUnit<IEnumerable<Guid>> TriggerUnit { get; }

    protected WizardMultipleSourceBlockBase(ITrigger trigger, ITriggerUnit<IEnumerable<Guid>> triggerUnit)
        : base(trigger) =>
        TriggerUnit = triggerUnit;

    protected override IEnumerable<ITriggerOption> GetOptions() => IncludedShapes
                                                                   .Select(CreateShapeOption)
                                                                   .OrderBy(option => option.DisplayName, new NaturalStringComparer());

    /// <summary>
    /// Every delegate reads the unit's current set when invoked, not when the option is made, so
    /// options reflect later edits; the hint is the shape's slide name formatted into the
    /// objects-on resource string.
    /// </summary>
    protected HighlightShapeTriggerOption CreateShapeOption(IShape shape) =>
        new MultipleShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName),
            () => TriggerUnit.SetValue(Trigger,
                TriggerUnit.GetCurrent(Trigger)
                           .Concat(new[]
                           {
                               shape.Guid
                           })),
            shape.Guid,
            () => { return TriggerUnit.GetCurrent(Trigger).Contains(shape.Guid); },
            () => TriggerUnit.SetValue(Trigger,
                TriggerUnit.GetCurrent(Trigger)
                           .Except(new[]
                           {
                               shape.Guid
                           })));
}
