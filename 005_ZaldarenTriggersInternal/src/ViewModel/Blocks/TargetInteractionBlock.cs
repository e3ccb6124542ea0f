/*
 * Chooses the interaction shape a trigger targets, stored by Guid in a trigger unit. Options list
 * the interaction shapes on the root slide of the trigger's slide, after an unassigned entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetInteractionBlock : TargetObjectBlockBase
    {
        private readonly ITriggerUnit<Guid> triggerUnit;

        /// <summary>
        /// Counts as assigned only when the stored Guid still resolves to a shape, so Guid.Empty or
        /// a stale Guid reads as unassigned.
        /// </summary>
        public override bool IsAssigned => this.Trigger.FindShape(this.triggerUnit.GetCurrent(this.Trigger)) != null;

        /// <summary>
        /// Once a shape is assigned, the block stops being editable even if the base allows
        /// editing.
        /// </summary>
        protected override bool IsEditable => base.IsEditable && !IsAssigned;

        public TargetInteractionBlock(ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping, ITriggerUnit<Guid> triggerUnit) : base(trigger, targetObjectComponent, grouping)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // The unassigned entry stores Guid.Empty. Shapes are taken from the root slide, so a
            // trigger on a layer lists the base slide's interactions.
            return this.PrependUnassignedOption(triggerUnit, Guid.Empty, this.Trigger.Slide.RootSlide.Shapes.Where(shape => shape.IsInteraction).Select(CreateHighlightShapeTriggerOption));
        }

        private HighlightShapeTriggerOption CreateHighlightShapeTriggerOption(IShape shape)
        {
            return new HighlightShapeTriggerOption(shape.DisplayName, string.Empty, IsSelected(shape), this.CreateUnitChangeAction(triggerUnit, shape.Guid), shape.Guid);
        }

        private bool IsSelected(IShape shape)
        {
            return triggerUnit.GetCurrent(Trigger).Equals(shape.Guid);
        }
    }
}
