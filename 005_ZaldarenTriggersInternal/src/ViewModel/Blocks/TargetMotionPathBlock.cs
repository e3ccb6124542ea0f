/*
 * Picks which motion path of the trigger's move shape is used, storing the IMotionPath in a
 * trigger unit. The display text is the path's name, or the unassigned label when the value is
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetMotionPathBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<IMotionPath> triggerUnit;

        public override string DisplayText => triggerUnit.GetCurrent( Trigger)?.DisplayName ?? Design.Properties.Resources.Unassigned;

        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        private Guid TargetShapeGuid => this.Trigger.MoveShapeGuid;

        public TargetMotionPathBlock(ITrigger trigger, ITriggerUnit<IMotionPath> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            List<ITriggerOption> options = new List<ITriggerOption>();
           // The target shape is looked up from MoveShapeGuid each time options are built.
           IShape shape1 = this.Trigger.FindShape(this.TargetShapeGuid);
           // If the shape is not found, only the unassigned entry is offered. Otherwise each
           // motion path becomes an option grouped by its EditorGroup.
           options.AddRange(this.PrependUnassignedOption(this.triggerUnit, null, shape1 != null ? shape1.MotionPaths.Select(motionPath => (ITriggerOption) new TriggerOption(motionPath.DisplayName, motionPath.EditorGroup, this.IsSelected(motionPath), this.CreateUnitChangeAction(this.triggerUnit, motionPath), true)) : Enumerable.Empty<ITriggerOption>()));
           return options;
        }

        private bool IsSelected(IMotionPath motionPath)
        {
           // Matches by Guid, and a null current value matches none.
           return triggerUnit.GetCurrent(Trigger)?.Guid.Equals(motionPath.Guid) ?? false;
        }
    }
}
