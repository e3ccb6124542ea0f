/*
 * Target-shape block whose chosen shape is stored in a shape trigger unit. The base receives a
 * function that gives the current shape's Guid, or Guid.Empty when no shape is set.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class EmphasizeShapeBlock : TargetShapeBlockBase
    {
        private readonly ITriggerUnit<IShape> triggerUnit;

        public EmphasizeShapeBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<IShape> triggerUnit) : base(trigger, targetObjectComponent, () => triggerUnit.GetCurrent(trigger)?.Guid ?? Guid.Empty)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override Action CreateSetAction(IShape shape)
        {
            return CreateUnitChangeAction(triggerUnit, shape);
        }

        protected override IEnumerable<ITriggerOption> PrependUnassignedOption(IEnumerable<ITriggerOption> options)
        {
            // Choosing the unassigned entry writes null into the unit.
            return PrependUnassignedOption(triggerUnit, null, options);
        }

        protected override bool IsSelected(IShape shape)
        {
            var currentShape = triggerUnit.GetCurrent(Trigger);

            // No current shape means no entry is selected.
            if (currentShape == null)
            {
                return false;
            }

            // Entries are matched by Guid, not by object identity.
            return currentShape.Guid.Equals(shape.Guid);
        }
    }
}
