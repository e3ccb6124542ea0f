/*
 * Source block for picking one event source shape, whose Guid it stores in the trigger unit. The
 * protected CreateHighlightShapeTriggerOption with a group name lets subclasses choose the
 * grouping, and by default options are grouped by slide name. Each option carries the shape Guid
 * for highlighting and, when chosen, writes that Guid into the unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal class SourceShapeBlock : SourceObjectBlockBase
    {
        private readonly ITriggerUnit<System.Guid> triggerUnit;

        public SourceShapeBlock(
            ITrigger trigger,
            ITriggerObject sourceObjectComponent,
            Grouping grouping,
            ITriggerUnit<System.Guid> triggerUnit)
            : base(trigger, sourceObjectComponent, grouping)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return this.Trigger.EventSourceShapes.Select(this.CreateHighlightShapeTriggerOption);
        }

        protected bool IsSelected(IShape shape)
        {
            // Both sides become Guid?, so a null shape compares as null; the current value always
            // comes from a real Guid, so a null shape is never selected.
            var currentTriggerShapeGuid = (System.Guid?) this.triggerUnit.GetCurrent(this.Trigger);
            var shapeGuid = shape == null ? null : (System.Guid?)shape.Guid;
            return Equals(currentTriggerShapeGuid, shapeGuid);
        }

        protected HighlightShapeTriggerOption CreateHighlightShapeTriggerOption(IShape shape, string groupName)
        {
            // The option's selected state is read once here, when the option is built.
            var triggerOption = new HighlightShapeTriggerOption(shape.DisplayName, groupName, this.IsSelected(shape), this.CreateUnitChangeAction(this.triggerUnit, shape.Guid), shape.Guid);
            return triggerOption;
        }

        private HighlightShapeTriggerOption CreateHighlightShapeTriggerOption(IShape shape)
        {
            // The default group is the slide label, built from ObjectsOnX with the shape's slide
            // name.
            return this.CreateHighlightShapeTriggerOption(shape, string.Format(Resources.ObjectsOnX, shape.Slide.DisplayName));
        }
    }
}
