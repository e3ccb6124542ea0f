/*
 * Multiple-shape source block whose label is always the trigger object's BlockText. It replaces
 * the shape summary of SourceMultipleShapeBlock, including its Unassigned case, while choosing
 * shapes still goes through the Guid list unit.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceClickOutsideIndividualShapeBlock : SourceMultipleShapeBlock
    {
        private readonly ITriggerObject sourceObjectComponent;

        public override string DisplayText => this.sourceObjectComponent.BlockText;

        public SourceClickOutsideIndividualShapeBlock(
            ITrigger trigger,
            ITriggerObject sourceObjectComponent,
            ITriggerUnit<IEnumerable<Guid>> triggerUnit)
            : base(trigger, triggerUnit)
        {
            this.sourceObjectComponent = sourceObjectComponent;
        }
    }
}
