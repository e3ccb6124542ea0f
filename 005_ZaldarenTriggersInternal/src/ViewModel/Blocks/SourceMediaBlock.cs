/*
 * Media block whose candidates are the trigger's event source shapes. Its label is the trigger
 * object's BlockText while TriggerObjectHelper finds the trigger's source object valid, and
 * Unassigned otherwise.
 */
using System.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceMediaBlock : MediaBlockBase
    {
        private readonly ITriggerObject sourceObjectComponent;

        public override string DisplayText => this.IsAssigned ? this.sourceObjectComponent.BlockText : Resources.Unassigned;

        public override bool IsAssigned => TriggerObjectHelper.IsSourceObjectValid(Trigger);

        protected override IEnumerable<IShape> PotentialShapes => Trigger.EventSourceShapes;

        public SourceMediaBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, ITriggerUnit<IShape> triggerUnit)
            : base(trigger, triggerUnit)
        {
            this.sourceObjectComponent = sourceObjectComponent;
        }
    }
}
