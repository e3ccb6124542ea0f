/*
 * Source-shape block that offers every event source shape, grouping each by whether it has
 * animations, so animated shapes appear under one heading and all others under another.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Triggers.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceAnimationShapeBlock : SourceShapeBlock
    {
        public SourceAnimationShapeBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, Grouping grouping, ITriggerUnit<System.Guid> triggerUnit)
            : base(trigger, sourceObjectComponent, grouping, triggerUnit)
        {
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // ToList builds the options at once, so each option's selected state is read when
            // GetOptions runs.
            return this.Trigger.EventSourceShapes.Select(this.CreateTriggerOption).ToList();
        }

        private ITriggerOption CreateTriggerOption(
            IShape shape)
        {
            // A shape with at least one animation goes under ObjectsWithAnimations; any other goes
            // under AllObjects.
            var triggerOption = this.CreateHighlightShapeTriggerOption(shape, shape.Animations.Any() ? Resources.ObjectsWithAnimations : Resources.AllObjects);
            return (ITriggerOption)triggerOption;
        }
    }
}
