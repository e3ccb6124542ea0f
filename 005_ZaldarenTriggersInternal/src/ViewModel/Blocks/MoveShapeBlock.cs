/*
 * Target-shape block whose choice is stored as an IShape through a trigger unit. It gives the base
 * class the current Guid, an action that sets the picked shape, an unassigned option whose value
 * is null, and Guid-based selection.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Action = System.Action;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class MoveShapeBlock : TargetShapeBlockBase
    {
        private readonly ITriggerUnit<IShape> triggerUnit;
        /// <summary>
        /// Guid.Empty stands for no current shape.
        /// </summary>
        protected override Guid SelectedGuid => triggerUnit.GetCurrent(Trigger)?.Guid ?? Guid.Empty;

        public MoveShapeBlock(ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping, ITriggerUnit<IShape> triggerUnit) : base(trigger, targetObjectComponent, grouping)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override Action CreateSetAction(IShape shape)
        {
            return CreateUnitChangeAction(triggerUnit, shape);
        }

        protected override IEnumerable<ITriggerOption> PrependUnassignedOption(IEnumerable<ITriggerOption> options)
        {
            return this.PrependUnassignedOption(triggerUnit, null, options);
        }

        protected override bool IsSelected(IShape shape)
        {
            var current = triggerUnit.GetCurrent(Trigger);
            if (current == null)
            {
                return false;
            }
            return current.Guid.Equals(shape.Guid);
        }
    }
}
