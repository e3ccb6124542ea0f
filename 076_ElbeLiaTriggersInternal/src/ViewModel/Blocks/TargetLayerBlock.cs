/*
 * Lets a trigger pick a slide layer, meaning a sub-slide of the trigger's root slide. Options list
 * every sub-slide, sorted by name. On ordinary slides an insert-new-layer entry follows. On
 * feedback masters or layouts with the showSubSlide action, a this-layer entry follows instead. An
 * unassigned entry comes first.
 */
using ElbeLia.Triggers.Properties;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.UI.SlideLayers;
using Action = Zaldaren.Design.Triggers.Action;
using Enums = Zaldaren.Enums;

using LegacySlide = Zaldaren.Design.Slide;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    using NaturalStringComparer = Zaldaren.Design.Triggers.NaturalStringComparer;
    using Resources = Zaldaren.Design.Properties.Resources;

    internal sealed class TargetLayerBlock : TargetObjectBlockBase
    {
        private readonly ITriggerUnit<ISlide> triggerUnit;

        public override string DisplayText { get {
            ISlide selected = triggerUnit.GetCurrent(Trigger);
            if (selected == null) {
                return Resources.Unassigned;
            }
                // Compares by Guid, so the trigger's own slide shows the short ThisLayerSimple
                // text instead of its name.
                return selected.Guid.Equals(Trigger.Slide.Guid) ? Resources.ThisLayerSimple : selected.DisplayName;
            } 
        }

        public override bool IsAssigned => triggerUnit.GetCurrent(Trigger) != null;

        public TargetLayerBlock(ITrigger trigger, ITriggerObject targetObjectComponent, ITriggerUnit<ISlide> triggerUnit)
            : base(trigger, targetObjectComponent)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // If the root slide or its SubSlides is null, the null-conditional chain ends in null
            // and the list falls back to empty.
            IEnumerable<ITriggerOption> options =
                    (Trigger.Slide.RootSlide
            ?.SubSlides
            ?.Select(subSlide => new TriggerOption(displayName: subSlide.Guid.Equals(Trigger.Slide.Guid) ? Resources.ThisLayer : subSlide.DisplayName,
                    editorGroup: global::ElbeLia.Triggers.Properties.Resources.SlideLayers,
                    isSelected: IsSelected(subSlide), selectedAction: this.CreateUnitChangeAction(triggerUnit, subSlide), true))
            .OrderBy(option => option.DisplayName, new NaturalStringComparer()))
            ?? Enumerable.Empty<ITriggerOption>();

            // Only slides that are not feedback masters or layouts get the insert-new-layer
            // option.
            if (!SlideLayerHelper.IsFeedbackMasterOrLayout(Trigger.Slide))
            {
                options = options.Append(InsertNewLayerOption(triggerUnit));
            }
            else if (Trigger.Action == Action.showSubSlide) {
                // This entry's selection follows the trigger data's ActionSubType being Me, not a
                // Guid comparison, and choosing it sets the unit to the trigger's own slide.
                options = options.Append(new TriggerOption(displayName: Resources.ThisLayer,
                    editorGroup: global::ElbeLia.Triggers.Properties.Resources.SlideLayers,
                    isSelected: Trigger.Data.ActionSubType == Enums.ActionSubType.Me, selectedAction: this.CreateUnitChangeAction(triggerUnit, Trigger.Slide), true));
            }

            // Null is the unassigned value, matching IsAssigned.
            return this.PrependUnassignedOption(triggerUnit,null,options);
        }

        private bool IsSelected(ISlide subSlide) {
            if (triggerUnit.GetCurrent(Trigger) == null) {
                return false;
            }
            return triggerUnit.GetCurrent(Trigger).Guid.Equals(subSlide.Guid);
        }

    }
}
