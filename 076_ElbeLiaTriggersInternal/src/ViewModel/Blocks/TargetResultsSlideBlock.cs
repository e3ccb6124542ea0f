/*
 * Lets a trigger target a results slide. It scans every slide of every scene in the project for
 * shapes flagged as results, and offers the slide holding each one. It assigns that slide through
 * the trigger unit, with null as the unassigned value.
 */
using System;
using Zaldaren.Design;
using System.Collections.Generic;
using System.Linq;
using Resources = Zaldaren.Design.Properties.Resources;
using Image = System.Drawing.Image;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetResultsSlideBlock : TargetObjectBlockBase
    {
        private readonly ITriggerUnit<ISlide> triggerUnit;

        public override string DisplayText => IsAssigned ? triggerUnit.GetCurrent(Trigger).DisplayName : Resources.Unassigned;
        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        public TargetResultsSlideBlock(ITrigger trigger, ITriggerObject targetObjectComponent, 
            ITriggerUnit<ISlide> triggerUnit)
            : base(trigger, targetObjectComponent)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // One option is made per result shape, not per slide, so a slide with two result
            // shapes appears twice under the same name. The options keep project order and are not
            // sorted.
            return this.PrependUnassignedOption(triggerUnit, null, Trigger.Project.Scenes.SelectMany(scene => scene.Slides)
                .SelectMany(slide
                    => slide.Shapes.Where(shape => shape.IsResult)
                        .Select(
                            shape => new TriggerOption(displayName: shape.Slide.DisplayName,
                                editorGroup: string.Empty, isSelected: IsSelected(shape),
                            selectedAction: this.CreateUnitChangeAction(triggerUnit,shape.Slide), true))));
        }

        /// <summary>
        /// Matches the current slide against the result shape's slide by Guid; with no current
        /// slide nothing is selected.
        /// </summary>
        private bool IsSelected(IShape shape) { 
            if (triggerUnit.GetCurrent(Trigger) == null) {
            return false;
        }

        return triggerUnit.GetCurrent(Trigger).Guid.Equals(shape.Slide.Guid);
        }
    }
}
