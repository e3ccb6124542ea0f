/*
 * Lists the event-source shapes that a trigger can read a slider from, and stores the chosen
 * shape's Guid through a trigger unit. GetOptions turns each shape in the trigger's
 * EventSourceShapes into a highlightable option. The option whose Guid equals the unit's current
 * value is marked as selected. Choosing an option runs the change action for that shape's Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.ThreeSixty;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceSliderBlock : SourceObjectBlockBase
    {
        private readonly ITriggerUnit<Guid> triggerUnit;

        /// <summary>
        /// Passes null as the display text to the base class.
        /// </summary>
        public SourceSliderBlock(ITrigger trigger, ITriggerObject sourceObjectComponent, Grouping grouping, ITriggerUnit<Guid> triggerUnit) : base(trigger, sourceObjectComponent, grouping, null)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return this.Trigger.EventSourceShapes.Select(CreateHighlightShapeTriggerOption);
        }

        private HighlightShapeTriggerOption CreateHighlightShapeTriggerOption(IShape shape)
        {
            // The description names the slide that holds the shape, built from the ObjectsOnX
            // format string.
            return new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Design.Properties.Resources.ObjectsOnX, shape.Slide.DisplayName), IsSelected(shape), CreateUnitChangeAction(triggerUnit, shape.Guid), shape.Guid);
        }

        private bool IsSelected(IShape shape)
        {
            return triggerUnit.GetCurrent(Trigger).Equals(shape.Guid);
        }

        private bool IsValidSlider(IShape shape)
        {
            // Returns false for a missing shape; otherwise the shape's own IsSlider flag decides.
            if (shape == null)
            {
                return false;
            }

            return shape.IsSlider;
        }
    }
}
