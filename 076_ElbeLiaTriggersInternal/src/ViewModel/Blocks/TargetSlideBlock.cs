/*
 * Builds the dropdown of jump targets for a trigger action as (ActionSubType, Guid) pairs. There
 * are optional relative entries (previous, next, current, this slide) followed by every slide in
 * the project, grouped by scene. Each option carries a change action that writes its pair through
 * the trigger unit. The unassigned state is computed once in the constructor, while the options
 * and their selection flags are rebuilt on each GetOptions call.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Enums;
using Properties_Resources=Zaldaren.Design.Properties.Resources;
using IBlock=ElbeLia.Triggers.Internal.ViewModel.IBlock;
using Action=Zaldaren.Design.Triggers.Action;

#endregion

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    // Generic Slide Target Block
    internal sealed class TargetSlideBlock : TargetObjectBlockBase
    {
        #region Fields
        /// <summary>
        /// The Guid half only identifies a slide for ActionSubType.Specific; every relative option
        /// is written with Guid.Empty.
        /// </summary>
        private readonly ITriggerUnit<Tuple<ActionSubType, Guid>> triggerUnit;
        private readonly bool supportsCurrent;
        private readonly bool supportsMe;
        #endregion

        #region Properties
        public override string DisplayText
        {
            get
            {
                if(IsAssigned)
                {
                    return base.DisplayText;
                }
                return Properties_Resources.Unassigned;
            }
        }
        /// <summary>
        /// Set once by the constructor from GetIsAssigned and never recomputed, so it reflects the
        /// target as it was when the block was built.
        /// </summary>
        public override bool IsAssigned { get; }
        /// <summary>
        /// A deferred query that flattens every scene's slides in scene order, re-run on each
        /// enumeration.
        /// </summary>
        private IEnumerable<ISlide> Slides => Trigger.Project.Scenes.SelectMany(scene => scene.Slides);
        /// <summary>
        /// The true initializer only matters as a default; the constructor always overwrites it
        /// with its own parameter.
        /// </summary>
        private readonly bool supportsPreviousNext = true;
        #endregion

        #region Constructors
        public TargetSlideBlock(ITrigger trigger, ITriggerObject targetObjectComponent,
            ITriggerUnit<Tuple<ActionSubType, Guid>> triggerUnit, bool supportsPreviousNext = true, bool supportsCurrent = false, bool supportsMe = false)
            : base(trigger, targetObjectComponent)
        {
            this.triggerUnit = triggerUnit;
            this.supportsPreviousNext = supportsPreviousNext;
            this.supportsCurrent= supportsCurrent;
            this.supportsMe = supportsMe;
            // Must run after triggerUnit is assigned, because GetIsAssigned reads the current pair
            // through it.
            IsAssigned = GetIsAssigned();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Option order is previous/next, current, this slide (each gated by its flag), then all
        /// project slides. Each relative option is selected by comparing only the current subtype.
        /// </summary>
        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var options = new List<ITriggerOption>();

            if(supportsPreviousNext)
            {
                options.Add(new TriggerOption(Zaldaren.Resources.Properties.Resources.PreviousSlide, string.Empty,
                    triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.JumpToPrevious,
                    CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.JumpToPrevious, Guid.Empty)), true));
                options.Add(new TriggerOption(Zaldaren.Resources.Properties.Resources.NextSlide, string.Empty,
                    triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.JumpToNext,
                    CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.JumpToNext, Guid.Empty)), true));
            }

            if(supportsCurrent)
            {
                options.Add(new TriggerOption(Properties_Resources.CurrentSlide, string.Empty,
                    triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.CurrentSlide,
                    CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.CurrentSlide, Guid.Empty)), true));
            }

            if(supportsMe)
            {
                options.Add(new TriggerOption(Properties_Resources.this_slide, string.Empty,
                    triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.Me,
                    CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.Me, Guid.Empty)), true));
            }

            // The option's category is the display name of the scene of the slide's root slide, or
            // null when either link is missing.
            options.AddRange(Slides.Select(slide =>
                new TriggerOption(GetOptionDisplayName(slide), slide.RootSlide?.Scene?.DisplayName, IsSelected(slide),
                    CreateUnitChangeAction(triggerUnit, Tuple.Create(ActionSubType.Specific, slide.Guid)), true)));

            // The (Specific, Guid.Empty) pair is the value handed over for the unassigned choice.
            return PrependUnassignedOption(triggerUnit, Tuple.Create(ActionSubType.Specific, Guid.Empty), options);
        }

        /// <summary>
        /// The trigger's own slide gets its self-reference wording. When the trigger sits on a
        /// layer, that layer's root slide is labelled as this slide; any other slide uses its
        /// display name.
        /// </summary>
        private string GetOptionDisplayName(ISlide slide)
        {
            if(Trigger.Slide.Guid.Equals(slide.Guid))
            {
                return slide.SelfReferenceOptionText;
            }

            if(Trigger.Slide.IsLayer)
            {
                if(Trigger.Slide.RootSlide.Guid.Equals(slide.Guid))
                {
                    return Properties_Resources.ThisSlide;
                }
            }

            return slide.DisplayName;
        }

        /// <summary>
        /// Any of the four relative subtypes counts as assigned regardless of the Guid. For other
        /// subtypes, the Guid must match a slide still present in the project.
        /// </summary>
        private bool GetIsAssigned()
        {
            if(triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.JumpToNext ||
               triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.JumpToPrevious ||
               triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.CurrentSlide ||
               triggerUnit.GetCurrent(Trigger).Item1 == ActionSubType.Me)
            {
                return true;
            }

            // For example, (Specific, g) is assigned only if some slide's Guid equals g; a g not
            // found among the slides leaves the block unassigned.
            return Slides.Any(slide => slide.Guid.Equals(triggerUnit.GetCurrent(Trigger).Item2));
        }

        private bool IsSelected(ISlide slide)
        {
            // For a change-shape-state trigger aimed at "me", every slide sharing the trigger
            // slide's root slide is shown as selected, whatever the stored pair says.
            if(Trigger.Action == Action.changeShapeState && Trigger.ActionSubType == ActionSubType.Me)
            {
                if(slide.RootSlide != null && Trigger.Slide?.RootSlide.Guid == slide.RootSlide.Guid)
                {
                    return true;
                }
            }

            // Outside that case, only a Specific pair can select a slide, so relative targets
            // never highlight a concrete slide.
            if(triggerUnit.GetCurrent(Trigger).Item1 != ActionSubType.Specific)
            {
                return false;
            }

            var other = triggerUnit.GetCurrent(Trigger).Item2;
            return other.Equals(slide.Guid);
        }
        #endregion
    }
}
