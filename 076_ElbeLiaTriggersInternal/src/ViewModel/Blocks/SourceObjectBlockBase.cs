/*
 * Base class for combo-box blocks that pick one source object of a trigger by its Guid. The
 * constructor fixes the assigned state from the trigger once. The label prefers a text passed in
 * by the caller over the source object's block text. GetOptions lists the trigger's event source
 * shapes, sorted by group and then by natural name, behind an unassigned entry. Selection checks
 * and change actions both go through the same trigger unit.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;
using System.Collections.Generic;
using Color = System.Drawing.Color;
using Properties = Zaldaren.Design.Properties.Resources;

internal abstract class SourceObjectBlockBase : ComboBoxBlock
{
    protected ITriggerUnit<Guid> triggerUnit;
    private readonly string displayText;
    protected ITriggerObject SourceObjectComponent { get; }

    /// <summary>
    /// The unassigned text wins over any other text. An explicit display text is used only when it
    /// is not null.
    /// </summary>
    public override string DisplayText =>
        IsAssigned ? displayText ?? SourceObjectComponent.BlockText : Properties.Unassigned;
    public override FontStyle FontStyle => FontStyle.Normal;

    public sealed override bool IsAssigned { get; }

    protected override Color AssignedColor => TriggersListStyles.ObjectFontColor;

    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedObjectFontColor;
        
    protected SourceObjectBlockBase(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<Guid> triggerUnit, string displayText = null)
        : base(trigger)
    {
        SourceObjectComponent = sourceObjectComponent;
        this.displayText = displayText;
        this.triggerUnit = triggerUnit;
        // This is computed once, so later changes to the trigger don't show until the block is
        // built again. Hyperlink triggers count as assigned even without a valid source object.
        IsAssigned = trigger.IsSourceObjectValid() || trigger.IsHyperlinkTrigger;
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        // Sorting by group first keeps shapes from the same group together. Natural ordering puts
        // "Shape 2" before "Shape 10".
        var options = Trigger.EventSourceShapes.Select(CreateHighlightShapeTriggerOption)
            .OrderBy(option => option.EditorGroup, new TriggerOptionGroupComparer())
            .ThenBy(option => option.DisplayName, new NaturalStringComparer());
            
        return PrependUnassignedOption(triggerUnit, Guid.Empty, options);
    }

    protected virtual ITriggerOption CreateHighlightShapeTriggerOption(IShape shape)
    {
        // The group text of each option names the slide that the shape itself sits on.
        return new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Properties.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape.Guid), CreateUnitChangeAction(triggerUnit, shape.Guid), shape.Guid);
    }
        
    /// <summary>
    /// A null Guid is never selected. Any other Guid is selected when the unit's current value
    /// equals it.
    /// </summary>
    protected bool IsSelected(Guid? guid) => guid != null && triggerUnit.GetCurrent(Trigger).Equals(guid);
}
