/*
 * Source-object block for choosing which timeline a trigger follows: the trigger's own slide or
 * one of its event source shapes. The label checks the slide-timeline case first, then the
 * timeline shape. It falls back to the unassigned text when IsAssigned is false or there is no
 * timeline shape.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using System;
using System.Collections.Generic;
using Properties = Zaldaren.Design.Properties.Resources;

internal sealed class SourceTimelineBlock : SourceObjectBlockBase
{
    public override string DisplayText
    {
        get
        {
            if (IsAssigned && Trigger.IsSlideTimelineTrigger)
            {
                return Trigger.Slide.SelfReferenceBlockText;
            }

            var shape = Trigger.TimelineShape;
            if (IsAssigned && shape != null)
            {
                return shape.DisplayName;
            }

            return Properties.Unassigned;
        }
    }
        
    public SourceTimelineBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<Guid> triggerUnit, string displayText = null) : base(trigger, sourceObjectComponent, triggerUnit, displayText)
    {
    }


    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        // The slide option always comes first, and only the shape options are sorted by natural
        // name. Unlike the base class, no unassigned entry is added and shapes are not ordered by
        // group. Each shape's group text names the trigger's slide.
        return new ITriggerOption[]
        {
            new TriggerOption(Trigger.Slide.SelfReferenceOptionText,
                Zaldaren.Resources.Properties.Resources.Slide + " - " + Trigger.Slide.DisplayName,
                IsSelected(Trigger.Slide.Guid), CreateUnitChangeAction(triggerUnit, Trigger.Slide.Guid))
        }.Concat(Trigger.EventSourceShapes.Select(shape =>
                new HighlightShapeTriggerOption(shape.DisplayName,
                    string.Format(Properties.ObjectsOnX, Trigger.Slide.DisplayName),
                    IsSelected(shape.Guid),
                    CreateUnitChangeAction(triggerUnit, shape.Guid), shape.Guid))
            .OrderBy(option => option.DisplayName, new NaturalStringComparer()));
    }
}
