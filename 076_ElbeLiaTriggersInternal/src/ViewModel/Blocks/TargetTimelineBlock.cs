/*
 * Lets a trigger pick a layer or the base layer of the slide that owns it. Options are drawn from
 * the trigger slide's root slide and its sub-slides. The chosen ISlide is stored through the
 * trigger unit, and assignment is re-evaluated on every read rather than cached.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Properties_Resources=Zaldaren.Design.Properties.Resources;

#endregion

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetTimelineBlock : TargetObjectBlockBase
    {
        #region Fields
        private readonly ITriggerUnit<ISlide> triggerUnit;
        #endregion

        #region Properties

        public override string DisplayText
        {
            get
            {
                if(IsAssigned)
                {
                    // When the target is the trigger's own slide, self-reference text is shown
                    // instead of the slide name.
                    var slide = triggerUnit.GetCurrent(Trigger);
                    if(Trigger.Slide.Guid == slide.Guid)
                    {
                        return slide.SelfReferenceBlockText;
                    }

                    return slide.Name;
                }

                return Properties_Resources.Unassigned;
            }
        }
        /// <summary>
        /// Evaluated live on every access, so it follows changes made through the trigger unit.
        /// </summary>
        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;
        #endregion

        #region Constructors
        public TargetTimelineBlock(ITrigger trigger, ITriggerUnit<ISlide> triggerUnit)
            : base(trigger, null)
        {
            this.triggerUnit = triggerUnit;
        }
        #endregion

        #region Methods
        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // The insert-new-layer entry always comes first, followed by the sub-slides, with the
            // base layer added last.
            var options = new List<ITriggerOption> { InsertNewLayerOption(triggerUnit) };
            var parentSlide = Trigger.Slide.RootSlide;
            options.AddRange(parentSlide.SubSlides.Select(subSlide =>
                new TriggerOption(IsCurrentSlide(subSlide) ? subSlide.SelfReferenceOptionText : subSlide.DisplayName,
                    Properties.Resources.SlideLayers, GetIsSelected(subSlide),
                    CreateUnitChangeAction(triggerUnit, subSlide), true)));

            // The base layer is labelled with the root slide's Name rather than its DisplayName,
            // and it also carries the base-layer caption.
            options.Add(new BaseLayerTriggerOption(IsCurrentSlide(parentSlide) ? parentSlide.SelfReferenceOptionText : parentSlide.Name,
                Properties_Resources.BaseLayer,
                Properties.Resources.SlideLayers, GetIsSelected(parentSlide),
                CreateUnitChangeAction(triggerUnit, parentSlide), true));
            // Null serves as the unassigned value, which matches IsAssigned's null test.
            return PrependUnassignedOption(triggerUnit, null, options);
        }

        private bool IsCurrentSlide(ISlide slide)
        {
            return Trigger.Slide.Guid == slide.Guid;
        }

        /// <summary>
        /// Compares by Guid, so a null current target selects nothing.
        /// </summary>
        private bool GetIsSelected(ISlide slide)
        {
            var current = triggerUnit.GetCurrent(Trigger);
            if(current == null)
            {
                return false;
            }

            return current.Guid.Equals(slide.Guid);
        }
        #endregion
    }
}
