/*
 * Replaces the candidate shapes of the unassigned multi-source block with the drag-and-drop or
 * intersection shapes the helper returns for the trigger.
 */
using System.Collections.Generic;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class UnassignedWizardMultipleShapeBlock : UnassignedWizardMultipleSourceBlock
    {
        protected override IEnumerable<IShape> IncludedShapes
        {
            get { return TriggerObjectHelper.GetDragDropOrIntersectionShapes(Trigger); }
        }

        public UnassignedWizardMultipleShapeBlock(ITrigger trigger, ITriggerUnit<System.Collections.Generic.IEnumerable<System.Guid>> triggerUnit) : base(trigger, triggerUnit)
        {
        }
    }
}
