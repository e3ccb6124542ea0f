/*
 * Lets a trigger's target slide be picked from a combo list: previous slide, next slide, or any
 * slide of any scene in the project. The choice is a pair of action subtype and slide Guid, read
 * through the trigger unit and written back by each option's action via CreateUnitChangeAction.
 * The Slides property flattens every scene into one sequence. Both GetOptions and IsAssigned
 * search that sequence, and the display text falls back to the Unassigned resource whenever
 * IsAssigned is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetSlideBlock : TargetObjectBlockBase
    {
        #region Fields

        private readonly ITriggerUnit<Tuple<ActionSubType, Guid>> triggerUnit;

        #endregion

        public TargetSlideBlock(ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping, ITriggerUnit<Tuple<ActionSubType, Guid>> triggerUnit)
            : base(trigger, targetObjectComponent, grouping)
        {
            this.triggerUnit = triggerUnit;
        }

        /// <summary>
        /// Uses the base text only when assigned, so a stale Guid shows as Unassigned.
        /// </summary>
        public override string DisplayText => IsAssigned ? base.DisplayText : Design.Properties.Resources.Unassigned;

        /// <summary>
        /// NextSlide or PrevSlide is enough. Otherwise, any slide in any scene whose Guid equals
        /// the stored Guid makes the block assigned. Unlike IsSelected, this test does not check
        /// that the subtype is Slide.
        /// </summary>
        public override bool IsAssigned => (triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.NextSlide) ||
                                           (triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.PrevSlide) ||
                                           Slides.Any(slide => slide.Guid.Equals(triggerUnit.GetCurrent(Trigger).Item2));

        protected override bool IsEditable => true;

        /// <summary>
        /// Built with SelectMany, listing scenes in order and then each scene's slides. The query
        /// runs again on each enumeration, so it sees the project as it is at that time.
        /// </summary>
        private IEnumerable<ISlide> Slides => Trigger.Project.Scenes
                                                     .SelectMany(scene => scene.Slides);

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var options = new List<ITriggerOption>();

            // The previous and next options compare subtypes inline, as IsSelected does for the
            // Slide subtype.
            options.Add(new TriggerOption(Resources.Properties.Resources.PreviousSlide, string.Empty,
                                          triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.PrevSlide,
                                          CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.PrevSlide, Guid.Empty))));
            options.Add(new TriggerOption(Resources.Properties.Resources.NextSlide, string.Empty,
                                          triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.NextSlide,
                                          CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.NextSlide, Guid.Empty))));

            // Each slide option carries the display name of its root slide's scene as its second
            // text.
            options.AddRange(Slides.Select(slide => new TriggerOption(slide.DisplayName, slide.RootSlide.Scene.DisplayName, IsSelected(slide),
                                                                      CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.Slide, slide.Guid)))));

            // The pair (Slide, Guid.Empty) is passed with the list to PrependUnassignedOption,
            // whose result is returned.
            return PrependUnassignedOption(triggerUnit, Tuple.Create(ActionSubType.Slide, Guid.Empty), options);
        }

        /// <summary>
        /// Only the Slide subtype can select a slide option. For example, a stored (NextSlide, g)
        /// gives false even when g equals slide.Guid.
        /// </summary>
        private bool IsSelected(ISlide slide)
        {
            if (triggerUnit.GetCurrent(Trigger).Item1 != ActionSubType.Slide)
            {
                return false;
            }

            return triggerUnit.GetCurrent(Trigger).Item2.Equals(slide.Guid);
        }
    }
}
