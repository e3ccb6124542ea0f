/*
 * Multiple-shape block limited to the drag-drop or intersection shapes that TriggerObjectHelper
 * returns. Its label and assigned state follow the fixed shape id given at construction, not the
 * selection in the unit.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceObjectStateShapeBlock : MultipleShapeBlock
    {
        private readonly Guid shapeGuid;

        public override string DisplayText => this.Shape != null ? this.Shape.DisplayName : Resources.Unassigned;

        public override bool IsAssigned => this.Shape != null;

        protected override IEnumerable<IShape> IncludedShapes => TriggerObjectHelper.GetDragDropOrIntersectionShapes(Trigger);

        /// <summary>
        /// Looked up on each read, so a shape removed from the trigger gives null and the block
        /// then shows Unassigned.
        /// </summary>
        private IShape Shape => this.Trigger.FindShape(this.shapeGuid);

        public SourceObjectStateShapeBlock(
            ITrigger trigger,
            Guid shapeGuid,
            ITriggerUnit<IEnumerable<Guid>> triggerUnit)
            : base(trigger, triggerUnit)
        {
            this.shapeGuid = shapeGuid;
        }
    }
}
