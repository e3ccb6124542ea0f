/*
 * Lets a trigger target one interaction shape on the root slide. Options come from the root
 * slide's shapes that are interactions, plus an unassigned entry. They are sorted by display name,
 * and each option carries the shape's Guid.
 */
using Zaldaren.Design;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    using NaturalStringComparer = Zaldaren.Design.Triggers.NaturalStringComparer;

    internal sealed class TargetInteractionBlock : TargetObjectBlockBase
    {
        private readonly ITriggerUnit<Guid> triggerUnit;

        /// <summary>
        /// Computed once in the constructor from whether the current Guid resolves to a shape; it
        /// does not follow later changes.
        /// </summary>
        public override bool IsAssigned { get; }

        /// <summary>
        /// The block can only be edited while no existing shape is assigned.
        /// </summary>
        public override bool IsEditable => !IsAssigned;
        

        public TargetInteractionBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<Guid> triggerUnit)
            : base(trigger, targetObjectComponent)
        {
            this.triggerUnit = triggerUnit;
            IsAssigned = Trigger.FindShape(triggerUnit.GetCurrent(Trigger)) != null;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Guid.Empty is the unassigned value. OrderBy runs after PrependUnassignedOption, so
            // the unassigned entry is sorted by name with the rest.
            return this.PrependUnassignedOption(triggerUnit, Guid.Empty, Trigger.Slide.RootSlide.Shapes
                .Where(shape => shape.IsInteraction)
                .Select(this.CreateHighlightShapeTriggerOption))
                .OrderBy(option => option.DisplayName, new NaturalStringComparer());
        }

        private HighlightShapeTriggerOption CreateHighlightShapeTriggerOption(IShape shape)
        {
            return new HighlightShapeTriggerOption(shape.DisplayName, string.Empty, IsSelected(shape),
            this.CreateUnitChangeAction(triggerUnit, shape.Guid),shape.Guid);
        }

        private bool IsSelected(IShape shape) => triggerUnit.GetCurrent(Trigger).Equals( shape.Guid );
    }
}
