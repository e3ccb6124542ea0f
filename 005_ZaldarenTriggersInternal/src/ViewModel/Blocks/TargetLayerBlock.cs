/*
 * Picks the layer a trigger acts on and stores the ISlide in a trigger unit. Options list every
 * sub-slide of the root slide, after an unassigned entry that stores null.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TargetLayerBlock : TargetObjectBlockBase
    {
        private readonly ITriggerUnit<ISlide> triggerUnit;

        public override string DisplayText
        {
            get
            {
                if (!this.IsAssigned)
                {
                    return Design.Properties.Resources.Unassigned;
                }

                // With any action subtype, the base text from the target object component is
                // shown. With ActionSubType.None, the plain this-layer label is used.
                if (this.Trigger.ActionSubType != ActionSubType.None)
                {
                    return base.DisplayText;
                }

                return Design.Properties.Resources.ThisLayerSimple;
            }
        }

        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        public TargetLayerBlock(ITrigger trigger, ITriggerObject targetObjectComponent, Grouping grouping, ITriggerUnit<ISlide> triggerUnit) : base(trigger, targetObjectComponent, grouping)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            return this.PrependUnassignedOption(triggerUnit, (ISlide) null, this.Trigger.Slide.RootSlide.SubSlides.Select(subSlide => new TriggerOption(subSlide.DisplayName, string.Empty, IsSelected(subSlide) , this.CreateUnitChangeAction(triggerUnit, subSlide), true)));
        }

        private bool IsSelected(ISlide subSlide)
        {
            // Compares by Guid, so a different ISlide instance for the same layer still counts as
            // selected. A null current value matches none.
            return triggerUnit.GetCurrent(Trigger)?.Guid.Equals(subSlide.Guid) ?? false;
        }
    }
}
