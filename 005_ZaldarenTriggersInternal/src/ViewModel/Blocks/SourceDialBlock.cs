/*
 * Source block that lets a trigger pick one of the event source shapes and stores that shape's
 * Guid in the trigger unit. Each option is grouped by the shape's slide name and carries the shape
 * Guid so the shape can be highlighted.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceDialBlock : SourceObjectBlockBase
    {
        private readonly ITriggerUnit<System.Guid> triggerUnit;
        /// <summary>
        /// With no event source shapes the block is not editable.
        /// </summary>
        protected override bool IsEditable => this.DialShapes.Any();

        private IEnumerable<IShape> DialShapes => Trigger.EventSourceShapes;

        public SourceDialBlock(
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
            return this.DialShapes.Select(this.CreateHighlightShapeTriggerOption);
        }

        private HighlightShapeTriggerOption CreateHighlightShapeTriggerOption(IShape shape)
        {
            // The option's action writes this shape's Guid into the unit when chosen.
            var triggerOption = new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Resources.ObjectsOnX, shape.Slide.DisplayName), this.IsSelected(shape), this.CreateUnitChangeAction(this.triggerUnit, shape.Guid), shape.Guid);
            return triggerOption;
        }

        private bool IsSelected(
            IShape shape)
        {
            // Selected when the unit's current Guid equals this shape's Guid.
            return this.triggerUnit.GetCurrent(this.Trigger).Equals(shape.Guid);
        }
    }
}
