/*
 * Lets the user choose several shapes for one trigger slot whose unit stores a list of shape
 * Guids. GetOptions offers one entry per included shape. Each entry has add, contains and remove
 * callbacks that read the current Guid list and write back a changed sequence through
 * CreateUnitChangeAction.
 */
using System;
using Zaldaren.Design.Triggers;
namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

#nullable enable
using System.Collections.Generic;
using System.Linq;
using exTriggers = ElbeLia.Triggers.Internal.ViewModel;

internal abstract class MultipleShapeBlock : ComboBoxBlock
{
    private readonly exTriggers.ITriggerUnit<IEnumerable<Guid>> triggerUnit;

    protected MultipleShapeBlock(ITrigger trigger, exTriggers.ITriggerUnit<IEnumerable<Guid>> triggerUnit)
        : base(trigger)
    {
        this.triggerUnit = triggerUnit;
        // Select and Where are deferred, so FindShape runs again each time SelectedShapes is
        // enumerated, and Guids whose shape is not found are skipped.
        this.SelectedShapes = triggerUnit.GetCurrent(Trigger).Select(guid => Trigger.FindShape(guid)).Where(shape => shape != null);
    }

    public override bool MultipleSelection => true;
    public override bool IsAssigned => this.SelectedShapes.Any();
    public override FontStyle FontStyle => FontStyle.Normal;
    protected IEnumerable<IShape> SelectedShapes { get; }
    protected virtual IEnumerable<IShape> IncludedShapes => Trigger.EventSourceShapes;

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        List<ITriggerOption> options = [];
        options.AddRange(this.IncludedShapes.Select(shape => new MultipleShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), () => this.AddShapeGuid(shape.Guid), shape.Guid, () => this.ContainsShapeGuid(shape.Guid), () => this.RemoveShapeGuid(shape.Guid))).OrderBy(option => option.DisplayName, new NaturalStringComparer()));

        // With no shapes to offer, a single selected placeholder with a no-op action shows the
        // unassigned text.
        if (options.Count is 0)
        {
            options.Add(new TriggerOption(Zaldaren.Design.Properties.Resources.CapsUnassigned, string.Empty, true, () => { }, true));
        }

        return options;
    }

    /// <summary>
    /// Except yields distinct elements, so removing A from [A, B, A] gives [B].
    /// </summary>
    protected void RemoveShapeGuid(Guid guid) => this.CreateUnitChangeAction(this.triggerUnit, this.triggerUnit.GetCurrent(Trigger).Except([guid])).Invoke();

    /// <summary>
    /// Distinct keeps the list free of duplicates: adding B to [A, B] still gives [A, B].
    /// </summary>
    private void AddShapeGuid(Guid guid) => this.CreateUnitChangeAction(this.triggerUnit, this.triggerUnit.GetCurrent(Trigger).Concat([guid]).Distinct()).Invoke();

    private bool ContainsShapeGuid(Guid guid) => this.triggerUnit.GetCurrent(Trigger).Contains(guid);
}
