/*
 * Offers the source object for a keypress trigger. The slide itself is the first choice, followed
 * by the trigger's event source shapes in name order. When the chosen Guid matches no shape, such
 * as the slide's own Guid, the slide's self-reference text is displayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class KeypressSourceObjectBlock : SourceObjectBlockBase
{
    /// <summary>
    /// The shape lookup falls back to the slide self-reference text, which covers the case where
    /// the slide itself was chosen.
    /// </summary>
    public override string DisplayText => IsAssigned ? Trigger.FindShape(Trigger.SourceObjectGuid)?.DisplayName ?? Trigger.Slide.SelfReferenceBlockText : Zaldaren.Design.Properties.Resources.Unassigned;

    public KeypressSourceObjectBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<Guid> triggerUnit, string displayText = null) : base(trigger, sourceObjectComponent, triggerUnit, displayText)
    {
    }

    /// <summary>
    /// Only the shape options are sorted, so the slide option always stays first.
    /// </summary>
    protected override IEnumerable<ITriggerOption> GetOptions() => new ITriggerOption[]
    {
        new TriggerOption(Trigger.Slide.SelfReferenceOptionText, Zaldaren.Resources.Properties.Resources.Slide + " - " + Trigger.Slide.DisplayName,
            IsSelected(Trigger.Slide.Guid), this.CreateUnitChangeAction(triggerUnit, Trigger.Slide.Guid))
    }
    .Concat(Trigger.EventSourceShapes
        .Select((IShape shape) => new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, Trigger.Slide.DisplayName), IsSelected(shape.Guid), this.CreateUnitChangeAction(triggerUnit, shape.Guid), shape.Guid))
        .OrderBy(option => option.DisplayName, new NaturalStringComparer()));
}
