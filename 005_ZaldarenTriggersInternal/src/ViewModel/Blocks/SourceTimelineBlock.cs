/*
 * Chooses the timeline that a trigger follows: either the trigger's own slide or one of its
 * event-source shapes. The choice is stored by Guid in a trigger unit, and there is no unassigned
 * entry in the list.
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
    internal sealed class SourceTimelineBlock : SourceObjectBlockBase
    {
        private readonly ITriggerUnit<Guid> triggerUnit;

        /// <summary>
        /// When assigned, it shows the slide's self-reference name for a slide-timeline trigger and
        /// the timeline shape's name otherwise. When not assigned, it shows the unassigned label.
        /// </summary>
        public override string DisplayText => this.IsAssigned ? Trigger.IsSlideTimelineTrigger ? Trigger.Slide.SelfReferenceName : Trigger.TimelineShape.DisplayName : Design.Properties.Resources.Unassigned;

        protected override bool IsEditable => true;

        public SourceTimelineBlock( ITrigger trigger, ITriggerObject sourceObjectComponent, Grouping grouping, ITriggerUnit<Guid> triggerUnit, string displayText = null) : base(trigger, sourceObjectComponent, grouping, displayText)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // The slide option always comes first, described as "Slide - <name>". One
            // highlightable option per event-source shape follows, each described as an object on
            // the trigger's slide.
            return new ITriggerOption[] {new TriggerOption(Trigger.Slide.DisplayName, string.Format("{0} - {1}", Zaldaren.Resources.Properties.Resources.Slide, Trigger.Slide.DisplayName), IsSelected( Trigger.Slide.Guid), CreateUnitChangeAction( triggerUnit, Trigger.Slide.Guid), true)}.Concat(Trigger.EventSourceShapes.Select(shape => new HighlightShapeTriggerOption(shape.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.ObjectsOnX, Trigger.Slide.DisplayName), IsSelected( shape.Guid), CreateUnitChangeAction( triggerUnit, shape.Guid), shape.Guid)));
        }

        /// <summary>
        /// Compares the stored Guid with a slide's or a shape's Guid, so one helper serves both
        /// kinds of option.
        /// </summary>
        private bool IsSelected(Guid guid)
        {
            return triggerUnit.GetCurrent(Trigger).Equals(guid);
        }
    }
}
