/*
 * Chooses the results slide a trigger targets, stored as an ISlide in a trigger unit. The options
 * cover each slide in the project that holds a result shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetResultsSlideBlock : TargetObjectBlockBase
    {
        private readonly ITriggerUnit<ISlide> triggerUnit;

        public override string DisplayText
        {
            get
            {
                if (!IsAssigned)
                {
                    return Design.Properties.Resources.Unassigned;
                }

                // Under the TargetObjectAction grouping, the fixed "the results" label is shown;
                // otherwise the chosen slide's name.
                return this.Grouping == Grouping.TargetObjectAction ? Design.Properties.Resources.TheResults : triggerUnit.GetCurrent(Trigger).DisplayName;
            }
        }

        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        public TargetResultsSlideBlock(ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping, ITriggerUnit<ISlide> triggerUnit) : base(trigger, targetObjectComponent, grouping)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Walks every scene and slide and makes one option per result shape, labelled with its
            // slide and grouped under the root slide's name. A slide with two result shapes gives
            // two options that both store that slide.
            return this.PrependUnassignedOption(triggerUnit, (ISlide) null, Trigger.Project.Scenes.SelectMany(scene => scene.Slides).SelectMany(slide => from shape in slide.Shapes
                where shape.IsResult
                select new TriggerOption(shape.Slide.DisplayName, shape.Slide.RootSlide.DisplayName, this.IsSelected(shape), this.CreateUnitChangeAction(triggerUnit, shape.Slide), true)));
        }

        private bool IsSelected(IShape shape)
        {
            // Compares slide Guids, so every option from the same slide shows as selected
            // together. A null value matches none.
            return triggerUnit.GetCurrent(Trigger)?.Guid.Equals(shape.Slide.Guid) ?? false;
        }
    }
}
